using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace VisualDeskLibrary
{
	/// <summary>
	/// The About box: a title, a version line and a web address on a coloured card. SetupBox fills
	/// it in; OK or Escape closes it.
	/// </summary>
	public class fFancyAboutBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelCard;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.LinkLabel linkUrl;
		private System.Windows.Forms.Button buttonOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private Color contentText;
		private Color contentTextHover;
		private Color contentBackHover;

		public fFancyAboutBox()
		{
			// Required for Windows Form Designer support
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelCard = new System.Windows.Forms.Panel();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.linkUrl = new System.Windows.Forms.LinkLabel();
			this.buttonOK = new System.Windows.Forms.Button();
			this.panelCard.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCard
			// 
			this.panelCard.Controls.Add(this.buttonOK);
			this.panelCard.Controls.Add(this.linkUrl);
			this.panelCard.Controls.Add(this.labelVersion);
			this.panelCard.Controls.Add(this.labelTitle);
			this.panelCard.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelCard.Location = new System.Drawing.Point(4, 4);
			this.panelCard.Name = "panelCard";
			this.panelCard.Size = new System.Drawing.Size(372, 152);
			this.panelCard.TabIndex = 0;
			// 
			// labelTitle
			// 
			this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelTitle.Font = new System.Drawing.Font("Georgia", 20F, System.Drawing.FontStyle.Bold);
			this.labelTitle.Location = new System.Drawing.Point(0, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(372, 48);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "title";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(8, 60);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(356, 20);
			this.labelVersion.TabIndex = 1;
			this.labelVersion.Text = "version";
			this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// linkUrl
			// 
			this.linkUrl.AutoSize = true;
			this.linkUrl.Location = new System.Drawing.Point(174, 88);
			this.linkUrl.Name = "linkUrl";
			this.linkUrl.Size = new System.Drawing.Size(19, 13);
			this.linkUrl.TabIndex = 2;
			this.linkUrl.TabStop = true;
			this.linkUrl.Text = "url";
			this.linkUrl.MouseEnter += new System.EventHandler(this.linkUrl_MouseEnter);
			this.linkUrl.MouseLeave += new System.EventHandler(this.linkUrl_MouseLeave);
			this.linkUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkUrl_LinkClicked);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(148, 118);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			// 
			// fFancyAboutBox
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(380, 160);
			this.Controls.Add(this.panelCard);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "fFancyAboutBox";
			this.Padding = new System.Windows.Forms.Padding(4);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.panelCard.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Fills in the box. The border colour shows as a frame around the card; the content
		/// colours are those of the version and web address, the hover pair is the web address's
		/// while the mouse is over it.
		/// </summary>
		public void SetupBox(string sTitle, string sVersion, string sUrl, Color background, Color border, Color labelBack, Color labelText, Color contentText, Color contentTextHover, Color contentBackHover)
		{
			this.Text = "About " + sTitle;
			this.BackColor = border;
			this.panelCard.BackColor = background;
			this.labelTitle.Text = sTitle;
			this.labelTitle.BackColor = labelBack;
			this.labelTitle.ForeColor = labelText;
			this.labelVersion.Text = sVersion;
			this.labelVersion.ForeColor = contentText;
			this.linkUrl.Text = sUrl;
			this.linkUrl.LinkColor = contentText;
			// Centred by hand: Mono's LinkLabel draws nothing with a centred TextAlign.
			this.linkUrl.Left = (this.panelCard.ClientSize.Width - this.linkUrl.Width) / 2;
			this.contentText = contentText;
			this.contentTextHover = contentTextHover;
			this.contentBackHover = contentBackHover;
		}

		private void linkUrl_MouseEnter(object sender, System.EventArgs e)
		{
			this.linkUrl.LinkColor = contentTextHover;
			this.linkUrl.BackColor = contentBackHover;
		}

		private void linkUrl_MouseLeave(object sender, System.EventArgs e)
		{
			this.linkUrl.LinkColor = contentText;
			this.linkUrl.BackColor = Color.Transparent;
		}

		/// <summary>
		/// Opens the web address with the system's browser.
		/// </summary>
		private void linkUrl_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string sUrl = this.linkUrl.Text;
			if (sUrl.IndexOf("://") < 0)
			{
				sUrl = "http://" + sUrl;
			}
			try
			{
				System.Diagnostics.Process.Start(sUrl);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}
}
