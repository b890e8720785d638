/*
 * Prints a plain string as word-wrapped pages, with an optional title and date header on the first
 * page and an optional centered page number at the foot of each page. OnBeginPrint rewinds a
 * character cursor (_offset) over _text and saves the text, each OnPrintPage call pulls characters
 * through NextChar until the page is full or the text ends, and OnEndPrint restores the saved
 * text. Font must be set before printing, since every measurement and drawing uses it.
 */
using System.Drawing;

using System.ComponentModel;
using System.Windows.Forms;

namespace RichBoxLinks
{
    [ToolboxItem(true)]
    public class CustomPrint : System.Drawing.Printing.PrintDocument
    {

        private const int Eos = -1;
        private const int nNewLine = -2;

        private string _text = "";
        private bool bPrintDateTitle = true;
        private bool bPrintPageNumber = false;
        private Font _font;
        private int _offset;
        private int _pageno;
        private string sTitle = "";
        private string sBody = "";

        public CustomPrint()
        {
        }

        public string Title
        {
            get
            {
                return this.sTitle;
            }
            set
            {
                this.sTitle = value;
            }
        }
        public bool AllowPrintPageNumber
        {
            get
            {
                return this.bPrintPageNumber;
            }
            set
            {
                this.bPrintPageNumber = value;
            }
        }
        public bool AllowPrintDateTitle
        {
            get
            {
                return this.bPrintDateTitle;
            }
            set
            {
                this.bPrintDateTitle = value;
            }
        }
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
        public Font Font
        {
            get
            {
                return this._font;
            }
            set
            {
                this._font = value;
            }
        }

        /// <summary>
        /// Printing starts from the first character on page one; sBody keeps the caller's text
        /// because page one prepends the header to _text.
        /// </summary>
        protected override void OnBeginPrint(System.Drawing.Printing.PrintEventArgs e)
        {
            this._offset = 0;
            this._pageno = 1;
            this.sBody = this._text;
            base.OnBeginPrint(e);
        }
        private string NewLine
        {
            get
            {
                return "\n";
            }
        }
        private bool NextCharIsNewLine()
        {
            int nLength = this.NewLine.Length;

            int nDiff = this._text.Length - this._offset;
            if (nDiff < nLength) return false;

            string sNewLine = this.NewLine;
            for (int i = 0; i < nLength; i++)
            {
                if (this._text[this._offset + i] != sNewLine[i]) return false;
            }
            return true;
        }
        /// <summary>
        /// Returns Eos once the cursor passes the end, nNewLine after stepping over a whole
        /// NewLine, and otherwise the next character code, advancing by one.
        /// </summary>
        private int NextChar()
        {
            if (this._offset >= this._text.Length)
            {
                return CustomPrint.Eos;
            }
            else
            {
                if (this.NextCharIsNewLine())
                {
                    this._offset += this.NewLine.Length;
                    return CustomPrint.nNewLine;
                }
                return this._text[this._offset++];
            }
        }

