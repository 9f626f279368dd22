/*
 * Presents the signal-generator settings of the current project in a property grid and writes them
 * to a text report. Each property reads and writes a field of the shared UwbProject.Psg object on
 * every access. Replacing that object, as UwbProjectVersioned.ToUwbProject does on load, therefore
 * shows the new values without rebuilding this object. Setters compare before assigning and pass
 * the result to SetChanged, which only ever raises the modified flag. ToReport walks the same six
 * groups in the order the PropertyOrder numbers give them.
 */
using System.IO;
using System.ComponentModel;

namespace Multiband_OFDM_UWB
{
	/// <summary>
	/// DefaultProperty makes CarrierFrequency the row selected when this object is first shown in
	/// the grid.
	/// </summary>
	[DefaultProperty("CarrierFrequency"),
	TypeConverter(typeof(OrderedPropertyGrid.PropertySorter))]
	public class CustPropPsg : CustomPropertyGrid.CustomObject
	{
		/// <summary>
		/// Group headings for ToReport; they repeat the Category texts on the properties, so
		/// renaming a group means changing both.
		/// </summary>
		private const string PsgDescription1 = "1. PSG Frequency";
		private const string PsgDescription2 = "2. PSG Amplitude";
		private const string PsgDescription3 = "3. PSG Power Search";
		private const string PsgDescription4 = "4. PSG Pulse Modulation";
		private const string PsgDescription5 = "5. PSG Output";
		private const string PsgDescription6 = "6. PSG IQ";

