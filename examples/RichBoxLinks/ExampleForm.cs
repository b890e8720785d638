using System;
using System.Drawing;
using System.Windows.Forms;
using RichBoxLinks;

namespace RichBoxLinksExample
{
	/// <summary>
	/// Puts each RichBoxLinks control to use: a rich text box with CopyPasteContextMenu, one
	/// customPanel filter row whose condition is shown as it changes, a stringPanel of keywords, a
	/// print preview of CustomPrint on the text box's text, and a progressForm stepping while the
	/// words are counted.
	/// </summary>
	public class ExampleForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RichTextBox textBox;
		private RichBoxLinks.CopyPasteContextMenu copyPasteMenu;
		private RichBoxLinks.customPanel filterRow;
		private System.Windows.Forms.Label conditionLabel;
		private RichBoxLinks.stringPanel keywordPanel;
		private System.Windows.Forms.Button previewButton;
		private System.Windows.Forms.Button countButton;
		private RichBoxLinks.CustomPrint customPrint;

		public ExampleForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.textBox = new System.Windows.Forms.RichTextBox();
			this.copyPasteMenu = new RichBoxLinks.CopyPasteContextMenu();
			this.filterRow = new RichBoxLinks.customPanel();
			this.conditionLabel = new System.Windows.Forms.Label();
			this.keywordPanel = new RichBoxLinks.stringPanel();
			this.previewButton = new System.Windows.Forms.Button();
			this.countButton = new System.Windows.Forms.Button();
			this.customPrint = new RichBoxLinks.CustomPrint();
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.ContextMenuStrip = this.copyPasteMenu;
			this.textBox.Location = new System.Drawing.Point(12, 12);
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(560, 120);
			this.textBox.TabIndex = 0;
			this.textBox.Text = "Right-click here for Undo, Cut, Copy, Paste and Select All. "
				+ "Print Preview lays this text out in pages with a title, the date and page numbers.";
			// 
			// filterRow
			// 
			this.filterRow.Keywords = new string[] {"draft", "final", "poem"};
			this.filterRow.Subtypes = new string[] {"Short", "Long"};
			this.filterRow.Sections = new string[] {"Fiction", "Essays"};
			this.filterRow.Notebooks = new string[] {"Home", "Work"};
			this.filterRow.Devicetypes = new string[] {"Desktop", "Laptop", "Phone"};
			this.filterRow.Devicevalues = new int[] {0, 1, 2};
			this.filterRow.Pagetypes = new string[] {"Note", "Image", "People"};
			this.filterRow.Pagevalues = new int[] {0, 1, 2};
			this.filterRow.Statustypes = new string[] {"Open", "Done"};
			this.filterRow.Location = new System.Drawing.Point(12, 144);
			this.filterRow.Name = "filterRow";
			this.filterRow.Size = new System.Drawing.Size(560, 25);
			this.filterRow.TabIndex = 1;
			this.filterRow.DataChanged += new RichBoxLinks.customPanel.CustomEventHandler(this.filterRow_DataChanged);
			// 
			// conditionLabel
			// 
			this.conditionLabel.Location = new System.Drawing.Point(12, 176);
			this.conditionLabel.Name = "conditionLabel";
			this.conditionLabel.Size = new System.Drawing.Size(560, 20);
			this.conditionLabel.TabIndex = 2;
			this.conditionLabel.Text = "Condition:";
			// 
			// keywordPanel
			// 
			this.keywordPanel.ForKeywords = true;
			this.keywordPanel.Location = new System.Drawing.Point(12, 204);
			this.keywordPanel.Name = "keywordPanel";
			this.keywordPanel.Size = new System.Drawing.Size(560, 120);
			this.keywordPanel.StringList = new string[] {"draft", "final", "poem"};
			this.keywordPanel.TabIndex = 3;
			this.keywordPanel.DataChanged += new RichBoxLinks.stringPanel.CustomEventHandler(this.keywordPanel_DataChanged);
			// 
			// previewButton
			// 
			this.previewButton.Location = new System.Drawing.Point(12, 336);
			this.previewButton.Name = "previewButton";
			this.previewButton.Size = new System.Drawing.Size(150, 25);
			this.previewButton.TabIndex = 4;
			this.previewButton.Text = "Print Preview";
			this.previewButton.Click += new System.EventHandler(this.previewButton_Click);
			// 
			// countButton
			// 
			this.countButton.Location = new System.Drawing.Point(174, 336);
			this.countButton.Name = "countButton";
			this.countButton.Size = new System.Drawing.Size(150, 25);
			this.countButton.TabIndex = 5;
			this.countButton.Text = "Count Words";
			this.countButton.Click += new System.EventHandler(this.countButton_Click);
			// 
			// customPrint
			// 
			this.customPrint.AllowPrintPageNumber = true;
			this.customPrint.DocumentName = "RichBoxLinks example";
			this.customPrint.Title = "RichBoxLinks example";
			// 
			// ExampleForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(584, 373);
			this.Controls.Add(this.countButton);
			this.Controls.Add(this.previewButton);
			this.Controls.Add(this.keywordPanel);
			this.Controls.Add(this.conditionLabel);
			this.Controls.Add(this.filterRow);
			this.Controls.Add(this.textBox);
			this.Name = "ExampleForm";
			this.Text = "RichBoxLinks example";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new ExampleForm());
		}

		private void filterRow_DataChanged(object sender, RichBoxLinks.customPanel.CustomEventArgs e)
		{
			// X raises DataChanged with itself as sender, just before the row goes.
			if (sender == this.filterRow.Remove)
				this.conditionLabel.Text = "Condition: row removed";
			else
				this.conditionLabel.Text = "Condition: " + this.filterRow.BuildCurrentSqlString();
		}

		private void keywordPanel_DataChanged(object sender, RichBoxLinks.stringPanel.CustomEventArgs e)
		{
			this.Text = "RichBoxLinks example - keywords: " + string.Join(", ", this.keywordPanel.StringList);
		}

		private void previewButton_Click(object sender, System.EventArgs e)
		{
			this.customPrint.Text = this.textBox.Text;
			this.customPrint.Font = this.textBox.Font;
			PrintPreviewDialog preview = new PrintPreviewDialog();
			preview.Document = this.customPrint;
			preview.ShowDialog(this);
			preview.Dispose();
		}

		private void countButton_Click(object sender, System.EventArgs e)
		{
			string[] words = this.textBox.Text.Split(new char[] {' ', '\n'}, StringSplitOptions.RemoveEmptyEntries);
			progressForm p = new progressForm(words.Length, "Counting words");
			p.Show();
			int nCount = 0;
			foreach (string word in words)
			{
				p.labelMessage.Text = word;
				p.progressBar.PerformStep();
				p.Refresh();
				nCount++;
				System.Threading.Thread.Sleep(50);
			}
			p.Close();
			MessageBox.Show(this, nCount + " words", "Count Words");
		}
	}
}
