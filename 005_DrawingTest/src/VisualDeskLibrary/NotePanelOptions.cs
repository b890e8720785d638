/*
 * Shows the desk's settings in a property grid docked inside the panel. The grid edits the single
 * Options object held in the public field property, setting its properties directly, so anything
 * that reads property sees edits at once. The constructor binds it only after InitializeComponent
 * has created the grid.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DrawingTest;

namespace VisualDeskLibrary
{
	/// <summary>
	/// The desk's options panel: a property grid on its property object.
	/// </summary>
	public class NotePanelOptions : NotePanel
	{
		/// <summary>
		/// The options themselves. VirtualDesktop.IsFish checks FishCode (Lockbox.Floodgates
		/// encrypts it, so it is never null) and AddShape gives new notes DefaultNoteType.
		/// </summary>
		public class Options
		{
			private string mFishCode = "";
			/// <summary>
			/// New notes get the Classic type until the user picks another.
			/// </summary>
			private DrawingTest.Appearance.appearanceType mDefaultNoteType = DrawingTest.Appearance.appearanceType.Classic;

			/// <summary>
			/// The grid labels this row by DisplayName, groups it under its category and shows the
			/// description in its help pane.
			/// </summary>
			[DisplayName("Registration Code")]
			[DescriptionAttribute("The code that unlocks New, Save, Add Label and link notes.")]
			[CategoryAttribute("Options")]
			public string FishCode
			{
				get
				{
					return mFishCode;
				}
				set
				{
					// A null assignment is stored as an empty string, so the getter never returns
					// null.
					mFishCode = (value == null) ? "" : value;
				}
			}

			[DisplayName("Default Note Type")]
			[DescriptionAttribute("The appearance type that new notes take.")]
			[CategoryAttribute("Options")]
			public DrawingTest.Appearance.appearanceType DefaultNoteType
			{
				get
				{
					return mDefaultNoteType;
				}
				set
				{
					mDefaultNoteType = value;
				}
			}
		}

		public Options property = new Options();

		public NotePanelOptions() : base()
		{
			this.InitializeComponent();
			// Must follow InitializeComponent, which creates grid. If property is later replaced,
			// SelectedObject must be set again, or the grid keeps editing the old object.
			this.grid.SelectedObject = property;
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
			this.grid = new System.Windows.Forms.PropertyGrid();
			this.panel1.SuspendLayout();
			this.panelHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pinBox)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.grid);
			this.panel1.Size = new System.Drawing.Size(300, 160);
			this.panel1.Controls.SetChildIndex(this.panelHeader, 0);
			this.panel1.Controls.SetChildIndex(this.grid, 0);
			// 
			// panelHeader
			// 
			this.panelHeader.ContextMenu = null;
			this.panelHeader.Size = new System.Drawing.Size(295, 16);
			// 
			// captionLabel
			// 
			this.captionLabel.ContextMenu = null;
			this.captionLabel.Size = new System.Drawing.Size(293, 14);
			this.captionLabel.Text = "Options";
			// 
			// pinBox
			// 
			this.pinBox.Location = new System.Drawing.Point(278, 0);
			// 
			// grid
			// 
			this.grid.CommandsBackColor = System.Drawing.Color.AliceBlue;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.HelpBackColor = System.Drawing.Color.LightYellow;
			this.grid.LineColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.grid.Location = new System.Drawing.Point(0, 16);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(295, 138);
			this.grid.TabIndex = 2;
			this.grid.ToolbarVisible = false;
			this.grid.ViewBackColor = System.Drawing.Color.WhiteSmoke;
			// 
			// NotePanelOptions
			// 
			this.Name = "NotePanelOptions";
			this.Size = new System.Drawing.Size(300, 160);
			this.panel1.ResumeLayout(false);
			this.panelHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pinBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public System.Windows.Forms.PropertyGrid grid;
		private System.ComponentModel.IContainer components;
	}
}
