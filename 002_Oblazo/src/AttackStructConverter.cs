using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace Oblazo
{
    /// <summary>
    /// Lets an attack be shown and edited as text in a property grid.
    /// </summary>
    internal class AttackStructConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Accepting text as a source lets the property grid offer a typed entry for this field.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }//end of method..

        /// <summary>
        /// InstanceDescriptor lets designer serialization rebuild the value from a constructor
        /// call; string is used for display in the grid.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(InstanceDescriptor) || destType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destType);
        }//end of method..

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                return default(attack);
            }
            return base.ConvertFrom(context, culture, value);
        }//end of method..

        /// <summary>
        /// Any exception while converting to a string, including a failed cast when the value is
        /// some other type, gives an empty string instead of an error in the grid; any other
        /// conversion passes its error on.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            try
            {
                if (destType == typeof(InstanceDescriptor))
                {
                    ConstructorInfo constructor = typeof(attack).GetConstructor(new Type[] { typeof(string), typeof(string) });
                    return new InstanceDescriptor(constructor, new object[] { ((attack)value).Type, ((attack)value).Weapon });
                }//end of if descriptor..

                // A null value skips this branch and goes to the base converter.
                if (destType == typeof(string) && value != null)
                {
                    return ((attack)value).Type.ToString();
                }//end of if string..

                return base.ConvertTo(context, culture, value, destType);
            }
            catch (Exception)
            {
                if (destType != typeof(string)) throw;
                return "";
            }
        }//end of method..

    }//end of class
}//end of namespace..
