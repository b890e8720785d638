/*
 * Shows a note as a circle: a gradient-filled ShapeControl fills panel1 below the header, and
 * panel1 is undocked with no border, so the inherited menu, timeline and shaping behaviour stay
 * unchanged.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DrawingTest
{
	/// <summary>
	/// Summary description for NotePanelCircle.
	/// </summary>
	public class NotePanelCircle : NotePanel
	{
	
		private ShapeControl.ShapeControl shapeControl1;
		private System.ComponentModel.IContainer components;
		public NotePanelCircle()
		{
			// This call is required by the Windows.Forms Designer.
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
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.shapeControl1 = new ShapeControl.ShapeControl();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.panel1.Controls.Add(this.shapeControl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.None;
            this.panel1.DockPadding.Bottom = 2;
            this.panel1.DockPadding.Right = 1;
            this.panel1.Name = "panel1";
            this.panel1.Controls.SetChildIndex(this.panelHeader, 0);
            this.panel1.Controls.SetChildIndex(this.shapeControl1, 0);
            // 
            // panelHeader
            // 
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(191, 16);
            // 
            // shapeControl1
            // 
            this.shapeControl1.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 0 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ) );
            this.shapeControl1.BorderColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 0 ) ) ) ), ( (int)( ( (byte)( 0 ) ) ) ) );
            this.shapeControl1.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.shapeControl1.BorderWidth = 3;
            this.shapeControl1.CenterColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 100 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 0 ) ) ) ), ( (int)( ( (byte)( 0 ) ) ) ) );
            this.shapeControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.shapeControl1.Font = new System.Drawing.Font( "Arial", 12F, System.Drawing.FontStyle.Bold );
            this.shapeControl1.Location = new System.Drawing.Point( 0, 16 );
            this.shapeControl1.Name = "shapeControl1";
            this.shapeControl1.Shape = ShapeControl.ShapeType.Circle;
            this.shapeControl1.Size = new System.Drawing.Size( 191, 182 );
            this.shapeControl1.SurroundColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 100 ) ) ) ), ( (int)( ( (byte)( 0 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ) );
            this.shapeControl1.TabIndex = 1;
            this.shapeControl1.UseGradient = true;
            // 
            // NotePanelCircle
            // 
            this.Name = "NotePanelCircle";
            this.panel1.ResumeLayout( false );
            this.ResumeLayout( false );
		}
		#endregion
	}
}
