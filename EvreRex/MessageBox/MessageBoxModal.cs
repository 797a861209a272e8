/*
 * Shows a message in a full-screen, borderless, topmost modal form that hosts one MessageBox
 * control, and returns the index of the button the user pressed. Every static Show overload writes
 * the text, title, button captions and default button into one shared instance built by the static
 * constructor, then calls ShowDialog, which blocks until the form closes. Closing is cancelled
 * until the inner control raises Dismissed. That handler allows closing and closes the form, and
 * the Closing handler then copies the control's clicked index into the value Show returns. Because
 * the instance is shared, any setting a call does not overwrite carries over from the previous
 * call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvreRex.MessageBox
{
	/// <summary>
	/// The constructor is protected, so other code can build this form only through a subclass;
	/// callers use the static Show methods, which all work on DefaultInstance.
	/// </summary>
	public class MessageBoxModal : Form 
	{
		#region Public Attributes
		/// <summary>
		/// Inner control that holds the text, title and button captions and reports which button
		/// was pressed; Show sets it up again on each call.
		/// </summary>
		public MessageBox	MessageBoxInternal;
		#endregion

		#region Private Attributes	
		/// <summary>
		/// ShowDialog resets this to false and only the Dismissed handler sets it to true; while it
		/// is false, MessageBoxModal_Closing cancels every attempt to close.
		/// </summary>
		private bool			AllowClosing = false;
		/// <summary>
		/// Starts at 0 and is copied from MessageBoxInternal when a close is allowed;
		/// ClickedButtonIndex, and so Show, returns it.
		/// </summary>
		private int				ClickedButton = 0;
		/// <summary>
		/// The single form that every Show call reuses; the static constructor builds it.
		/// </summary>
		private static MessageBoxModal DefaultInstance;
		/// <summary>
		/// Last size seen by OnResize, used to tell real size changes apart from other resize
		/// notifications.
		/// </summary>
		private System.Drawing.Size ActualSize = new Size();
		private bool			ActualSizeWasSet;
		private bool allowPainting = true;
		#region Windows Form Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		#endregion

		#endregion

		#region MessageBoxModal Constructors

		//
		// MessageBoxModal Constructors
		protected MessageBoxModal()
		{
			InitializeComponent();			
		}

        static MessageBoxModal()
        {
            // Runs once, before the first access to any static member, so the form and its
            // controls exist before any Show call.
            DefaultInstance = new MessageBoxModal();
        }

        public static void Init()
        {
            // Calling any static member triggers the static constructor, so Init lets the caller
            // choose when the cost of building the form is paid.
            ;       //just make sure that static ctor is called
        }

		#endregion

		#region MessageBoxModal Methods

		//
		// MessageBoxModal Methods
        public static int Show(Control sParent, string sText, string sTitle, MessageBoxButtons aButtons)
        {
            // Here MessageBoxButtons is the enum declared in this namespace, so this call goes to
            // the overload that uses _SetButtons, with the first button as default.
            return Show(sParent, sText, sTitle, aButtons, MessageBoxDefaultButton.Button1);
        }

        public static int Show(Control sParent, string sText, string sTitle, System.Windows.Forms.MessageBoxButtons aButtons)
        {
            // Goes to the overload that takes the Windows Forms enum, so the captions come from
            // SetButtons.
            return Show(sParent, sText, sTitle, aButtons, MessageBoxDefaultButton.Button1);
        }

        public static int Show(Control sParent, string sText, string sTitle)
        {
            // Dismiss gives a single Close button.
            return Show(sParent, sText, sTitle, MessageBoxButtons.Dismiss);
        }

        public static int Show(Control sParent, string sText)
        {
            return Show(sParent, sText, String.Empty);
        }

        public static int Show(Control sParent, string sText, string sTitle, System.Windows.Forms.MessageBoxButtons aButtons, MessageBoxDefaultButton aDefaultButton)
        {
            DefaultInstance.MessageBoxInternal.Text = sText;
            DefaultInstance.MessageBoxInternal.Title = sTitle;
            DefaultInstance.MessageBoxInternal.AutoSize = true;
            DefaultInstance.Tag = sParent;

            SetButtons(aButtons);
            // Writes the default button by reflection into a private field of the control; see
            // SetDefaultButton.
            SetDefaultButton(aDefaultButton);
    
			// Blocks until the Dismissed handler closes the form; by then the Closing handler has
			// already stored the pressed index.
			DefaultInstance.ShowDialog();

            return DefaultInstance.ClickedButtonIndex;
        }

		public static int Show(Control sParent, string sText, string sTitle, MessageBoxButtons aButtons, MessageBoxDefaultButton aDefaultButton)
		{
			DefaultInstance.MessageBoxInternal.Text = sText;
			DefaultInstance.MessageBoxInternal.Title = sTitle;
			DefaultInstance.MessageBoxInternal.AutoSize = true;
			DefaultInstance.Tag = sParent;

			// Same steps as the Windows Forms overload, but the captions come from _SetButtons,
			// which also handles Dismiss.
			_SetButtons(aButtons);
			SetDefaultButton(aDefaultButton);

			DefaultInstance.ShowDialog();

			return DefaultInstance.ClickedButtonIndex;
		}

		private static void _SetButtons(MessageBoxButtons e)
		{
			// Every caption is upper case except Dismiss's "Close"; an unlisted value leaves the
			// Buttons array from the previous call in place.
			switch (e)
			{
                case MessageBoxButtons .Dismiss:
					DefaultInstance.MessageBoxInternal.Buttons = new string[] {"Close"};
					break;

				
				case MessageBoxButtons.AbortRetryIgnore:
					DefaultInstance.MessageBoxInternal.Buttons = new string[] {"ABORT", "RETRY", "IGNORE"};
					break;

				case MessageBoxButtons.OK:
					DefaultInstance.MessageBoxInternal.Buttons = new string[] {"OK"};
					break;
				case MessageBoxButtons.OKCancel:
					DefaultInstance.MessageBoxInternal.Buttons = new string[] {"OK", "CANCEL"};
					break;
				case MessageBoxButtons.RetryCancel:
					DefaultInstance.MessageBoxInternal.Buttons = new string[] {"RETRY", "CANCEL"};
					break;
				case MessageBoxButtons.YesNo:
					DefaultInstance.MessageBoxInternal.Buttons = new string[] {"YES", "NO"};
					break;
				case MessageBoxButtons.YesNoCancel:
					DefaultInstance.MessageBoxInternal.Buttons = new string[] {"YES", "NO", "CANCEL"};
					break;
			}
		}

		/// <summary>
		/// Sets the control's non-public "_PressedButton" field, the highlighted button, by reflection. If the field is not
		/// found, nothing is set and the previous default stays in effect.
		/// </summary>
		private static void SetDefaultButton(MessageBoxDefaultButton e)
		{
			System.Reflection.FieldInfo fi = typeof (MessageBox).GetField("_PressedButton",
				 											   System.Reflection.BindingFlags.Instance | 
				 											   System.Reflection.BindingFlags.NonPublic); 
			if (fi != null)
			{
				// Button1 to Button3 map to indexes 0 to 2; any other value leaves the field
				// unchanged.
				switch (e)
				{
					case MessageBoxDefaultButton.Button1:
						fi.SetValue(DefaultInstance.MessageBoxInternal, 0);
						break;

					case MessageBoxDefaultButton.Button2:
						fi.SetValue(DefaultInstance.MessageBoxInternal, 1);
						break;

					case MessageBoxDefaultButton.Button3:
						fi.SetValue(DefaultInstance.MessageBoxInternal, 2);
						break;
				}	
			}
		}

		private static void SetButtons(System.Windows.Forms.MessageBoxButtons e)
		{
			// Handles six Windows Forms button sets; any other value leaves the previous captions
			// in place.
			switch (e)
			{
				case System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore:
					DefaultInstance.MessageBoxInternal.Buttons = new string[] {"ABORT", "RETRY", "IGNORE"};
					break;

				case System.Windows.Forms.MessageBoxButtons.OK:
					DefaultInstance.MessageBoxInternal.Buttons = new string[] {"OK"};
					break;
				case System.Windows.Forms.MessageBoxButtons.OKCancel:
					DefaultInstance.MessageBoxInternal.Buttons = new string[] {"OK", "CANCEL"};
					break;
				case System.Windows.Forms.MessageBoxButtons.RetryCancel:
					DefaultInstance.MessageBoxInternal.Buttons = new string[] {"RETRY", "CANCEL"};
					break;
				case System.Windows.Forms.MessageBoxButtons.YesNo:
					DefaultInstance.MessageBoxInternal.Buttons = new string[] {"YES", "NO"};
					break;
				case System.Windows.Forms.MessageBoxButtons.YesNoCancel:
					DefaultInstance.MessageBoxInternal.Buttons = new string[] {"YES", "NO", "CANCEL"};
					break;
			}
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint (e);
		}

		/// <summary>
		/// Left empty so the base class does not erase the background before OnPaint.
		/// </summary>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
		}

		/// <summary>
		/// Hides Form.ShowDialog and returns nothing; callers read the result from
		/// ClickedButtonIndex afterwards.
		/// </summary>
		public virtual new void ShowDialog()
		{
			// Re-arms the close guard, because the previous Dismissed left it true.
			AllowClosing = false;

			// Shows the inner control before base.ShowDialog, which blocks until the form closes.
			MessageBoxInternal.Show();

			base.ShowDialog();
		}

		public int ClickedButtonIndex
		{
			get
			{
				return ClickedButton;
			}
		}

		private void MessageBoxModal_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancels any close not started by the Dismissed handler; an allowed close records the
			// index the inner control reports.
			if (!AllowClosing)
				e.Cancel = true;
			else
				ClickedButton = MessageBoxInternal.ClickedButtonIndex;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// We have to be sure that this is a resize event 
			// (not a move, restore, maximize, minimize, maxateminimize)
			if (!(ActualSize.Equals(this.Size)))
			{
				// Records the new size so that later notifications with an unchanged size are
				// ignored; ActualSizeWasSet then stays true.
				ActualSize = this.Size;
				ActualSizeWasSet = true;
			}
		}

		protected override void Dispose( bool disposing )
		{
			// Managed components are disposed only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.MessageBoxInternal = new EvreRex.MessageBox.MessageBox();
			((System.ComponentModel.ISupportInitialize)(this.MessageBoxInternal)).BeginInit();
			this.SuspendLayout();
			// 
			// MessageBoxInternal
			// 
			this.MessageBoxInternal.Buttons = new string[] {
                "Close"};
			this.MessageBoxInternal.FontButtons = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.MessageBoxInternal.ForeColor = System.Drawing.Color.White;
			this.MessageBoxInternal.Location = new System.Drawing.Point(41, 74);
			this.MessageBoxInternal.Name = "MessageBoxInternal";
			this.MessageBoxInternal.Size = new System.Drawing.Size(161, 150);
			this.MessageBoxInternal.TabIndex = 0;
			this.MessageBoxInternal.Text = "MessageBoxInternal";
			this.MessageBoxInternal.Title = "";
			this.MessageBoxInternal.TitleFont = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.MessageBoxInternal.Dismissed += new EventHandler(delegate(object sender, EventArgs e)
			                                                            	{
			                                                            		AllowClosing = true;
																				allowPainting = true;
			                                                            		Close();
			                                                            	});
			// 
			// MessageBoxModal
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.ControlBox = false;
			this.Controls.Add(this.MessageBoxInternal);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "MessageBoxModal";
			this.Text = "MessageBoxModal";
			this.TopMost = true;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MessageBoxModal_Closing);
			((System.ComponentModel.ISupportInitialize)(this.MessageBoxInternal)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
