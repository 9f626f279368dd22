/*
 * Maps enum values to display strings by position for property editing: getUnits() supplies the
 * strings, and the integer form of a value indexes that array. Both standard-values overrides
 * return true, so an editor offers exactly that list. Only string conversions are handled here;
 * any other type goes to TypeConverter.
 */
using System;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5102
{
	/// <summary>
	/// Converts an enum value to and from the display string at its index in getUnits().
	/// </summary>
	public abstract class EnumConverter : TypeConverter
	{
		public abstract string[] getUnits();

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override Object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string) {
				string[] units = getUnits();
				for (int i = 0; i < units.Length; i++) {
					if (units[i].Equals(value.ToString())) {
						// Returns the boxed int index rather than the enum value. The match is
						// exact and case-sensitive, and a string with no match falls through to
						// the base converter.
						return i;
					}
				}
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				string[] units = getUnits();
				// Any value at or past units.Length shows the last entry, so with units
				// {"Off","On"} the value 5 displays "On".
				int val = Convert.ToInt32(value);
				if (val < units.Length)
				{
					return units[val];
				}
				return units[units.Length - 1];
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
