/*
 * Converters for N5102 property values. Each EnumConverter subclass pairs the display strings from
 * getUnits with the enum values listed by GetStandardValues, in the same order. N5102na maps any
 * string to "NA". N5102InputParallelSignalMappingConverter derives from TypeConverter and does its
 * own string conversion. It offers only four parallel mappings, leaving out Complex IF.
 */
using System;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5102
{
	/// <summary>
	/// Display strings and standard values are listed in matching order: Two's Complement first,
	/// then Offset Binary.
	/// </summary>
	public class N5102NumericFormatConverter : EnumConverter
	{
		public override string[] getUnits()
		{
			string[] units;
			units = new string[] {"Two's Complement", "Offset Binary"};
			return units;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// The unboxing cast throws InvalidCastException if the base returns anything other
			// than an N5102NumericFormat.
			return (N5102NumericFormat)base.ConvertFrom(context, culture, value);
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			N5102NumericFormat[] vals = new N5102NumericFormat[]
				{
					N5102NumericFormat.Twos_Complement,
					N5102NumericFormat.Offset_binary
				};
			StandardValuesCollection svc = new StandardValuesCollection(vals);
			return svc;
		}
	}

	/// <summary>
	/// The six logic types appear in the same order in getUnits and GetStandardValues, so each
	/// index names one type in both.
	/// </summary>
	public class N5102LogicTypeConverter : EnumConverter
	{
		public override string[] getUnits()
		{
			string[] units;
			units = new string[] {"LVDS", "LVTTL", "CMOS 3.3V", "CMOS 2.5V", 
				"CMOS 1.8V", "CMOS 1.5V"};
			return units;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Like the other ConvertFrom overrides here, this casts the base result to the
			// converter's own enum.
			return (N5102LogicType)base.ConvertFrom(context, culture, value);
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			N5102LogicType[] vals = new N5102LogicType[]
				{
					N5102LogicType.LVDS,
					N5102LogicType.LVTTL,
					N5102LogicType.CMOS33,
					N5102LogicType.CMOS25,
					N5102LogicType.CMOS18,
					N5102LogicType.CMOS15
				};
			StandardValuesCollection svc = new StandardValuesCollection(vals);
			return svc;
		}
	}

	/// <summary>
	/// Lists all five parallel mappings for output, Complex IF included.
	/// </summary>
	public class N5102ParallelSignalMappingConverter : EnumConverter
	{
		public override string[] getUnits()
		{
			string[] units;
			units = new string[] {"IQ to IQ", "IQ to Interleaved IQ", "IQ to Interleaved QI",
				"IQ to Complex IF", "Real IF to Real IF"};
			return units;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			return (N5102ParallelSignalMapping)base.ConvertFrom(context, culture, value);
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The order must match getUnits so that the display text and the value at the same
			// index agree.
			N5102ParallelSignalMapping[] vals = new N5102ParallelSignalMapping[]
				{
					N5102ParallelSignalMapping.IQ_to_IQ,
					N5102ParallelSignalMapping.IQ_to_Interleaved_IQ,
					N5102ParallelSignalMapping.IQ_to_Interleaved_QI,
					N5102ParallelSignalMapping.IQ_to_Complex_IF,
					N5102ParallelSignalMapping.Real_IF_to_Real_IF
				};
			StandardValuesCollection svc = new StandardValuesCollection(vals);
			return svc;
		}
	}

	/// <summary>
	/// Serial ports offer three mappings, which IoBufferBitMapper tells apart as 0, 1 and 2 on
	/// output.
	/// </summary>
	public class N5102SerialSignalMappingConverter : EnumConverter
	{
		public override string[] getUnits()
		{
			string[] units;
			units = new string[] {"IQ to IQ", "IQ to Sample Interleaved IQ", 
				"IQ to Bit Interleaved IQ"};
			return units;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			return (N5102SerialSignalMapping)base.ConvertFrom(context, culture, value);
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			N5102SerialSignalMapping[] vals = new N5102SerialSignalMapping[]
				{
					N5102SerialSignalMapping.IQ_to_IQ,
					N5102SerialSignalMapping.IQ_to_Sample_Interleaved_IQ,
					N5102SerialSignalMapping.IQ_to_Bit_Interleaved_IQ
				};
			StandardValuesCollection svc = new StandardValuesCollection(vals);
			return svc;
		}
	}

	/// <summary>
	/// Used where a property has no meaningful value: any string input becomes "NA".
	/// </summary>
	public class N5102na : EnumConverter
	{
		public override string[] getUnits()
		{
			string[] units= new string[] {"NA"};
			return units;
		}

		public override Object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string) {
				return "NA";
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// Derives from TypeConverter, not EnumConverter, so it supplies its own standard-value flags
	/// and string conversions.
	/// </summary>
	public class N5102InputParallelSignalMappingConverter : TypeConverter
	{
		/// <summary>
		/// This is not an override; ConvertFrom and ConvertTo call it directly.
		/// </summary>
		public string[] getUnits()
		{
			string[] units;
			units = new string[] {"IQ to IQ", "IQ to Interleaved IQ", 
				"IQ to Interleaved QI",
				"Real IF to Real IF"};
			return units;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Holds four values, with Complex IF left out, so the positions here differ from the
			// full parallel list.
			N5102ParallelSignalMapping[] vals = new N5102ParallelSignalMapping[]
				{
					N5102ParallelSignalMapping.IQ_to_IQ,
					N5102ParallelSignalMapping.IQ_to_Interleaved_IQ,
					N5102ParallelSignalMapping.IQ_to_Interleaved_QI,
					N5102ParallelSignalMapping.Real_IF_to_Real_IF
				};
			StandardValuesCollection svc = new StandardValuesCollection(vals);
			return svc;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Returning true restricts the property to the values listed above.
		/// </summary>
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
			// Returns an int, not the enum: for example, "IQ to Interleaved QI" gives 2, while
			// "Real IF to Real IF" gives the enum's own value rather than its index 3 here. A
			// string that matches nothing falls through to the base.
			if (value is string) {
				string[] units = getUnits();               
				for (int i = 0; i < units.Length; i++) {

					if (value.ToString().Equals("Real IF to Real IF")) {
						return ((int)N5102ParallelSignalMapping.Real_IF_to_Real_IF);
					}
					 
					if (units[i].Equals(value.ToString())) {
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
				// Values at or beyond the list length map to the last entry; for example, 1 gives
				// "IQ to Interleaved IQ", and a Real_IF_to_Real_IF value of 4 or more gives "Real
				// IF to Real IF".
				Int16 val = Convert.ToInt16(value);if (val < units.Length)
				{ 
					return units[val];
				}

				return units[units.Length -1]; 
			}
			return base.ConvertTo(context, culture, value, destinationType); 
		}
	}
}
