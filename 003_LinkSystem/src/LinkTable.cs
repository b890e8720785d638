using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections;
using System.Windows.Forms;

namespace LinkSystem
{
	[XmlRootAttribute("LinkTable", Namespace="", IsNullable=false)]
	public class LinkTable
	{
		private ArrayList Links;
		private string sFileName;

		//*******************************************************
		//*******************************************************
		//****************** CONSTRUCTORS ***********************
		//*******************************************************
		//*******************************************************

		public LinkTable() {}

		/// <summary>
		/// The parameterless constructor leaves the list null, so calls on such an instance throw.
		/// </summary>
		public LinkTable(string sFile)
		{
			sFileName = sFile;
			Links = new ArrayList();

			// With no file the table starts empty; Save creates the file later.
			if (File.Exists(sFileName))
			{
				// Create an XmlSerializer for the LinkTableRecords.
				XmlSerializer x = new XmlSerializer(typeof(LinkTableRecord[]));

				TextReader r = new StreamReader(sFileName);

				// Deserialize the LinkTableRecords array; a file that does not parse is still closed.
				LinkTableRecord[] myLinks;
				try
				{
					myLinks = (LinkTableRecord[]) x.Deserialize(r);
				}
				finally
				{
					r.Close();
				}
				
				if (myLinks != null)
				{
					Links.AddRange(myLinks);
				}
			}
		}
		//*******************************************************
		//*******************************************************
		//****************** PUBLIC METHODS *********************
		//*******************************************************
		//*
		//* These methods are accessible outside this class, and are 
		//* usually called by clients that want to access the data.
		//*
		//*******************************************************
		//*******************************************************

		//Save all the changes to the file - this will create the file if it doesn't exist
		public bool Save()
		{
			// The array is sized from the current count so CopyTo fills it exactly.
			LinkTableRecord[] myLinks = new LinkTableRecord[Count()];
			Links.CopyTo(myLinks);

			// Create an XmlSerializer for the LinkTableRecords.
			XmlSerializer x = new XmlSerializer(myLinks.GetType());
			TextWriter w = new StreamWriter(sFileName);

			// Serialize the LinkTableRecords to the file.
			x.Serialize(w, myLinks);
			w.Close();

			return true;
		}

		//add link, return new key
		public string AddLinkTableRecord(LinkTableRecord record)
		{
			int iKey = NewIndex();

			// Overwrites any key the caller set, so keys stay unique within this table.
			record.sKey = iKey.ToString();
			Links.Add(record);
	
			//return the key
			return iKey.ToString();
		}
	
		//Get link
		public LinkTableRecord GetLinkTableRecord(string sKey)
		{
			foreach (LinkTableRecord record in Links)
			{
				// Returns the first match only, even if the file held duplicate keys.
				if (record.sKey == sKey)
				{
					return record;
				}
			}

			//didn't find record, return null
			return null;
		}

		//Delete link
		public void DeleteLinkTableRecord(string sKey)
		{
			ArrayList tempList = new ArrayList();

			foreach (LinkTableRecord record in Links)
			{
				if (record.sKey != sKey)
				{
					tempList.Add(record);
				}
			}

			// Replaces the list with a copy holding every record whose key differs, so all
			// duplicates of the key go, and an unknown key changes nothing.
			Links = tempList;
			tempList = null;
		}

		//Count links
		public int Count()
		{
			return Links.Count;
		}

		//return a unique index
		public int NewIndex()
		{
			int id = -1;
			int i;

			foreach (LinkTableRecord linkItem in Links)
			{
				// Every key must parse as an integer or this throws; a key loaded from the file in
				// another form breaks adding.
				i = int.Parse(linkItem.sKey);
				if (i > id)
				{
					id = i;
				}
			}

			// One more than the highest key in the list, so an empty list gives 0 and keys 0, 3, 7
			// give 8; gaps left by deletes are never refilled.
			return id+1;
		}
	}
}
