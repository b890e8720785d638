/*
 * Defines the nation page as a culture page with its own page type, description and icon,
 * inheriting its table layout and grouping. The copying constructor follows the faith page
 * pattern: it takes the columns, title, debug flag, saved state and shared data set only from
 * another nation page, and builds a table only when none arrived.
 */
using CoreUtilities;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using DataControls;

namespace Oblazo
{
	[XmlRootAttribute("classPageNote", Namespace="", IsNullable=false)]
    public class classPageNation : classPageCulture
    {

        #region Constructors..

        public classPageNation()
        {
            BuildBaseTable();
            PageType = Header.pagetype.NATION;
        }//end of constructor..

        public classPageNation(classPageNote p) : base(p)
        {
            PageType = Header.pagetype.NATION;
            // Only an exact classPageNation match is copied, so a plain culture page as the source
            // falls through to the null check below.
            if ((p != null) && (p.GetType() == typeof(classPageNation)))
            {
                mColumns = ((classPageNation)p).mColumns;
                sTitle   = ((classPageNation)p).sTitle;
                mDebug   = ((classPageNation)p).mDebug;
                PageSaved = ((classPageNation)p).PageSaved;
                mdataSource = ((classPageNation)p).mdataSource;
            }//end of if note..

            if (mdataSource == null)
            {
                BuildBaseTable();
            }//end of if..

        }//end of constructor..

        #endregion

        public override string Description() { return Header.NationDescription; }
        public override int Icon() { return (int)Header.picIcon.NATION; }

    }//end of class..

}//end of namespace..
