/*
 * A borderless yellow popup that StartUP_bas uses as its only window. Display_Messaggio writes
 * status text into Label1 and Display_Errore writes errors into Label2, and both then show and
 * repaint the form. On load, StartUP_bas.centra centers it on the primary screen, and a KeyDown
 * handler lets Escape hide it. InitializeComponent builds the controls once, from the constructor.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace StartUP
{
	public partial class msg_frm : Form
	{
		/// <summary>
		/// Load and KeyDown handlers are wired before InitializeComponent builds the controls.
		/// </summary>
		public msg_frm()
		{
			base.KeyDown += new KeyEventHandler(this.UDC_frm_KeyDown);
			base.Load += new EventHandler(this.UDC_frm_Load);
			this.c = new StaticLocalInitFlag();
			this.InitializeComponent();
		}

		/// <summary>
		/// Only forwards to the base; the form holds no components container of its own.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is suspended while all five controls get positions and sizes, and
		/// ResumeLayout(false) then applies them without forcing an immediate layout pass; the
		/// client area is 220 by 78.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.TextBox1 = new Label();
			this.Label1 = new Label();
			this.Label3 = new Label();
			this.Panel1 = new Panel();
			this.Label2 = new Label();
			base.SuspendLayout();
			Label textBox1ForLocation = this.TextBox1;
			Point location = new Point(75, 138);
			textBox1ForLocation.Location = location;
			this.TextBox1.Name = "TextBox1";
			Label textBox1ForSize = this.TextBox1;
			Size size = new Size(100, 20);
			textBox1ForSize.Size = size;
			this.TextBox1.Text = "TextBox1";
			Label label1ForLocation = this.Label1;
			location = new Point(8, 40);
			label1ForLocation.Location = location;
			this.Label1.Name = "Label1";
			Label label1ForSize = this.Label1;
			size = new Size(200, 24);
			label1ForSize.Size = size;
			this.Label1.Text = "Label1";
			this.Label1.TextAlign = ContentAlignment.TopCenter;
			this.Label3.Font = new Font("Tahoma", 14.25f, FontStyle.Bold);
			this.Label3.ForeColor = Color.Blue;
			Label label3ForLocation = this.Label3;
			location = new Point(0, 0);
			label3ForLocation.Location = location;
			this.Label3.Name = "Label3";
			Label label3ForSize = this.Label3;
			size = new Size(399, 40);
			label3ForSize.Size = size;
			this.Label3.Text = "F4U - Update";
			this.Panel1.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
			this.Panel1.BackColor = Color.Blue;
			Panel panel1ForLocation = this.Panel1;
			location = new Point(0, 25);
			panel1ForLocation.Location = location;
			this.Panel1.Name = "Panel1";
			Panel panel1ForSize = this.Panel1;
			size = new Size(218, 1);
			panel1ForSize.Size = size;
			Label label2ForLocation = this.Label2;
			location = new Point(8, 64);
			label2ForLocation.Location = location;
			this.Label2.Name = "Label2";
			Label label2ForSize = this.Label2;
			size = new Size(200, 15);
			label2ForSize.Size = size;
			this.Label2.Text = "Label2";
			this.Label2.TextAlign = ContentAlignment.TopCenter;
			this.AutoScaleDimensions = new SizeF(96f, 96f);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.Yellow;
			this.ClientSize = new Size(220, 78);
			this.ControlBox = false;
			this.Controls.Add(this.Label2);
			this.Controls.Add(this.Panel1);
			this.Controls.Add(this.Label3);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.TextBox1);
			this.FormBorderStyle = FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "msg_frm";
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Centers the popup and blanks the placeholder texts the designer set, so nothing shows
		/// before the first message.
		/// </summary>
		private void UDC_frm_Load(object sender, EventArgs e)
		{
			// Centering reads Width and Height, which are final here because InitializeComponent
			// has already sized the form.
			StartUP_bas.centra(this);
			this.TextBox1.Text = "";
			this.Label2.Text = "";
		}

		/// <summary>
		/// Escape hides the popup, as an empty message does; the static flag keeps a key that
		/// arrives while one is being handled from running the handler again.
		/// </summary>
		private void UDC_frm_KeyDown(object sender, KeyEventArgs e)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this.c, ref lockTaken);
				// State 0 marks the first call, so b is reset only once; the finally block then
				// sets State to 1, and later calls skip this branch.
				if (this.c.State == 0)
				{
					this.c.State = 2;
					this.b = false;
				}
				else if (this.c.State == 2)
				{
					throw new IncompleteInitialization();
				}
			}
			finally
			{
				this.c.State = 1;
				if (lockTaken)
				{
					Monitor.Exit(this.c);
				}
			}
			// b is true only while an earlier call is inside the body, so a nested call returns
			// without acting.
			if (this.b)
			{
				return;
			}
			this.b = true;
			if (e.KeyCode == Keys.Escape)
			{
				this.Hide();
			}
			this.b = false;
		}

		internal virtual Label TextBox1
		{
			get
			{
				return this._TextBox1;
			}
			// Synchronized locks the form instance for the duration of each assignment.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._TextBox1 = value;
			}
		}

		internal virtual Label Label1
		{
			get
			{
				return this._Label1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Label1 = value;
			}
		}

		internal virtual Label Label3
		{
			get
			{
				return this._Label3;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Label3 = value;
			}
		}

		internal virtual Label Label2
		{
			get
			{
				return this._Label2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Label2 = value;
			}
		}

		internal virtual Panel Panel1
		{
			get
			{
				return this._Panel1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Panel1 = value;
			}
		}

		/// <summary>
		/// Each control is kept in a private field reached only through its property, whose setter
		/// is synchronized.
		/// </summary>
		[AccessedThroughProperty("TextBox1")]
		private Label _TextBox1;

		[AccessedThroughProperty("Label1")]
		private Label _Label1;

		[AccessedThroughProperty("Label3")]
		private Label _Label3;

		[AccessedThroughProperty("Label2")]
		private Label _Label2;

		[AccessedThroughProperty("Panel1")]
		private Panel _Panel1;

		private bool b;

		private StaticLocalInitFlag c;
	}
}
