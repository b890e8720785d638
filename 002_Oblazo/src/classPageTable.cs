using System.ComponentModel;
using System.Data;
using System.Xml.Serialization;

namespace Oblazo
{
	/// <summary>
	/// A page that is a table: its DataSet is saved with the page.
	/// </summary>
	[XmlRootAttribute("classPageNote", Namespace = "", IsNullable = false)]
	public class classPageTable : classPageMiddle
	{
		protected string[] mColumns;
		protected string sTitle;
		protected bool mDebug;
		protected DataSet mdataSource;
		private bool bPageSaved;

		public classPageTable()
		{
		}//end of constructor..

		public classPageTable(classPageNote p) : base(p)
		{
		}//end of constructor..

		public override bool IsTable() { return true; }

		public override bool ShowDataGrid() { return true; }

		public override bool ShowDataGridToolbar() { return true; }

		public override bool ShowRichEdit() { return false; }

		[Browsable(false)]
		public bool PageSaved
		{
			get { return bPageSaved; }
			set { bPageSaved = value; }
		}//end of property..

		[Browsable(false)]
		public DataSet dataSource
		{
			get { return mdataSource; }
			set { mdataSource = value; }
		}//end of property..

		/// <summary>
		/// Names the columns of Tables[0], creating the DataSet and the table when missing and
		/// adding columns as needed.
		/// </summary>
		[Browsable(false)]
		public string[] Columns
		{
			get { return mColumns; }
			set
			{
				mColumns = value;
				if (value == null)
					return;
				if (mdataSource == null)
					mdataSource = new DataSet(nextTableDescription);
				if (mdataSource.Tables.Count == 0)
					mdataSource.Tables.Add();
				DataTable table = mdataSource.Tables[0];
				for (int i = 0; i < value.Length; i++)
				{
					if (i < table.Columns.Count)
						table.Columns[i].ColumnName = value[i];
					else
						table.Columns.Add(value[i]);
				}
			}
		}//end of property..

		/// <summary>
		/// The name the next DataSet of this page gets: the class name of the page kind.
		/// </summary>
		protected string nextTableDescription
		{
			get { return GetType().Name; }
		}//end of property..
	}//end of class..

	/// <summary>
	/// A table page about a culture: one row for each aspect of it.
	/// </summary>
	[XmlRootAttribute("classPageNote", Namespace = "", IsNullable = false)]
	public class classPageCulture : classPageTable
	{
		public classPageCulture()
		{
		}//end of constructor..

		public classPageCulture(classPageNote p) : base(p)
		{
		}//end of constructor..

		/// <summary>
		/// Builds the dataset: an Aspect and a Details column, one blank row for each aspect.
		/// </summary>
		protected virtual void BuildBaseTable()
		{
			mdataSource = new DataSet(nextTableDescription);
			Columns = new string[] { "Aspect", "Details" };
			foreach (string sAspect in new string[] { "Government", "Language", "Customs", "Economy" })
			{
				dataSource.Tables[0].Rows.Add(new string[] { sAspect, Header.Blank });
			}
		}//end of method..
	}//end of class..
}//end of namespace..
