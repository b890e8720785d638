namespace Oblazo
{
	/// <summary>
	/// The page kinds, their icons and the fixed texts every page type shares.
	/// </summary>
	public static class Header
	{
		public enum pagetype { NOTE, IMAGE, PEOPLE, MARKET, NATION, FAITH };

		/// <summary>
		/// DEVICENONE is the default value; classPageNote.DeviceType reads it back as DEVICEA.
		/// </summary>
		public enum devicetype { DEVICENONE, DEVICEA, DEVICEB, DEVICEC };

		/// <summary>
		/// Icon index of each page kind, in pagetype order.
		/// </summary>
		public enum picIcon { NOTE, IMAGE, PEOPLE, MARKET, NATION, FAITH };

		#region Groups..
		public static string Writing = "Writing";
		public static string Organization = "Organization";
		public static string Worldbuilding = "Worldbuilding";
		#endregion

		#region Descriptions..
		public static string NoteDescription = "A page of notes.";
		public static string ImageDescription = "A picture with clickable hotspots.";
		public static string PeopleDescription = "A person, contact or character.";
		public static string MarketDescription = "A market to send submissions to.";
		public static string NationDescription = "A nation and its culture.";
		public static string FaithDescription = "A faith and its deities.";
		#endregion

		/// <summary>
		/// The status a new page starts with; it is also an entry of the statustypes user list.
		/// </summary>
		public static string StatusWriting = "Needs Writing";
		public static string PrintTemplate = "PrintTemplate.htm";
		public static string Editor = "Unknown";
		public static string Deity = "Deity";
		public static string Blank = "";
	}//end of class..
}//end of namespace..
