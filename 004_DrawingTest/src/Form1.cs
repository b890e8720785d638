/*
 * Hosts one desktop control that fills a maximized window and handles form-level events for it.
 * Closing asks for confirmation only when the control reports unsaved changes. With KeyPreview
 * set, the form also receives key presses first, and its Ctrl shortcuts add shapes to the control
 * or trigger its save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DrawingTest
{
	public class Form1 : System.Windows.Forms.Form
	{
		private VirtualDesktop virtualDesktop2;
		private System.ComponentModel.Container components = null;

		public Form1()
		{

			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not on the finalizer
			// path.
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.virtualDesktop2 = new VirtualDesktop();
			this.SuspendLayout();
			// 
			// virtualDesktop2
			// 
			this.virtualDesktop2.AllowDrop = true;
			this.virtualDesktop2.AllowFullUse = false;
			this.virtualDesktop2.Cursor = System.Windows.Forms.Cursors.Default;
			this.virtualDesktop2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.virtualDesktop2.FileLocation = "C:\\Program Files\\Microsoft Visual Studio 8\\Common7\\IDE";
			this.virtualDesktop2.Location = new System.Drawing.Point(0, 0);
			this.virtualDesktop2.Name = "virtualDesktop2";
			this.virtualDesktop2.NeedsSave = false;
			this.virtualDesktop2.ShowStatusBar = true;
			this.virtualDesktop2.Size = new System.Drawing.Size(824, 654);
			this.virtualDesktop2.TabIndex = 0;
			// 
			// Form1
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Desktop;
			this.ClientSize = new System.Drawing.Size(824, 654);
			this.Controls.Add(this.virtualDesktop2);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "Form1";
			this.Text = "VisualDesk - ";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(Form1_Closing);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(Form1_KeyUp);
			this.Load += new System.EventHandler(Form1_Load);
			this.ResumeLayout(false);
		}

		[System.STAThread]
		static void Main()
		{
			Form1 d = new Form1();
			System.Windows.Forms.Application.Run(new Form1());
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
		}

		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (virtualDesktop2.NeedsSave)
			{
				// Any answer other than Yes cancels the close, keeping the window open with its
				// changes.
				if (MessageBox.Show("You will lose all unsaved changes? Continue?", "Confirmation", MessageBoxButtons.YesNo) != DialogResult.Yes)
				{
					e.Cancel = true;
				}
				else
				{
					return;
				}
			}
		}

		private void Form1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			bool isfish;
			// Read once per key-up; the S and L shortcuts act only when it is true.
			isfish = virtualDesktop2.IsFish;
			if (e.Control)
			{
				// M, O, Q, R and keys without a case do nothing.
				switch (e.KeyCode)
				{
					case System.Windows.Forms.Keys.M:
						break;
					case System.Windows.Forms.Keys.N:
						virtualDesktop2.AddShape(Appearance.shapetype.Note, "");
						break;
					case System.Windows.Forms.Keys.O:
						break;
					case System.Windows.Forms.Keys.P:
						virtualDesktop2.AddShape(Appearance.shapetype.Circle, "");
						break;
					case System.Windows.Forms.Keys.Q:
						break;
					case System.Windows.Forms.Keys.R:
						break;
					case System.Windows.Forms.Keys.S:
						if (isfish)
						{
							// The key event arguments are passed where the save handler takes
							// click arguments.
							virtualDesktop2.bSave_Click(sender, e);
						}
						break;
					case System.Windows.Forms.Keys.T:
						virtualDesktop2.AddShape(Appearance.shapetype.Label, "");
						break;
					case System.Windows.Forms.Keys.L:
						if (isfish)
						{
							// AddShape turns the Link shape into a note with IsLink set; it stays a
							// normal (not icon) note.
							NotePanel nt = virtualDesktop2.AddShape(Appearance.shapetype.Link, "");
							nt.appearance.shapeMode = Appearance.mode.Normal;
							nt.appearance.IsLink = true;
						}
						break;
				}
			}
		}

	}
}
