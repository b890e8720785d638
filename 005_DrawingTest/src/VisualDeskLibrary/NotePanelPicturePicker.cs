using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DrawingTest;

namespace VisualDeskLibrary
{
	/// <summary>
	/// A picture panel (shapetype.ThumbnailBar): holds picture files, shows each as a thumbnail,
	/// and adds one through its Add Picture button. Its files are the note's Files, which
	/// Appearance saves through the desk's link table.
	/// </summary>
	public class NotePanelPicturePicker : NotePanel
	{
		private const int THUMB_SIZE = 64;

		public NotePanelPicturePicker() : base()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.flowPictures = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.openPicture = new System.Windows.Forms.OpenFileDialog();
			this.panel1.SuspendLayout();
			this.panelHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pinBox)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.flowPictures);
			this.panel1.Controls.Add(this.buttonAdd);
			this.panel1.Size = new System.Drawing.Size(240, 180);
			this.panel1.Controls.SetChildIndex(this.panelHeader, 0);
			this.panel1.Controls.SetChildIndex(this.buttonAdd, 0);
			this.panel1.Controls.SetChildIndex(this.flowPictures, 0);
			// 
			// panelHeader
			// 
			this.panelHeader.Size = new System.Drawing.Size(235, 16);
			// 
			// pinBox
			// 
			this.pinBox.Location = new System.Drawing.Point(218, 0);
			// 
			// flowPictures
			// 
			this.flowPictures.AutoScroll = true;
			this.flowPictures.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowPictures.Location = new System.Drawing.Point(0, 16);
			this.flowPictures.Name = "flowPictures";
			this.flowPictures.Size = new System.Drawing.Size(235, 134);
			this.flowPictures.TabIndex = 3;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonAdd.Image = global::VisualDeskLibrary.Properties.Resources.picture_add;
			this.buttonAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonAdd.Location = new System.Drawing.Point(0, 150);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(235, 24);
			this.buttonAdd.TabIndex = 2;
			this.buttonAdd.Text = "Add Picture";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// openPicture
			// 
			this.openPicture.Filter = "Image files|*.png;*.jpg;*.jpeg;*.bmp;*.gif|All files (*.*)|*.*";
			this.openPicture.Title = "Add Picture";
			// 
			// NotePanelPicturePicker
			// 
			this.Name = "NotePanelPicturePicker";
			this.Size = new System.Drawing.Size(240, 180);
			this.panel1.ResumeLayout(false);
			this.panelHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pinBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.FlowLayoutPanel flowPictures;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.OpenFileDialog openPicture;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTips = new System.Windows.Forms.ToolTip();

		/// <summary>
		/// The picture files, in the order they were added; setting them shows them afresh.
		/// </summary>
		public override string[] Files
		{
			get
			{
				return files;
			}
			set
			{
				files = value;
				ShowPictures();
			}
		}

		/// <summary>
		/// Appends a picture file and marks the desk unsaved.
		/// </summary>
		public void AddPicture(string sFile)
		{
			int n = (files == null) ? 0 : files.Length;
			string[] newFiles = new string[n + 1];
			if (files != null)
			{
				files.CopyTo(newFiles, 0);
			}
			newFiles[n] = sFile;
			Files = newFiles;
			NotePanelNeedsSave = true;
		}

		/// <summary>
		/// One thumbnail per file; a file that is missing or no picture gives an empty frame.
		/// </summary>
		private void ShowPictures()
		{
			while (flowPictures.Controls.Count > 0)
			{
				Control c = flowPictures.Controls[0];
				flowPictures.Controls.Remove(c);
				c.Dispose();
			}
			if (files == null)
			{
				return;
			}
			foreach (string sFile in files)
			{
				if (sFile == null || sFile == "")
				{
					continue;
				}
				PictureBox pic = new PictureBox();
				pic.Size = new Size(THUMB_SIZE, THUMB_SIZE);
				pic.BorderStyle = BorderStyle.FixedSingle;
				pic.SizeMode = PictureBoxSizeMode.CenterImage;
				pic.Image = Thumbnail(sFile);
				flowPictures.Controls.Add(pic);
				toolTips.SetToolTip(pic, sFile);
			}
		}

		/// <summary>
		/// A copy scaled to fit the thumbnail, so the file itself is not held open.
		/// </summary>
		private static Image Thumbnail(string sFile)
		{
			try
			{
				using (Image img = Image.FromFile(sFile))
				{
					double scale = Math.Min((double)(THUMB_SIZE - 2) / img.Width, (double)(THUMB_SIZE - 2) / img.Height);
					if (scale > 1)
					{
						scale = 1;
					}
					int w = Math.Max(1, (int)(img.Width * scale));
					int h = Math.Max(1, (int)(img.Height * scale));
					return new Bitmap(img, w, h);
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			if (openPicture.ShowDialog() == DialogResult.OK)
			{
				AddPicture(openPicture.FileName);
			}
		}
	}
}
