/*
 * Gives a note a resource background image; setting it makes NotePanel size the control to that
 * image and cut its Region.
 */
using System;
using System.Drawing;
using System.Windows.Forms;



namespace VisualDeskLibrary
{
	/// <summary>
	/// Summary description for NotePanelFrame.
	/// </summary>
	public class NotePanelFrame : DrawingTest.NotePanel
	{
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NotePanelFrame));
			this.panel1.SuspendLayout();
			this.panelHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Transparent;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.panel1.DockPadding.Bottom = 2;
			this.panel1.DockPadding.Right = 1;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(272, 288);
			// 
			// panelHeader
			// 
			this.panelHeader.Name = "panelHeader";
			this.panelHeader.Size = new System.Drawing.Size(271, 16);
			// 
			// captionLabel
			// 
			this.captionLabel.Name = "captionLabel";
			this.captionLabel.Size = new System.Drawing.Size(269, 14);
			// 
			// NotePanelFrame
			// 
			this.BackColor = System.Drawing.Color.Brown;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Name = "NotePanelFrame";
			this.Size = new System.Drawing.Size(272, 288);
			this.Load += new System.EventHandler(this.NotePanelFrame_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.NotePanelFrame_Paint);
			this.panel1.ResumeLayout(false);
			this.panelHeader.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	
		
		private void NotePanelFrame_Paint(object sender, PaintEventArgs e)
		{
		}

		private void NotePanelFrame_Load(object sender, EventArgs e)
		{
			
		}

		public NotePanelFrame()
		{
			InitializeComponent();
		}
	}
}
