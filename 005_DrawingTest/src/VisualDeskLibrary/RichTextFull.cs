using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DrawingTest;

namespace VisualDeskLibrary
{
	/// <summary>
	/// The rich text editor of a note (VirtualDesktop.AddShape names it "textbox"). While its text
	/// box has focus it is its desk's ActiveRichText, which getRichText hands to a host.
	/// </summary>
	public class RichTextFull : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.RichTextBox richText;
		/// <summary>
		/// Whether Shift is held right now (read when the note's link is clicked).
		/// </summary>
		public bool bShiftKeyPressed
		{
			get
			{
				return (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
			}
		}
		private System.ComponentModel.Container components = null;

		public RichTextFull()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.richText = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// richText
			// 
			this.richText.AcceptsTab = true;
			this.richText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richText.Location = new System.Drawing.Point(0, 0);
			this.richText.Name = "richText";
			this.richText.Size = new System.Drawing.Size(150, 150);
			this.richText.TabIndex = 0;
			this.richText.Text = "";
			this.richText.GotFocus += new System.EventHandler(this.richText_GotFocus);
			this.richText.LostFocus += new System.EventHandler(this.richText_LostFocus);
			// 
			// RichTextFull
			// 
			this.Controls.Add(this.richText);
			this.Name = "RichTextFull";
			this.Size = new System.Drawing.Size(150, 150);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The desk this editor sits on, found up the parent chain; null while not on one.
		/// </summary>
		private VirtualDesktop Desk
		{
			get
			{
				Control c = this.Parent;
				while (c != null && !(c is VirtualDesktop))
				{
					c = c.Parent;
				}
				return (VirtualDesktop)c;
			}
		}

		private void richText_GotFocus(object sender, System.EventArgs e)
		{
			VirtualDesktop desk = Desk;
			if (desk != null)
			{
				desk.ActiveRichText = this.richText;
			}
		}

		private void richText_LostFocus(object sender, System.EventArgs e)
		{
			VirtualDesktop desk = Desk;
			if (desk != null && desk.ActiveRichText == this.richText)
			{
				desk.ActiveRichText = null;
			}
		}
	}
}
