/*
 * Holds one link entry, which LinkTable keeps in a list and saves as XML.
 */
using System.Xml.Serialization;

namespace LinkSystem
{
	[XmlRootAttribute("LinkTableRecord", Namespace="", IsNullable=false)]
	public class LinkTableRecord
	{
		public string sText;
		public string sFileName;
		public LinkType linkType;
		/// <summary>
		/// Set by LinkTable to an integer string, which NewIndex parses to find the next key.
		/// </summary>
		public string sKey;
	}
	public enum LinkType { PAGE, FILE, WEB, POPUP, executeable };
}
