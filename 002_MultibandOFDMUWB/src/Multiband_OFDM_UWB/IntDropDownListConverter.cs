/*
 * Base type converter for int properties shown as drop-down lists. The int is a position in the
 * string list a subclass returns from GetStandardValues, and conversion maps between that position
 * and the list text. Both standard-value overrides return true, so the grid offers only the list
 * and accepts no free text.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace Multiband_OFDM_UWB
{	
    public class IntDropDownListConverter : TypeConverter
    {
        public override bool CanConvertFrom(
            ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(
            ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value.GetType() == typeof(string))
            {
                TypeConverter.StandardValuesCollection values = this.GetStandardValues(context);
                // Uses an exact, case-sensitive comparison, e.g. with the data rate list "110
                // Mbps" converts to 2, while a string not in the list falls through to the base
                // converter.
                for (int i = 0; i < values.Count; i++)
                {
                    if (value.Equals((string)values[i]))
                    {
                        return i;
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(
            ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value,
            Type destinationType)
        {
            if (destinationType == typeof(string) && 
                value is int)
            {
                // Reverse mapping, e.g. 2 becomes "110 Mbps"; an int outside the list throws.
                return (string)this.GetStandardValues(context)[(int)value];
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesExclusive(
            ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(
            ITypeDescriptorContext context)
        {
            return true;
        }        
    }
}
