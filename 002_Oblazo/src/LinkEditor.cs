using System;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;
using CoreUtilities;
using LinkType = LinkSystem.LinkType;

namespace Oblazo
{
    #region LinkTable Class..

    [XmlRootAttribute("LinkTable", Namespace="", IsNullable=false)]
    public class LinkTable
    {
        /// <summary>
        /// A record's key is also its index, because keys are handed out as the count at the moment
        /// of adding; GetLinkTableRecord relies on this.
        /// </summary>
        private ArrayList Links;
        private string sFileName;

        #region Constructors..

        public LinkTable()
        {
            Links      = new ArrayList();
        }//end of constructor..

        /// <summary>
        /// This constructor loads the existing link file..
        /// </summary>
        /// <param name="sFile"></param>
        public LinkTable(string sFile)
        {
            sFileName = sFile;
            Links     = new ArrayList();

            // A missing file, or a file that reads back as null, leaves the table empty.
            if (System.IO.File.Exists(sFileName))
            {
                LinkTableRecord[] aRecords = (LinkTableRecord[])General.DeSerialize(sFileName, typeof(LinkTableRecord[]));

                if (aRecords != null)
                    Links.AddRange(aRecords);
            }//end if file..

        }//end of constructor..
        #endregion

        #region SetArray..
        /// <summary>
        /// This method is accessible from outside for doing a full reset of this object..
        /// </summary>
        /// <param name="newArray"></param>
        public void SetArrayList(LinkTableRecord[] newArray)
        {
            // Replaces the whole table; null gives an empty one. Records keep their own keys,
            // which need to equal their positions for GetLinkTableRecord to find them.
            Links = new ArrayList();
            if (newArray != null)
                Links.AddRange(newArray);
        }//end of method..

        /// <summary>
        /// This method is accessible from either the core or the UI
        /// </summary>
        public bool Save()
        {
            // Copied to a typed array so the file reads back as the LinkTableRecord[] the loading
            // constructor asks for. Nothing is written when sFileName is empty, yet true is still
            // returned.
            LinkTableRecord[] newArray = new LinkTableRecord[Count()];
            Links.CopyTo(newArray);
            if (sFileName != "")
            {
                General.Serialize(newArray, sFileName);
            }//end of if has header..

            return true;
        }//end of method..

        /// <summary>
        /// This method is accessible from the UI.... we're not going to save the ordering so.... tag it if
        /// you do..
        /// </summary>
        /// <returns></returns>
        public LinkTableRecord[] GetArray()
        {
            // Returns a new array, so reordering it leaves the table's own order unchanged.
            LinkTableRecord[] array = new LinkTableRecord[Count()];
            Links.CopyTo(array);
            return array;
        }//end of method..
        #endregion

        /// <summary>
        /// This adds a new record to the link table..
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        public string AddLinkTableRecord(LinkTableRecord record)
        {
            // The new key is the count before adding. Example: with records 0 to 2 held, the new
            // one gets "3". The caller's record is changed in place.
            string sKeyNeeded = Count().ToString();
            record.sKey = sKeyNeeded ;
            Links.Add(record);
            return sKeyNeeded;
        }//end of method..

        /// <summary>
        /// This method will be called whenever the text editor needs to get information about an
        /// external link... it will find the appropriate link and return it..
        /// </summary>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public LinkTableRecord GetLinkTableRecord(string sKey)
        {
            try
            {
                // A key past the end or below zero gives null; a null or non-numeric key raises an
                // exception whose text carries the original error and the key.
                int iKey = int.Parse(sKey);
                if ( (iKey >= Count()) || (iKey < 0) )
                {
                    return null;
                }//end of if invalid..

                return (LinkTableRecord)Links[iKey];
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString()+"***KEY***"+sKey);
            }//end of if parse fail..
        }//end of method..

        /// <summary>
        /// This method is used to update an existing link record..
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="record"></param>
        /// <returns></returns>
        public int SetLinkTableRecord(string sKey, LinkTableRecord record)
        {
            // The passed record takes the key even when no match is found. Only the first match is
            // replaced; the result is the key as a number, or -1 when no stored record has it.
            record.sKey = sKey;

            for (int i = 0; i < Links.Count; i++)
            {//....deal with every link...
                LinkTableRecord stored = (LinkTableRecord)Links[i];
                if (stored.sKey == sKey)
                {//....this is the record we need....
                    Links[i] = record;
                    return int.Parse(sKey);

                }//end of if key..
            }//end of for loop..

            return -1;
        }//end of method..

        public int Count()
        {
            return Links.Count;
        }//end of method..

    }//end of class..
    #endregion

    #region LinkTableRecord Class..

    [XmlRootAttribute("LinkTableRecord", Namespace="", IsNullable=false)]
    public class LinkTableRecord
    {
        public string sText;
        public string sFileName;
        public LinkType linkType;
        public int nBookmarkKey;
        public string sKey;
        public string sSource;
        private bool Status;

        /// <summary>
        /// New records start marked as still valid.
        /// </summary>
        public LinkTableRecord()
        {
            bStatus = true;
        }//end of constructor..

        [DisplayName("Link Still Valid?")]
        public bool bStatus
        {
            get { return Status; }
            set { Status = value; }
        }//end of property..

    }//end of class..
    #endregion
}//end of namespace..
