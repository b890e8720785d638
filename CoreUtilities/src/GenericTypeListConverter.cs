using System.ComponentModel;
using CoreUtilities;

namespace DataControls
{
	/// <summary>
	/// A property-grid drop-down of strings whose values are the user list named by FileName
	/// (see ClassSubtypes). Not exclusive: text outside the list is kept as typed.
	/// </summary>
	public class GenericTypeListConverter : StringConverter
	{
		/// <summary>
		/// The name of the user list that fills the drop-down; each subclass gives its own.
		/// </summary>
		protected virtual string FileName
		{
			get { return ""; }
		}//end of property..

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}//end of method..

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(ClassSubtypes.LoadUserInfo(FileName).Subtypes);
		}//end of method..
	}//end of class..
}//end of namespace..
