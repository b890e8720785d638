using System;
using System.IO;
using System.Windows.Forms;
using DrawingTest;

namespace KeeperHost
{
	/// <summary>
	/// A keeper host: keeps the desk's link table in a folder of its own, answers Add Link with an
	/// Oblazo page file that it saves, and shows the GUID of the page a link note asks to go to.
	/// </summary>
	public class HostForm : Form
	{
		public VirtualDesktop desk = new VirtualDesktop();
		public Label status = new Label();
		private string folder;
		private int pages = 0;

		public HostForm(string sFolder)
		{
			folder = sFolder;
			Directory.CreateDirectory(folder);
			this.Text = "Keeper host - " + folder;
			this.ClientSize = new System.Drawing.Size(900, 640);
			status.Dock = DockStyle.Bottom;
			status.Text = "Add Link adds a page kept by this host.";
			desk.Dock = DockStyle.Fill;
			desk.AllowFullUse = false;
			this.Controls.Add(desk);
			this.Controls.Add(status);
			desk.SetKeeper(folder);
			desk.AddLink += new VirtualDesktop.CustomEventHandler2(desk_AddLink);
			desk.VDLinkClicked += new VirtualDesktop.CustomEventHandler(desk_VDLinkClicked);
		}

		private VirtualDesktop.twostring desk_AddLink(object sender)
		{
			pages++;
			Oblazo.classPageMiddle page = new Oblazo.classPageMiddle();
			page.Page = "Page " + pages;
			page.RichText = @"{\rtf1\ansi This is page " + pages + @", kept by the host.\par}";
			VirtualDesktop.twostring link = new VirtualDesktop.twostring();
			link.sGUID = page.GUID;
			link.sFilename = Path.Combine(folder, link.sGUID + ".xml");
			CoreUtilities.General.Serialize(page, link.sFilename);
			return link;
		}

		private string desk_VDLinkClicked(object sender)
		{
			status.Text = "Go to page " + desk.linkGUID;
			return desk.linkGUID;
		}

		[STAThread]
		static void Main(string[] args)
		{
			Application.Run(new HostForm(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "KeeperHost")));
		}
	}
}