        protected override void OnPrintPage(System.Drawing.Printing.PrintPageEventArgs e)
        {
            base.OnPrintPage(e);

            // With Title "Notes" and text "abc", _text becomes "Notes\n" + date + "\nabc", because
            // the date line is prepended first and the title in front of it; _offset is still 0,
            // so the header is read first.
            if (this.AllowPrintDateTitle == true && this._pageno == 1)
            {
                // The header is prepended to Text on the first page; OnEndPrint puts Text back.
                this.Text = System.DateTime.Today.ToShortDateString()
                    + "\n" + this.Text;
                if (this.sTitle != "")
                    this.Text = this.sTitle
                    + "\n" + this.Text;
            }
            // MarginBounds are in hundredths of an inch and the page unit set below is Document,
            // 1/300 inch, so each value is tripled: a 650 wide margin box becomes 1950 units.
            float nPageWidth = e.MarginBounds.Width * 3F;
            float nPageHeight = e.MarginBounds.Height * 3F;
            float nX = 0;
            float nY = 0;
            float nLeftMargin = e.MarginBounds.Left * 3F;
            float nTopMargin = e.MarginBounds.Top * 3F;

            float px = nLeftMargin;
            float py = nTopMargin;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(0x100);
            StringFormat fmt = new StringFormat(StringFormat.GenericTypographic);
            fmt.FormatFlags = StringFormatFlags.DisplayFormatControl;
            fmt.SetTabStops(0F, new float[]{300});

            Graphics gr = e.Graphics;
            gr.PageUnit = GraphicsUnit.Document;
            SizeF sze = gr.MeasureString("X", this._font, 1, fmt);
            float lineHeight = sze.Height;
            // If the page cannot fit one text line plus the three lines kept for the footer,
            // nothing is drawn and printing ends.
            if ((lineHeight + (lineHeight * 3F)) > nPageHeight)
            {
                gr.Dispose();
                e.HasMorePages = false;
                return;
            }
            // Three line heights at the bottom are kept out of the text area; the page number is
            // drawn two lines below that area.
            nPageHeight -= lineHeight * 3F;
            int wordBreakIndex = -1;
            int c = -1;
            while (true)
            {
                c = this.NextChar();
                if ((c != CustomPrint.nNewLine) && (c != CustomPrint.Eos))
                {
                    char ch = System.Convert.ToChar(c);
                    sb.Append(ch);
                    // A space or tab only records where the line may be broken; measuring waits
                    // until a non-blank character arrives.
                    if ((ch == ' ') || (ch == '\t'))
                    {
                        wordBreakIndex = sb.Length - 1;
                        continue;
                    }
                }
                if (sb.Length > 0)
                {
                    sze = gr.MeasureString(sb.ToString(), this._font, int.MaxValue, StringFormat.GenericTypographic);
                    nX = sze.Width;
                }
                // A line is finished at the end of the text, at a newline, or when the measured
                // text is wider than the area.
                if ((c == CustomPrint.Eos) || (nX > nPageWidth) || (c == CustomPrint.nNewLine))
                {
                    if (nX > nPageWidth)
                    {
                        // Too wide with a blank seen: the cursor moves back over the characters
                        // after the last blank, keeping the blank on this line. For "hello wor" (9
                        // chars, blank at 5) _offset goes back 3 and the line is cut to "hello ",
                        // so "wor" is read again for the next line.
                        if (wordBreakIndex != -1)
                        {
                            this._offset -= sb.Length - wordBreakIndex - 1;
                            sb.Length = wordBreakIndex + 1;
                        }
                        else
                        {
                            // No blank on the line: only the character that overflowed is given
                            // back and re-read on the next line.
                            sb.Length -= 1;
                            this._offset--;
                        }
                    }
                    if (sb.Length > 0)
                    {
                        RectangleF rc = new RectangleF(px, py, nPageWidth, lineHeight);
                        fmt.Alignment = StringAlignment.Near;
                        gr.DrawString(sb.ToString(), this._font, Brushes.Black, rc, fmt);
                    }
                    // The line position advances even when nothing was drawn, so an empty line in
                    // the text prints as a blank line.
                    py += lineHeight;
                    nY += lineHeight;
                    sb.Length = 0;
                    nX = 0;
                    wordBreakIndex = -1;
                }
                // Stops when one more line would reach the reserved footer area or when the text
                // has ended.
                if ((nY > (nPageHeight - lineHeight)) || (c == CustomPrint.Eos))
                {
                    break;
                }
            }

            px = nLeftMargin;
            py = (nTopMargin + nPageHeight) + (lineHeight * 2);
            RectangleF rcPage = new RectangleF(px, py, nPageWidth, lineHeight);
            fmt.Alignment = StringAlignment.Center;
            if (this.bPrintPageNumber == true)
                gr.DrawString(this._pageno.ToString(), this._font, Brushes.Black, rcPage, fmt);
            gr.Dispose();
            this._pageno++;
            e.HasMorePages = c != CustomPrint.Eos;
        }
        /// <summary>
        /// Puts back the text saved by OnBeginPrint, removing the header so a second print does not
        /// add it again.
        /// </summary>
        protected override void OnEndPrint(System.Drawing.Printing.PrintEventArgs e)
        {
            this._text = this.sBody;
            base.OnEndPrint(e);
        }
    }
}
