using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrawingTest;
using VisualDeskLibrary;

namespace VisualDesk.Tests
{
	/// <summary>
	/// A desk on a shown form, as Form1 places it, working in a fresh folder that holds the shipped
	/// calendars and ShipIcons. Every modal dialog that opens is answered by Answer (OK unless a
	/// test says otherwise) and its type and text are kept in Dialogs; Mono's file dialogs are
	/// answered first with their own Save / Open button, on the file name the test set.
	/// </summary>
	public abstract class DeskTest : IDisposable
	{
		protected readonly Form form = new Form();
		protected readonly VirtualDesktop desk = new VirtualDesktop();
		protected readonly string folder = Path.Combine(Path.GetTempPath(), "desk" + Guid.NewGuid().ToString("N"));
		protected Func<Form, DialogResult> Answer = f => DialogResult.OK;
		protected readonly List<string> Dialogs = new List<string>();

		protected DeskTest() : this(true)
		{
		}

		/// <summary>bFullUse is what a host grants through AllowFullUse.</summary>
		protected DeskTest(bool bFullUse)
		{
			string shipped = Path.GetDirectoryName(typeof(VirtualDesktop).Assembly.Location);
			Directory.CreateDirectory(Path.Combine(folder, "ShipIcons"));
			foreach (string name in new[] { "greg.xml", "plot.xml", Path.Combine("ShipIcons", "frame2.png") })
			{
				File.Copy(Path.Combine(shipped, name), Path.Combine(folder, name));
			}
			form.Size = new System.Drawing.Size(1000, 700);
			desk.Dock = DockStyle.Fill;
			desk.AllowFullUse = bFullUse;
			form.Controls.Add(desk);
			form.Show();
			desk.FileLocation = folder;
			desk.Links = new LinkSystem.LinkTable(desk.LinkTableFile);
			Application.Idle += AnswerDialogs;
		}

		public virtual void Dispose()
		{
			Application.Idle -= AnswerDialogs;
			form.Dispose();
			Directory.Delete(folder, true);
		}

		void AnswerDialogs(object sender, EventArgs e)
		{
			foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible && f.Modal).ToArray())
			{
				Dialogs.Add(open.GetType().Name + ": " + open.Text);
				if (open.GetType().Name == "DialogForm")
				{
					open.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
				}
				open.DialogResult = Answer(open);
			}
		}

		/// <summary>A fresh one-colour PNG in the folder.</summary>
		protected string Png(string sName, int nWidth, int nHeight, System.Drawing.Color color)
		{
			string sFile = Path.Combine(folder, sName);
			using (System.Drawing.Bitmap bm = new System.Drawing.Bitmap(nWidth, nHeight))
			{
				using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bm))
				{
					g.Clear(color);
				}
				bm.Save(sFile, System.Drawing.Imaging.ImageFormat.Png);
			}
			return sFile;
		}

		internal static NotePanel[] Notes(VirtualDesktop d)
		{
			return d.Canvas.Controls.OfType<NotePanel>().Where(n => n.Tag.ToString() != VirtualDesktop.IGNORE_ME_TAG).ToArray();
		}

		/// <summary>The one note that act puts on the desk.</summary>
		internal static NotePanel Added(VirtualDesktop d, Action act)
		{
			NotePanel[] before = Notes(d);
			act();
			return Notes(d).Except(before).Single();
		}

		internal static RichTextBox Editor(NotePanel note)
		{
			return ((RichTextFull)note.panel1.Controls[VirtualDesktop.RichTextControlName]).richText;
		}

		/// <summary>Raises an event of c through its protected On... method.</summary>
		internal static void Raise(Control c, string sOn, EventArgs e)
		{
			c.GetType().GetMethod(sOn, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
		}

		/// <summary>A left-button mouse event at x, y.</summary>
		internal static void Mouse(Control c, string sOn, int x, int y)
		{
			Raise(c, sOn, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		/// <summary>A private field of o, declared on its type or a base type.</summary>
		internal static T Get<T>(object o, string sName)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(sName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
				if (f != null)
				{
					return (T)f.GetValue(o);
				}
			}
			throw new MissingFieldException(o.GetType().Name, sName);
		}

		/// <summary>Clicks a toolbar button of the desk, by its field name.</summary>
		protected void Click(string sButton)
		{
			Get<ToolStripButton>(desk, sButton).PerformClick();
		}

		/// <summary>Clicks a menu item held by o, by its field name.</summary>
		protected static void Menu(object o, string sItem)
		{
			Get<MenuItem>(o, sItem).PerformClick();
		}

		/// <summary>The first control of that name below parent.</summary>
		protected static T Find<T>(Control parent, string sName) where T : Control
		{
			return (T)parent.Controls.Find(sName, true)[0];
		}
	}
}
