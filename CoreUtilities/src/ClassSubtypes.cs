using System;
using System.Collections.Generic;
using System.IO;

namespace CoreUtilities
{
	/// <summary>
	/// One of the user's editable lists (archetypes, status types...). Each list is a plain text
	/// file, one entry a line, named &lt;name&gt;.txt in the UserLists folder beside this assembly.
	/// </summary>
	public class ClassSubtypes
	{
		/// <summary>
		/// The entries of the list, in file order.
		/// </summary>
		public List<string> Subtypes = new List<string>();

		/// <summary>
		/// Loads the list named sName. Blank lines are skipped; a list with no file is empty.
		/// </summary>
		public static ClassSubtypes LoadUserInfo(string sName)
		{
			ClassSubtypes subtypes = new ClassSubtypes();
			string sFile = Path.Combine(Path.Combine(Path.GetDirectoryName(typeof(ClassSubtypes).Assembly.Location), "UserLists"), sName + ".txt");
			if (File.Exists(sFile))
			{
				foreach (string sLine in File.ReadAllLines(sFile))
				{
					if (sLine.Trim() != "")
						subtypes.Subtypes.Add(sLine.Trim());
				}
			}
			return subtypes;
		}//end of method..
	}//end of class..
}//end of namespace..
