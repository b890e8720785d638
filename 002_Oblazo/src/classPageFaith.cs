/*
 * Defines the faith page, a table page whose grid starts with a deity column, two placeholder
 * columns and one blank row. Both constructors set the page type to FAITH. The copying one takes
 * the columns, title, debug flag, saved state and data set from another faith page, and builds a
 * fresh table only when no data set came across.
 */
using CoreUtilities;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Text.RegularExpressions;
using DataControls;

namespace Oblazo
{
	[XmlRootAttribute("classPageNote", Namespace="", IsNullable=false)]
    public class classPageFaith : classPageTable

    {
        #region Constructors..

        public classPageFaith()
        {
            BuildBaseTable();
            PageType = Header.pagetype.FAITH;
        }//end of constructor..

        public classPageFaith(classPageNote p) : base(p)
        {
            PageType = Header.pagetype.FAITH;
            // Only an exact classPageFaith is copied. The DataSet reference is shared rather than
            // cloned, so both pages then work on the same tables.
            if ((p != null) && (p.GetType() == typeof(classPageFaith)))
            {
                mColumns = ((classPageFaith)p).mColumns;
                sTitle   = ((classPageFaith)p).sTitle;
                mDebug   = ((classPageFaith)p).mDebug;
                PageSaved = ((classPageFaith)p).PageSaved;
                mdataSource = ((classPageFaith)p).mdataSource;
            }//end of if note..

            // This is reached with a null mdataSource for a null source or a non-faith source,
            // unless base(p) already supplied one.
            if (mdataSource == null)
            {
                BuildBaseTable();
            }//end of if..

        }//end of constructor..

        #endregion

        /// <summary>
        /// Builds the dataset..
        /// </summary>
        protected virtual void BuildBaseTable()
        {
            mdataSource = new DataSet( nextTableDescription );
            // The columns are set before the row is added, and the row holds one Header.Blank for
            // each of the three column names.
            Columns = new string[] { Header.Deity, "_", "__" };
            dataSource.Tables[0].Rows.Add(new string[] { Header.Blank, Header.Blank, Header.Blank });
        }//end of method..

        public override bool IsQuestionAnswer() { return false; }
        public override string Group() { return Header.Worldbuilding; }
        public override string Description() { return Header.FaithDescription; }
        public override int Icon() { return (int)Header.picIcon.FAITH;}


    }//end of class..
}//end of namespace..
