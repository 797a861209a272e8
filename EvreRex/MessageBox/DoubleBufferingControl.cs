/*
 * Base for user controls that paint through two cached bitmaps: one with the background, taken
 * from the parent form's BackgroundImage or filled with the parent's BackColor, and a copy of it
 * with the subclass's Draw output on top. OnPaint rebuilds a layer only when its dirty flag is set
 * and then copies the second bitmap to the screen. ReDrawBackground and ReDrawForeground set the
 * flags and invalidate. Resizing drops both bitmaps, and a parent that raises PropertyChanged for
 * BackgroundImage forces a full redraw. In design mode the control paints straight to the screen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace EvreRex.MessageBox
{
	[DesignTimeVisible(false)]
	public abstract class DoubleBufferingControl : UserControl
	{
		/// <summary>
		/// Background layer at client size; created on the first buffered paint and dropped on
		/// resize.
		/// </summary>
		private Bitmap m_Bmp;
		/// <summary>
		/// Background copy with the foreground drawn over it; this bitmap is what reaches the
		/// screen.
		/// </summary>
		protected Bitmap m_BmpOffscreen;
		protected bool DirtyBackground;
		protected bool DirtyForeground;
		private bool m_bUseStyleDoubleBuffering;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>

		#region Code généré par le Concepteur Windows Form

		private IContainer components = null;

		public DoubleBufferingControl()
		{
			InitializeComponent();
			this.m_bUseStyleDoubleBuffering = true;

			m_Bmp = null;
			DirtyBackground = true;
			DirtyForeground = true;
		}
		//UserControl l écrase pour nettoyer la liste des composants.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_BmpOffscreen != null)
				{
					m_BmpOffscreen.Dispose();
					m_BmpOffscreen = null;
				}
				if (m_Bmp != null)
				{
					m_Bmp.Dispose();
					m_Bmp = null;
				}
			}
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Left empty so the framework does not erase the client area before OnPaint, since every
		/// pixel comes from the bitmaps.
		/// </summary>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Once a design-time site is seen, buffering stays off for this instance, as nothing
			// sets the flag back.
			if(this.Site != null && this.Site.DesignMode) this.m_bUseStyleDoubleBuffering = false;

			if(this.m_bUseStyleDoubleBuffering == true)
			{
				if(m_Bmp == null)
				{
					m_Bmp = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
				}

				#region DrawBackground
				if(DirtyBackground)
				{
					Graphics gxOff;
					gxOff = Graphics.FromImage(m_Bmp);
					try
					{
						this.DrawBackground(gxOff);
					}
					finally
					{
						if (gxOff != null) gxOff.Dispose();
					}
				}
				#endregion

				#region DrawForeground
				if(DirtyForeground)
				{
					Graphics g;	
					if(m_BmpOffscreen != null) m_BmpOffscreen.Dispose();
					// Drawing onto a clone keeps m_Bmp as a clean background, so a foreground-only
					// redraw skips repainting it.
					m_BmpOffscreen = (Bitmap)m_Bmp.Clone();
					g = Graphics.FromImage(m_BmpOffscreen);
					try
					{
						Draw(g);
						// Cleared only after Draw returns, so if Draw throws the layer stays dirty
						// and the next paint retries.
						DirtyForeground = false;
					}
					finally
					{
						if (g != null) g.Dispose();
					}
				}
				#endregion
				e.Graphics.DrawImage(m_BmpOffscreen, 0, 0);
			}
			else
			{
				// Setting the flag makes DrawBackground paint on every unbuffered paint.
				DirtyBackground = true;
				DrawBackground(e.Graphics);
				Draw(e.Graphics);
			}
			
			base.OnPaint(e);
		}

		protected virtual void DrawBackground(Graphics gxOff)
		{
			if(DirtyBackground)
			{
				Type t = typeof(System.Windows.Forms.Form);
				if(t != null && t.IsInstanceOfType(this.Parent))
				{
					DefaultDrawBackground(t, gxOff);
				}
				else
				{
					gxOff.Clear(this.Parent.BackColor);
				}
				DirtyBackground = false;
			}
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if(this.Parent is System.ComponentModel.INotifyPropertyChanged)
			{
				System.ComponentModel.INotifyPropertyChanged p = this.Parent as INotifyPropertyChanged;
				p.PropertyChanged += new PropertyChangedEventHandler(p_PropertyChanged);
			}
		}

		private void p_PropertyChanged(object sender, PropertyChangedEventArgs  e)
		{
			if(e.PropertyName.Equals("BackgroundImage")) ReDrawBackground();
		}

		protected virtual void Draw(Graphics gxOff)
		{}

		protected void ReDrawBackground()
		{
			DirtyBackground = true;
			DirtyForeground = true;
			Invalidate();
		}

		protected void ReDrawForeground()
		{
			DirtyForeground = true;
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			if(m_BmpOffscreen != null)
			{
				m_BmpOffscreen.Dispose();
				m_BmpOffscreen = null;
			}
			if(m_Bmp != null)
			{
				m_Bmp.Dispose();
				m_Bmp = null;
			}
			DirtyBackground = true;
			DirtyForeground = true;
			base.OnResize(e);
		}

		private void DefaultDrawBackground(Type t, Graphics gxOff)
		{
			System.Reflection.PropertyInfo p = t.GetProperty("BackgroundImage");
			if(p != null)
			{
				Bitmap bmp = (Bitmap)p.GetValue(this.Parent, null);
				Rectangle rDest, rSrc;
				rDest = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
				rSrc = rDest;
				// Example: a 100x50 control at (10,20) copies the parent image's rectangle
				// (10,20,100,50) onto its own (0,0,100,50).
				rSrc.Location = this.Location;
				gxOff.Clear(this.Parent.BackColor);
				if(bmp != null) gxOff.DrawImage(bmp, rDest, rSrc, GraphicsUnit.Pixel);
			}
			else throw new MissingMethodException("Unable to find any property \"BackgroundImage\" member");
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			#region Always be in Dpi Mode
			this.AutoScaleMode = AutoScaleMode.Dpi;
			#endregion
		}
		#endregion
	}
}
