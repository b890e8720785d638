/*
 * Represents an image page. It holds an image file path, a stretch flag, a fixed pool of 100
 * hotspot slots and a link table, and it draws the image into a WinForms PictureBox. A hotspot
 * slot is free when its nLinkTableKey is -1. AddHotspot fills the first free slot and
 * DeleteHotspot frees the slot matching a key, so each stored hotspot is tied to a link-table
 * record by its key. The link records live in two forms: the live LinkTable and the newArray
 * record array. SaveLinks refreshes newArray from the table, and the linkTable getter rebuilds the
 * table from newArray whenever the table is missing or empty.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using CoreUtilities;

namespace Oblazo
{
    /// <summary>
    /// The root element name is the base class's, so this page serializes under the same root tag
    /// as a plain note.
    /// </summary>
    [XmlRootAttribute("classPageNote", Namespace = "", IsNullable = false)]
    public class classPageImage : classPageMiddle
    {
        /// <summary>
        /// One clickable marker on the image. nLinkTableKey links it to a LinkTable record and also
        /// marks the slot as used, with -1 meaning free; sColor holds HTML color text.
        /// </summary>
        public struct structHotspots
        {
            public Point point;
            public int nLinkTableKey;
            public string sMouseOver; 
            public string sButtonLabel;
            public string sColor;
        }
        private string mImage;
        private bool mStretch;
        private LinkTable imageLinkTable;
        structHotspots[] arrayHotspots;
        /// <summary>
        /// Record array that the linkTable getter reloads the table from; only SaveLinks and the
        /// copy constructor refresh it.
        /// </summary>
        public LinkTableRecord[] newArray;

        public override bool IsImage() { return true; }

        /// <summary>
        /// Picture shown and both rich-edit views off; the base class defaults to rich edit only.
        /// </summary>
        public override bool ShowImage() { return true; }

        public override bool ShowRichEdit() { return false; }

        public override bool ShowRichEditPartial() { return false; }

        //Constructors
        public classPageImage()
        {
            this.PageType = Header.pagetype.IMAGE;
            // Every slot starts free at -1, because the default 0 would read as a used slot
            // holding key 0.
            arrayHotspots = new structHotspots[100];
            for (int i = 0; i < 100; i++)
                Hotspots[i].nLinkTableKey = -1;
        }

        public classPageImage(classPageNote p)
            : base(p)
        {
            this.PageType = Header.pagetype.IMAGE;

            // Image fields and link records are copied only from an exact classPageImage. The
            // hotspot array is then shared with p, not duplicated.
            if (p != null && p.GetType() == typeof(Oblazo.classPageImage))
            {
                this.mImage = ((classPageImage)p).mImage;
                this.mStretch = ((classPageImage)p).mStretch;
                this.Hotspots = ((classPageImage)p).Hotspots;
                // Reading p's linkTable can first rebuild p's table from p's newArray, so this
                // takes p's current records even if p never called SaveLinks.
                this.newArray = ((classPageImage)p).linkTable.GetArray();
            }
            // Still null when p was not an exact classPageImage, so a fresh pool of 100 free slots
            // is made.
            if (Hotspots == null)
            {
                PageType = Header.pagetype.IMAGE;
                arrayHotspots = new structHotspots[100];
                for (int i = 0; i < 100; i++)
                    Hotspots[i].nLinkTableKey = -1;
            }
        }

        public override string Group() { return Header.Organization; }

        public override string Description() { return Header.ImageDescription; }

        public override int Icon() { return (int)Header.picIcon.IMAGE; }

        /// <summary>
        /// Snapshots the live table into newArray so the records are kept in the array field.
        /// </summary>
        public void SaveLinks()
        {
            newArray = linkTable.GetArray();
        }

        /// <summary>
        /// Frees only the first slot holding nKey, which AddHotspot can then reuse; an unknown key
        /// changes nothing.
        /// </summary>
        public void DeleteHotspot(int nKey)
        {
            for (int i = 0; i < arrayHotspots.Length; i++)
            {
                if (arrayHotspots[i].nLinkTableKey == nKey)
                {
                    arrayHotspots[i].nLinkTableKey = -1;
                    return;
                }
            }
        }

        /// <summary>
        /// Stores the hotspot in the first slot whose key is -1 and returns it. When all 100 slots
        /// are taken, the hotspot is returned without being stored. The color becomes HTML text,
        /// e.g. RGB 16, 32, 48 gives #102030.
        /// </summary>
        public structHotspots AddHotspot(Point point, string sMouseOver, string sButtonLabel, int nKeyValue, Color color)
        {
            structHotspots newHotspot = new structHotspots();

            newHotspot.point = point;
            newHotspot.sButtonLabel = sButtonLabel;
            newHotspot.nLinkTableKey = nKeyValue;
            newHotspot.sColor = System.Drawing.ColorTranslator.ToHtml(color);
            newHotspot.sMouseOver = sMouseOver;

            for (int i = 0; i < 100; i++)
            {
                if (arrayHotspots[i].nLinkTableKey == -1)
                {
                    arrayHotspots[i] = newHotspot;
                    return newHotspot;
                }
            }
            return newHotspot;
        }

        /// <summary>
        /// Returns the first slot with the key, or a default struct (key 0, null strings, point
        /// 0,0) when none matches; passing -1 returns the first free slot.
        /// </summary>
        public structHotspots FindHotspotByLinkTableKey(int nKey)
        {
            foreach (structHotspots hs in arrayHotspots)
            {
                if (hs.nLinkTableKey == nKey)
                    return hs;
            }
            return new structHotspots();
        }

        [Browsable(false)]
        public LinkTable linkTable
        {
            get
            {
                // A missing or empty table is rebuilt from newArray on each read, so records
                // placed in newArray appear here on first access.
                if (imageLinkTable == null || imageLinkTable.Count() <= 0)
                {
                    imageLinkTable = new LinkTable();
                    imageLinkTable.SetArrayList(newArray);
                }
                return imageLinkTable;
            }
            set
            {
                imageLinkTable = value;
            }
        }

        [Browsable(false)]
        public structHotspots[] Hotspots
        {
            get
            {
                return arrayHotspots;
            }
            set
            {
                arrayHotspots = value;
            }
        }

        [Editor(typeof(propertyFileNameEditorImage), typeof(UITypeEditor)), Category("Image"), Description("Select the image file to display on this page."), DisplayName("Filename")]
        public string Image
        {
            get
            {
                return mImage;
            }
            set
            {
                mImage = value;
            }
        }
        [Category("Image"), Description("If true will stretch or shrink the image to fit the page size."), DisplayName("Stretch")]
        public bool Stretch
        {
            get
            {
                return mStretch;
            }
            set
            {
                mStretch = value;
            }
        }

        public void RefreshpictureBox(PictureBox pictureBox, bool bDeleteHotspots)
        {
            // Only Button children are removed, by disposing them. Walking backwards keeps the
            // unvisited indices valid while removing.
            if (bDeleteHotspots)
                for (int i = pictureBox.Controls.Count - 1; i >= 0; i--)
                    if (pictureBox.Controls[i].GetType() == typeof(System.Windows.Forms.Button))
                    {
                        pictureBox.Controls[i].Dispose();
                    }
            System.Drawing.Image previous = pictureBox.Image;
            // A missing path or file clears the picture and leaves SizeMode as it was, so Stretch
            // only takes effect when a file loads.
            if (System.IO.File.Exists(Image))
            {
                pictureBox.Image = System.Drawing.Image.FromFile(Image);
                if (Stretch)
                    pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
                else
                    pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            }
            else
                pictureBox.Image = null;
            // The previous bitmap is released once replaced, with the file it holds open.
            if (previous != null)
                previous.Dispose();
        }
    }
}
