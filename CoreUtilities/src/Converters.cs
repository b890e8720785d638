using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace CoreUtilities
{
	/// <summary>
	/// Shows a bool as "Yes" or "No" in a property grid and reads those words back.
	/// </summary>
	public class YesNoTypeConverter : BooleanConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(string) && value is bool)
			{
				return (bool)value ? "Yes" : "No";
			}
			return base.ConvertTo(context, culture, value, destType);
		}//end of method..

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string s = ((string)value).Trim();
				if (string.Compare(s, "Yes", true) == 0)
					return true;
				if (string.Compare(s, "No", true) == 0)
					return false;
			}
			return base.ConvertFrom(context, culture, value);
		}//end of method..
	}//end of class..

	/// <summary>
	/// Shows an enum member by its Description attribute (its name when it has none) and reads
	/// either back.
	/// </summary>
	public class EnumDescConverter : EnumConverter
	{
		public EnumDescConverter(Type type) : base(type)
		{
		}//end of constructor..

		private string GetDescription(object value)
		{
			string sName = Enum.GetName(EnumType, value);
			if (sName == null)
				return value.ToString();
			FieldInfo fi = EnumType.GetField(sName);
			DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
			return attributes.Length > 0 ? attributes[0].Description : sName;
		}//end of method..

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(string) && value != null && value.GetType() == EnumType)
			{
				return GetDescription(value);
			}
			return base.ConvertTo(context, culture, value, destType);
		}//end of method..

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				foreach (object o in Enum.GetValues(EnumType))
				{
					if (GetDescription(o) == (string)value)
						return o;
				}
			}
			return base.ConvertFrom(context, culture, value);
		}//end of method..
	}//end of class..
}//end of namespace..
