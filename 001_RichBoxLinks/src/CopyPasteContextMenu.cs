/*
 * Builds a right-click menu for text controls with Undo, Cut, Copy, Paste and Select All, split
 * into groups by separators. Each item's Click handler casts SourceControl, the control the menu
 * was opened over, to TextBoxBase and calls the matching method, so the menu is meant to be
 * attached only to TextBox, RichTextBox or other TextBoxBase controls.
 */
using System;
using System.Windows.Forms;

namespace RichBoxLinks
{
    public class CopyPasteContextMenu : System.Windows.Forms.ContextMenuStrip
    {
        /// <summary>
        /// Items appear in the order they are added; each local only holds an item long enough to
        /// attach its Click handler.
        /// </summary>
        public CopyPasteContextMenu()
        {

            ToolStripItem tsCopy = null;
            ToolStripItem tsCut = null;
            ToolStripItem tsPaste = null;
            ToolStripItem tsSelectAll = null;
            ToolStripItem tsSeparator = null;
            ToolStripItem tsUndo = null;

            tsSeparator = new ToolStripSeparator();
            tsUndo = this.Items.Add("Undo");
            tsUndo.Click +=new EventHandler(added_ClickUndo);
            tsUndo = null;

            tsSeparator = new ToolStripSeparator();
            this.Items.Add(tsSeparator);
            tsCut = this.Items.Add("Cut");
            tsCut.Click +=new EventHandler(added_ClickCut);
            tsCut = null;

            tsCopy = this.Items.Add("Copy");
            tsCopy.Click +=new EventHandler(added_Click);
            tsCopy = null;

            tsPaste = this.Items.Add("Paste");
            tsPaste.Click +=new EventHandler(added_ClickPaste);
            tsPaste = null;
            tsSeparator = new ToolStripSeparator();
            this.Items.Add(tsSeparator);
            tsSelectAll = this.Items.Add("Select All");
            tsSelectAll.Click +=new EventHandler(added_ClickSelect);
        }

        /// <summary>
        /// The cast throws InvalidCastException when the menu was opened over a control that is not
        /// a TextBoxBase; the same holds for every handler below.
        /// </summary>
        private void added_Click(object sender, System.EventArgs e)
        {
            ((TextBoxBase)this.SourceControl).Copy();
        }
        private void added_ClickPaste(object sender, System.EventArgs e)
        {
            ((TextBoxBase)this.SourceControl).Paste();
        }
        private void added_ClickCut(object sender, System.EventArgs e)
        {
            ((TextBoxBase)this.SourceControl).Cut();
        }
        private void added_ClickUndo(object sender, System.EventArgs e)
        {
            ((TextBoxBase)this.SourceControl).Undo();
        }
        private void added_ClickSelect(object sender, System.EventArgs e)
        {
            ((TextBoxBase)this.SourceControl).SelectAll();
        }
    }
}
