using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DrawingTest;

namespace VisualDeskLibrary
{
	/// <summary>
	/// The desk's index: one entry per note, shown by caption and sorted by it, each keyed by the
	/// note's GUID. The desk double-clicks an entry open (VirtualDesktop.IndexListDoubleClick).
	/// </summary>
	public class NotePanelListOfNotes : NotePanel
	{
		/// <summary>
		/// One index entry: the caption shown, the note's GUID and its shape type.
		/// </summary>
		public class Listitem : IComparable
		{
			public string sCaption;
			public string sGUID;
			public string sType;

			public Listitem(string caption, string guid, string type)
			{
				sCaption = caption;
				sGUID = guid;
				sType = type;
			}

			public int CompareTo(object obj)
			{
				return String.Compare(sCaption, ((Listitem)obj).sCaption, StringComparison.CurrentCultureIgnoreCase);
			}

			public override string ToString()
			{
				return sCaption;
			}
		}

		/// <summary>
		/// The entries, bound to listBox1; null until the first note is added.
		/// </summary>
		public ArrayList listitems;

		public NotePanelListOfNotes() : base()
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
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.panel1.SuspendLayout();
			this.panelHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pinBox)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.listBox1);
			this.panel1.Size = new System.Drawing.Size(220, 260);
			this.panel1.Controls.SetChildIndex(this.panelHeader, 0);
			this.panel1.Controls.SetChildIndex(this.listBox1, 0);
			// 
			// panelHeader
			// 
			this.panelHeader.ContextMenu = null;
			this.panelHeader.Size = new System.Drawing.Size(215, 16);
			// 
			// captionLabel
			// 
			this.captionLabel.ContextMenu = null;
			this.captionLabel.Size = new System.Drawing.Size(213, 14);
			this.captionLabel.Text = "Index";
			// 
			// pinBox
			// 
			this.pinBox.Location = new System.Drawing.Point(198, 0);
			// 
			// listBox1
			// 
			this.listBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBox1.IntegralHeight = false;
			this.listBox1.Location = new System.Drawing.Point(0, 16);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(215, 238);
			this.listBox1.TabIndex = 2;
			// 
			// NotePanelListOfNotes
			// 
			this.Name = "NotePanelListOfNotes";
			this.Size = new System.Drawing.Size(220, 260);
			this.panel1.ResumeLayout(false);
			this.panelHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pinBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public System.Windows.Forms.ListBox listBox1;
		private System.ComponentModel.IContainer components;

		public void AddNoteToList(string sCaption, string sGUID, string sType)
		{
			if (listitems == null)
			{
				listitems = new ArrayList();
			}
			listitems.Add(new Listitem(sCaption, sGUID, sType));
			listitems.Sort();
			Rebind();
		}

		/// <summary>
		/// Drops every entry of that GUID.
		/// </summary>
		public void Remove(string sGUID)
		{
			if (listitems == null)
			{
				return;
			}
			for (int i = listitems.Count - 1; i >= 0; i--)
			{
				if (((Listitem)listitems[i]).sGUID == sGUID)
				{
					listitems.RemoveAt(i);
				}
			}
			Rebind();
		}

		/// <summary>
		/// A list box does not see changes to a bound ArrayList, so it is bound afresh. An empty
		/// list is left unbound: Mono's ListBox throws when bound to one. The list's position is
		/// kept from the last binding, and selected again: it is first brought inside the list.
		/// </summary>
		private void Rebind()
		{
			listBox1.DataSource = null;
			if (listitems != null && listitems.Count > 0)
			{
				((CurrencyManager)listBox1.BindingContext[listitems]).Refresh();
				listBox1.DataSource = listitems;
			}
		}
	}
}
