using System;
using System.IO;
using System.Xml.Serialization;

namespace CoreUtilities
{
	/// <summary>
	/// General helpers shared by every part of the program.
	/// </summary>
	public static class General
	{
		/// <summary>
		/// Writes o to sFile as XML (XmlSerializer over the object's own type), replacing the file.
		/// </summary>
		public static void Serialize(object o, string sFile)
		{
			XmlSerializer x = new XmlSerializer(o.GetType());
			using (TextWriter w = new StreamWriter(sFile))
			{
				x.Serialize(w, o);
			}
		}//end of method..

		/// <summary>
		/// Reads an object of type t back from the XML file sFile. A file that cannot be read or
		/// does not hold a t gives null, which callers report as a failed load.
		/// </summary>
		public static object DeSerialize(string sFile, Type t)
		{
			try
			{
				XmlSerializer x = new XmlSerializer(t);
				using (TextReader r = new StreamReader(sFile))
				{
					return x.Deserialize(r);
				}
			}
			catch (Exception)
			{
				return null;
			}
		}//end of method..
	}//end of class..
}//end of namespace..
