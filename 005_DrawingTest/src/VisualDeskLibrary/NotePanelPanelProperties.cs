/*
 * Defines a NotePanel variant that places a PropertyGrid, docked to fill, inside panel1 below the
 * header and captions it "Selected Panel Properties"; Dispose releases the designer container
 * before the base panel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DrawingTest;

namespace VisualDeskLibrary
{
	public class NotePanelPanelProperties : NotePanel
	{
		public NotePanelPanelProperties() : base()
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
			this.grid = new System.Windows.Forms.PropertyGrid();
			this.hack2 = new System.Windows.Forms.ContextMenu();
			this.panel1.SuspendLayout();
			this.panelHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pinBox)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.grid);
			this.panel1.Size = new System.Drawing.Size(320, 288);
			this.panel1.Controls.SetChildIndex(this.panelHeader, 0);
			this.panel1.Controls.SetChildIndex(this.grid, 0);
			// 
			// panelHeader
			// 
			this.panelHeader.ContextMenu = null;
			this.panelHeader.Size = new System.Drawing.Size(315, 16);
			// 
			// captionLabel
			// 
			this.captionLabel.ContextMenu = null;
			this.captionLabel.Size = new System.Drawing.Size(313, 14);
			this.captionLabel.Text = "Selected Panel Properties";
			// 
			// pinBox
			// 
			this.pinBox.Location = new System.Drawing.Point(298, 0);
			// 
			// grid
			// 
			this.grid.CommandsBackColor = System.Drawing.Color.AliceBlue;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.grid.HelpBackColor = System.Drawing.Color.LightYellow;
			this.grid.LineColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.grid.Location = new System.Drawing.Point(0, 16);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(315, 266);
			this.grid.TabIndex = 2;
			this.grid.ToolbarVisible = false;
			this.grid.ViewBackColor = System.Drawing.Color.WhiteSmoke;
			this.panel1.ResumeLayout(false);
			this.panelHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pinBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Public, so code outside the class can configure the grid directly.
		/// </summary>
		public System.Windows.Forms.PropertyGrid grid;
		private System.Windows.Forms.ContextMenu hack2;
		private System.ComponentModel.IContainer components;
	}
}
