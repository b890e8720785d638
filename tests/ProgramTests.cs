using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrawingTest;
using VisualDeskLibrary;
using Xunit;
using Appearance = DrawingTest.Appearance;

namespace VisualDesk.Tests
{
	/// <summary>
	/// VisualDesk started from Form1, with no FishCode: the licence check stays in force.
	/// </summary>
	public class ProgramTests : IDisposable
	{
		// Every modal dialog (a message box) is answered by reply and counted.
		DialogResult reply = DialogResult.Cancel;
		int asked;

		public ProgramTests()
		{
			Application.Idle += Answer;
		}

		public void Dispose()
		{
			Application.Idle -= Answer;
		}

		void Answer(object sender, EventArgs e)
		{
			foreach (Form d in Application.OpenForms.Cast<Form>().Where(x => x.Modal && x.Visible).ToArray())
			{
				asked++;
				d.DialogResult = reply;
			}
		}
		class Program : Form1
		{
			public VirtualDesktop Desk
			{
				get { return (VirtualDesktop)Controls[0]; }
			}

			public void CtrlKey(Keys key)
			{
				OnKeyUp(new KeyEventArgs(Keys.Control | key));
			}
		}

		// P1: Main runs the window; the desk is ready, its file buttons held back by the licence.
		[Fact]
		public void MainShowsTheDeskWithNewSaveAndAddLabelDisabled()
		{
			string seen = null;
			EventHandler look = null;
			look = delegate
			{
				Form1 f = Application.OpenForms.OfType<Form1>().FirstOrDefault(x => x.Visible);
				if (f == null)
				{
					return;
				}
				Application.Idle -= look;
				VirtualDesktop desk = (VirtualDesktop)f.Controls[0];
				Control details = desk.Canvas.Controls.OfType<NotePanelPanelProperties>().Single();
				seen = f.Text + "|" + desk.Canvas.Visible + "|" + details.Visible
					+ "|" + desk.Canvas.Controls.OfType<NotePanelListOfNotes>().Single().Visible
					+ "|" + desk.global_options.Visible
					+ "|" + string.Join(",", new[] { "buttonAddNote", "buttonNew", "buttonSave", "addLabel" }.Select(b => DeskTest.Get<ToolStripItem>(desk, b).Enabled));
				f.Close();
			};
			Application.Idle += look;
			typeof(Form1).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			Assert.Equal("VisualDesk - |True|True|False|False|True,False,False,False", seen);
		}

		// P14: Ctrl+N a note, Ctrl+P a circle, Ctrl+T a label; Ctrl+S and Ctrl+L do nothing
		// without a code, and keys without Control are ignored.
		[Fact]
		public void CtrlShortcutsAddShapesAndSaveAndLinkWaitForTheLicence()
		{
			using (Program form = new Program())
			{
				form.Show();
				VirtualDesktop desk = form.Desk;
				int before = desk.Canvas.Controls.Count;
				form.CtrlKey(Keys.N);
				form.CtrlKey(Keys.P);
				form.CtrlKey(Keys.T);
				form.CtrlKey(Keys.S);
				form.CtrlKey(Keys.L);
				Assert.Equal(before + 3, desk.Canvas.Controls.Count);
				Assert.Equal(new[] { Appearance.shapetype.Note, Appearance.shapetype.Circle, Appearance.shapetype.Label },
					desk.Canvas.Controls.OfType<NotePanel>().Where(n => n.Tag.ToString() != VirtualDesktop.IGNORE_ME_TAG)
						.Select(n => n.appearance.ShapeType).OrderBy(t => t).ToArray());
				Assert.Single(desk.Canvas.Controls.OfType<NotePanelCircle>());
				Assert.DoesNotContain(desk.Canvas.Controls.OfType<NotePanel>(), n => n.appearance.IsLink);
				Assert.Equal(0, asked);
				desk.NeedsSave = false;
			}
		}

		// P12: closing the window with unsaved changes asks first; No keeps it open.
		[Fact]
		public void ClosingWithUnsavedChangesAsksFirst()
		{
			reply = DialogResult.No;
			using (Program form = new Program())
			{
				form.Show();
				form.CtrlKey(Keys.N);
				form.Close();
				Assert.True(form.Visible);
				reply = DialogResult.Yes;
				form.Close();
				Assert.False(form.Visible);
				Assert.Equal(2, asked);
			}
		}
	}
}
