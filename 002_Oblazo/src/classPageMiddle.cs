/*
 * Adds a source note, a background color, a status text and a rich-text body to the base page. A
 * copy constructor carries these across from another page of this kind.
 */
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using CoreUtilities;

namespace Oblazo
{
    /// <summary>
    /// classPageMiddle class adds Source, Background colors and RichText fields
    /// </summary>
    [XmlRootAttribute("classPageNote", Namespace = "", IsNullable = false)]
    public class classPageMiddle : classPageNote
    {
        protected string sSource;
        /// <summary>
        /// Held as a Color for editing, but written out through StringColor because BackgroundColor
        /// is marked XmlIgnore.
        /// </summary>
        protected Color cColor;
        protected string sStatus;
        public string RichText;
        
        public classPageMiddle()
        {
        }

        /// <summary>
        /// The fields declared here are copied only when p is a classPageMiddle; from any other
        /// classPageNote only the common fields are copied.
        /// </summary>
        public classPageMiddle(classPageNote p)
            : base(p)
        {
            // The is test also matches derived pages such as image and people pages, so their
            // middle fields carry over too.
            if (p is classPageMiddle)
            {
                this.sSource = ((classPageMiddle)p).Source;
                this.RichText = ((classPageMiddle)p).RichText;
                this.cColor = ((classPageMiddle)p).BackgroundColor;
                this.sStatus = ((classPageMiddle)p).sStatus;
            }
        }

        [Category(GENERAL), Description("Explain what your future plans for this page are")]
        public string Status
        {
            get
            {
                return sStatus;
            }
            set
            {
                sStatus = value;
            }
        }

        [Category(GENERAL), DisplayName("Background Color"), Description("The color for the page's background."), XmlIgnore]
        public Color BackgroundColor
        {
            get
            {
                return this.cColor;
            }
            set
            {
                this.cColor = value;
            }
        }

        /// <summary>
        /// Text form of the background color for serialization. ToHtml gives a known color's name,
        /// or #RRGGBB otherwise, e.g. RGB 16, 32, 48 gives #102030. Alpha is not kept, and FromHtml
        /// parses the text back.
        /// </summary>
        [Browsable(false)]
        public string StringColor
        {
            get
            {
                return System.Drawing.ColorTranslator.ToHtml(cColor);
            }
            set
            {
                cColor = System.Drawing.ColorTranslator.FromHtml(value);
            }
        }

        [Category(GENERAL), DisplayName("Source"), Description("This is where the research was found or what inspired the idea.")]
        public string Source
        {
            get
            {
                return this.sSource;
            }
            set
            {
                sSource = value;
            }
        }
    }
}