		/// <summary>
		/// PropertyOrder numbers run from 1 to 22 across the six categories, in the order ToReport
		/// writes the values.
		/// </summary>
		[
		OrderedPropertyGrid.PropertyOrder(1),
		TypeConverter(typeof(MHzUnitsConverter)),
		Category("1. PSG Frequency")
		]
		public double CarrierFrequency
		{
			get
			{
				// Read from UwbProject.Psg on each call and never cached, so a newly loaded
				// project shows its own carrier frequency at once.
				return UwbProject.Psg.carrierFrequency;
			}
			set
			{
				// The comparison must run before the assignment, because afterwards the field
				// already equals value and SetChanged would always get false. Setting 2.4e9 over
				// 2.4e9 passes false and leaves the flag as it was, since SetChanged(false) does
				// nothing rather than clearing it.
				UwbProject.Psg.SetChanged(UwbProject.Psg.carrierFrequency != value);
				UwbProject.Psg.carrierFrequency = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(2),
		TypeConverter(typeof(HzUnitsConverter)),
		Category("1. PSG Frequency")
		]
		public double CarrierFrequencyOffset
		{
			get
			{
				return UwbProject.Psg.carrierFrequencyOffset;
			}
			set
			{
				// Doubles compare exactly, so moving the offset from 0 to 0.001 Hz already counts
				// as a change.
				UwbProject.Psg.SetChanged(UwbProject.Psg.carrierFrequencyOffset != value);
				UwbProject.Psg.carrierFrequencyOffset = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(3),
		TypeConverter(typeof(dBmUnitsConverter)),
		Category("2. PSG Amplitude")
		]
		public float PowerLevel
		{
			get
			{
				return UwbProject.Psg.powerLevel;
			}
			set
			{
				// A NaN entry always counts as a change, because NaN != NaN is true even when the
				// field already holds NaN.
				UwbProject.Psg.SetChanged(UwbProject.Psg.powerLevel != value);
				UwbProject.Psg.powerLevel = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(4),
		TypeConverter(typeof(dBUnitsConverter)),
		Category("2. PSG Amplitude")
		]
		public float PowerLevelOffset
		{
			get
			{
				return UwbProject.Psg.powerLevelOffset;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.powerLevelOffset != value);
				UwbProject.Psg.powerLevelOffset = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(5),
		Category("2. PSG Amplitude")
		]
		public bool AlcOn
		{
			get
			{
				return UwbProject.Psg.alcOn;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.alcOn != value);
				UwbProject.Psg.alcOn = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(6),
		Category("2. PSG Amplitude")
		]
		public UwbProjectPsg.AlcBandwidthType AlcBandwidth
		{
			get
			{
				// The enum member is stored as it is; UwbProjectPsg.ConvertToAlcLoopBandwidth maps
				// it later and falls back to Auto for any value without a case.
				return UwbProject.Psg.alcBandwidth;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.alcBandwidth != value);
				UwbProject.Psg.alcBandwidth = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(7),
		TypeConverter(typeof(dBUnitsConverter)),
		Category("2. PSG Amplitude")
		]
		public float AlcLevel
		{
			get
			{
				return UwbProject.Psg.alcLevel;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.alcLevel != value);
				UwbProject.Psg.alcLevel = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(8),
		Category("2. PSG Amplitude")
		]
		public bool AttenuationHold
		{
			get
			{
				return UwbProject.Psg.attenuationHold;
			}
			set
			{
				// Unchecking a box that is already unchecked passes false and leaves the modified
				// flag unchanged.
				UwbProject.Psg.SetChanged(UwbProject.Psg.attenuationHold != value);
				UwbProject.Psg.attenuationHold = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(9),
		TypeConverter(typeof(dBUnitsConverter)),
		Category("2. PSG Amplitude")
		]
		public float Attenuation
		{
			get
			{
				return UwbProject.Psg.attenuation;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.attenuation != value);
				UwbProject.Psg.attenuation = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(10),
		Category("3. PSG Power Search")
		]
		public UwbProjectPsg.PowerSearchModeType PowerSearchMode
		{
			get
			{
				return UwbProject.Psg.powerSearchMode;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.powerSearchMode != value);
				UwbProject.Psg.powerSearchMode = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(11),
		Category("3. PSG Power Search")
		]
		public UwbProjectPsg.PowerSearchReferenceType PowerSearchReference
		{
			get
			{
				return UwbProject.Psg.powerSearchReference;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.powerSearchReference != value);
				UwbProject.Psg.powerSearchReference = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(12),
		Category("3. PSG Power Search")
		]
		public UwbProjectPsg.PowerSearchRfDuringType PowerSearchRfDuring
		{
			get
			{
				return UwbProject.Psg.powerSearchRfDuring;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.powerSearchRfDuring != value);
				UwbProject.Psg.powerSearchRfDuring = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(13),
		Category("4. PSG Pulse Modulation")
		]
		public bool PulseModulation
		{
			get
			{
				// UwbProjectVersioned.ToUwbProject sets pulseModeOn to false on the loaded
				// settings object it installs, so after a load this row starts unchecked whatever
				// the file held.
				return UwbProject.Psg.pulseModeOn;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.pulseModeOn != value);
				UwbProject.Psg.pulseModeOn = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(14),
		Category("4. PSG Pulse Modulation")
		]
		public bool AutoDutyCycle
		{
			get
			{
				return UwbProject.Psg.autoDutyCycle;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.autoDutyCycle != value);
				UwbProject.Psg.autoDutyCycle = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(15),
		TypeConverter(typeof(dBUnitsConverter)),
		Category("4. PSG Pulse Modulation")
		]
		public float PacketDutyCycle
		{
			get
			{
				// Getter only, so the grid shows the value read-only; nothing in this class writes
				// packetDutyCycle.
				return UwbProject.Psg.packetDutyCycle;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(16),
		Category("5. PSG Output")
		]
		public bool OutputRfOn
		{
			get
			{
				return UwbProject.Psg.outputRfOn;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.outputRfOn != value);
				UwbProject.Psg.outputRfOn = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(17),
		Category("5. PSG Output")
		]
		public bool OutputModOn
		{
			get
			{
				return UwbProject.Psg.outputModOn;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.outputModOn != value);
				UwbProject.Psg.outputModOn = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(18),
		Category("6. PSG IQ")
		]
		public bool IqEnable
		{
			get
			{
				return UwbProject.Psg.iqEnable;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.iqEnable != value);
				UwbProject.Psg.iqEnable = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(19),
		Category("6. PSG IQ")
		]
		public bool IqAdjustmentEnable
		{
			get
			{
				return UwbProject.Psg.iqAdjustmentEnable;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.iqAdjustmentEnable != value);
				UwbProject.Psg.iqAdjustmentEnable = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(20),
		TypeConverter(typeof(percentUnitsConverter)),
		Category("6. PSG IQ")
		]
		public float IOffset
		{
			get
			{
				return UwbProject.Psg.iOffset;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.iOffset != value);
				UwbProject.Psg.iOffset = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(21),
		TypeConverter(typeof(percentUnitsConverter)),
		Category("6. PSG IQ")
		]
		public float QOffset
		{
			get
			{
				return UwbProject.Psg.qOffset;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.qOffset != value);
				UwbProject.Psg.qOffset = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(22),
		Category("6. PSG IQ")
		]
		public int IqSkew
		{
			get
			{
				// IqSkew is a plain int with no unit converter, and ToReport prints it without a
				// unit.
				return UwbProject.Psg.iqSkew;
			}
			set
			{
				UwbProject.Psg.SetChanged(UwbProject.Psg.iqSkew != value);
				UwbProject.Psg.iqSkew = value;
			}
		}

		#region "Report"
		/// <summary>
		/// Writes the six groups as heading lines followed by name, colon and value, with a unit
		/// appended where the property has one. Any exception, including an I/O failure or a null
		/// sr, is caught and reported as false. Lines already written stay in the stream.
		/// </summary>
		public bool ToReport(StreamWriter sr)
		{
			try
			{
				sr.WriteLine(PsgDescription1);
				// Values use ToString with the current culture, so 2.4e9 prints as 2400000000, and
				// a fraction such as 0.5 prints as 0,5 under a comma-decimal culture.
				sr.WriteLine(GetDisplayName("CarrierFrequency")+": "+CarrierFrequency.ToString()+" MHz");
				sr.WriteLine(GetDisplayName("CarrierFrequencyOffset")+": "+CarrierFrequencyOffset.ToString()+" Hz");
				sr.WriteLine();

				sr.WriteLine(PsgDescription2);
				sr.WriteLine(GetDisplayName("PowerLevel")+": "+PowerLevel.ToString()+" dBm");
				sr.WriteLine(GetDisplayName("PowerLevelOffset")+": "+PowerLevelOffset.ToString()+" dB");
				sr.WriteLine(GetDisplayName("AlcOn")+": "+AlcOn.ToString());
				// Enums print their member name, for example BW_1_kHz or Auto.
				sr.WriteLine(GetDisplayName("AlcBandwidth")+": "+AlcBandwidth.ToString());
				sr.WriteLine(GetDisplayName("AlcLevel")+": "+AlcLevel.ToString()+" dB");
				sr.WriteLine(GetDisplayName("AttenuationHold")+": "+AttenuationHold.ToString());
				sr.WriteLine(GetDisplayName("Attenuation")+": "+Attenuation.ToString()+" dB");
				sr.WriteLine();

				sr.WriteLine(PsgDescription3);
				sr.WriteLine(GetDisplayName("PowerSearchMode")+": "+PowerSearchMode.ToString());
				sr.WriteLine(GetDisplayName("PowerSearchReference")+": "+PowerSearchReference.ToString());
				sr.WriteLine(GetDisplayName("PowerSearchRfDuring")+": "+PowerSearchRfDuring.ToString());
				sr.WriteLine();

				sr.WriteLine(PsgDescription4);
				sr.WriteLine(GetDisplayName("PulseModulation")+": "+PulseModulation.ToString());
				sr.WriteLine(GetDisplayName("AutoDutyCycle")+": "+AutoDutyCycle.ToString());
				// PacketDutyCycle is reported even though the grid does not let it be edited.
				sr.WriteLine(GetDisplayName("PacketDutyCycle")+": "+PacketDutyCycle.ToString()+" dB");
				sr.WriteLine();

				sr.WriteLine(PsgDescription5);
				sr.WriteLine(GetDisplayName("OutputRfOn")+": "+OutputRfOn.ToString());
				sr.WriteLine(GetDisplayName("OutputModOn")+": "+OutputModOn.ToString());
				sr.WriteLine();

				sr.WriteLine(PsgDescription6);
				sr.WriteLine(GetDisplayName("IqEnable")+": "+IqEnable.ToString());
				sr.WriteLine(GetDisplayName("IqAdjustmentEnable")+": "+IqAdjustmentEnable.ToString());
				sr.WriteLine(GetDisplayName("IOffset")+": "+IOffset.ToString()+" %");
				sr.WriteLine(GetDisplayName("QOffset")+": "+QOffset.ToString()+" %");
				sr.WriteLine(GetDisplayName("IqSkew")+": "+IqSkew.ToString());
				// A blank line closes every group, the last one included.
				sr.WriteLine();
			}
			catch
			{
				return false;
			}
			return true;
		}
		#endregion
	}
}
