/*
 * Presents one waveform sequence's specification-compliant packet settings in a property grid by
 * reading and writing the fields of the Sequence chosen at construction. Drop-down properties
 * store an int index whose text comes from the static lists through IntDropDownListConverter
 * subclasses, and ToReport indexes the same lists. Most setters pass whether the value differs to
 * seq.SetChanged. Several setters also enforce cross-field rules tied to packet mode and data
 * source. ToReport writes one text section per category.
 */
using System;
using System.IO;
using System.Drawing.Design;
using System.ComponentModel;

namespace Multiband_OFDM_UWB
{
	[DefaultProperty("ChannelNumber"),
	TypeConverter(typeof(OrderedPropertyGrid.PropertySorter))]
	public class CustPropCompliantSegment : CustomPropertyGrid.CustomObject
	{
		private const string CompliantSegmentDescription1 = "1. Specification Compliant Packet Definition Parameters";
		private const string CompliantSegmentDescription2 = "2. Specification Compliant Payload Data Source Parameters";
		private const string CompliantSegmentDescription3 = "3. Specification Compliant Packet Timing Parameters";
		
		private static string[] ChannelNumberList = {"Channel 9","Channel 10","Channel 11","Channel 12"};
		private static string[] PacketModeList = {"Standard","Streaming"};
		private static string[] DataRateList = {"53.3 Mbps","80 Mbps","110 Mbps","160 Mbps","200 Mbps","320 Mbps","400 Mbps","480 Mbps"};
		
		/// <summary>
		/// Position of seq in UwbProject.WfCore.sequences; only the index constructor sets it, so
		/// it stays 0 when the object is built from a Sequence.
		/// </summary>
		public int currentSeqIndex = 0;
		private Sequence seq;

        private class ChannelNumberConverter : IntDropDownListConverter
        {
            public override TypeConverter.StandardValuesCollection GetStandardValues(
                ITypeDescriptorContext context)
            {                
				return new TypeConverter.StandardValuesCollection(ChannelNumberList);
            }
        }

		private class PacketModeConverter : IntDropDownListConverter
		{
			public override TypeConverter.StandardValuesCollection GetStandardValues(
				ITypeDescriptorContext context)
			{                
				return new TypeConverter.StandardValuesCollection(PacketModeList);
			}
		}
		
		private class DataRateConverter : IntDropDownListConverter
		{
			public override TypeConverter.StandardValuesCollection GetStandardValues(
				ITypeDescriptorContext context)
			{                
				return new TypeConverter.StandardValuesCollection(DataRateList);
			}
		}

        #region "Constructor"		
		public CustPropCompliantSegment(int index)
		{
			seq = (Sequence)UwbProject.WfCore.sequences[index];
			currentSeqIndex = index;
		}

		public CustPropCompliantSegment(Sequence s)
		{
			seq = s;
		}
		#endregion

        #region "Packet Definition Parameters"

        /// <summary>
        /// Stored as an index into ChannelNumberList, e.g. 2 shows as "Channel 11".
        /// </summary>
        [
		OrderedPropertyGrid.PropertyOrder(1),
        Category("1. Specification Compliant Packet Definition Parameters"),
		TypeConverter(typeof(ChannelNumberConverter))
        ]
		public int ChannelNumber
		{
			get
			{
				return seq.channelNumber;
			}
			set
			{
				seq.SetChanged(seq.channelNumber != value);
				seq.channelNumber = value;
			}
		}
		
        /// <summary>
        /// The setter discards assignments, so MacHeader changes last only when they are made on
        /// the object the getter returns.
        /// </summary>
        [
        OrderedPropertyGrid.PropertyOrder(2),
        Category("1. Specification Compliant Packet Definition Parameters"),
        Editor(typeof(MacEditor), typeof(UITypeEditor))
        ]
		public Sequence.MacHeader MacHeader
		{
			get
			{
				return seq.macHeader;
			}
			set
			{
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(3),
        Category("1. Specification Compliant Packet Definition Parameters"),
        RefreshProperties(RefreshProperties.All),
		TypeConverter(typeof(PacketModeConverter))
        ]
		public int PacketMode
		{
			get
			{
				return seq.packetMode;
			}
			set
			{
				// The change flag is set before the streaming adjustments, so it reflects only the
				// mode itself.
				seq.SetChanged(seq.packetMode != value);

				if(seq.packetMode != value)
				{
					// Switching to streaming forces a payload length of at least 1 and the fixed
					// streaming separation; switching back to standard leaves both as they are.
					// RefreshProperties.All makes the grid redisplay those fields.
					if( value == Sequence.PACKETMODE_STREAMING ) // Streaming Packet Mode
					{
						if(seq.payloadDataLength == 0)
							seq.payloadDataLength = 1;
						seq.packetSeparation = Sequence.PACKETSEPARATION_STREAMINGVALUE;
					}
					seq.packetMode = value;
				}
			}
		}

		/// <summary>
		/// Stored as an index into DataRateList, e.g. 5 shows as "320 Mbps".
		/// </summary>
		[
		TypeConverter(typeof(DataRateConverter)),
        OrderedPropertyGrid.PropertyOrder(4),
        Category("1. Specification Compliant Packet Definition Parameters")
        ]
		public int PayloadDataRate
		{
			get
			{
				return seq.payloadDataRate;
			}
			set
			{
				seq.SetChanged(seq.payloadDataRate != value);
				seq.payloadDataRate = value;
				
			}
		}
		
		[
        OrderedPropertyGrid.PropertyOrder(5),
        Category("1. Specification Compliant Packet Definition Parameters")
        ]
		public uint PayloadDataLength
		{
			get
			{				
				return seq.payloadDataLength;
			}
			set
			{
				// The old length is kept so the change flag compares final values after clamping,
				// e.g. entering 5000 stores 4095 and flags no change if 4095 was already set.
				uint length = seq.payloadDataLength;
				// New payload data length
				seq.payloadDataLength = (value>4095)?4095:value;
				
				// This tests the entered value, not the clamped one; a 0 in streaming mode is
				// stored as 1, matching the rule PacketMode applies when switching to streaming.
				if( value == 0 && seq.packetMode == Sequence.PACKETMODE_STREAMING) // Streaming mode and value equal 0
				{
					seq.payloadDataLength = 1;
				}
				seq.SetChanged(seq.payloadDataLength	!= length);
			}
		}
		
        /// <summary>
        /// As with MacHeader, the setter discards assignments, so edits must change the returned
        /// object.
        /// </summary>
        [
        OrderedPropertyGrid.PropertyOrder(6),
        Category("1. Specification Compliant Packet Definition Parameters"),
        Editor(typeof(SubCarrierAmplitudeEditor), typeof(UITypeEditor))
        ]
		public Sequence.SubCarrierAmplitude SubCarrierAmplitude
		{
			get
			{
				return seq.subCarrierAmplitude;
			}
			set
			{
			}
		}
		#endregion

        #region "Payload Data Source Parameters"
        /// <summary>
        /// RefreshProperties.All makes the grid re-read SequenceTotalDataLength, whose text depends
        /// on the source type.
        /// </summary>
        [
		OrderedPropertyGrid.PropertyOrder(7),
        Category("2. Specification Compliant Payload Data Source Parameters"),
        RefreshProperties(RefreshProperties.All),
		Editor(typeof(SegmentDataSourceEditor), typeof(UITypeEditor))
        ]
		public Sequence.SegmentDataSource SegmentDataSource
		{
			get
			{
				return seq.segmentDataSource;
			}
			set
			{
			}
		}
		
		[
        OrderedPropertyGrid.PropertyOrder(8),
        Category("2. Specification Compliant Payload Data Source Parameters")
        ]
		public string SequenceTotalDataLength
		{
			get
			{
				// A negative length shows as "File" when the data source type is 0. For any other
				// source, the getter resets it to 1 without flagging a change.
				if(seq.sequenceTotalDataLength < 0)
				{
					if( seq.segmentDataSource.type == 0)
						return "File";
					seq.sequenceTotalDataLength = 1;
					return (seq.sequenceTotalDataLength.ToString());
				}
				else
					return (seq.sequenceTotalDataLength.ToString());
			}
			set
			{
				// Input is matched case-insensitively, e.g. "file" stores -1 only when the source
				// type is 0. Any other text must parse as an int. Unparsable text, such as "abc"
				// or "file" with a non-file source, keeps the previous value.
				string vstr = value.ToUpper();
				int prev = seq.sequenceTotalDataLength;
				if(vstr.Equals("FILE") && seq.segmentDataSource.type == 0) // File
				{
					seq.sequenceTotalDataLength = -1;
				}
				else
				{
					try
					{
						seq.sequenceTotalDataLength = Convert.ToInt32(vstr);
					}
					catch
					{
						seq.sequenceTotalDataLength = prev;
					}
				}
				// Passes false when the input was rejected or matched the old value.
				seq.SetChanged(seq.sequenceTotalDataLength	!= prev);
			}
		}
		#endregion

		#region "Packet Timing Parameters"
		
		[
        OrderedPropertyGrid.PropertyOrder(10),
        Category("3. Specification Compliant Packet Timing Parameters")
        ]
		public ushort PacketSeparation
		{
			get
			{
				return seq.packetSeparation;
			}
			set
			{
				// Separation is editable only in standard mode; in streaming mode assignments are
				// ignored and the streaming value set by PacketMode stays.
				if(seq.packetMode == Sequence.PACKETMODE_STANDARD) // Only Standard Packet Mode
				{
					seq.SetChanged( seq.packetSeparation != value);
					seq.packetSeparation = value;
				}
			}
		}
		
		#region SeriaizeProperty

		/// <summary>
		/// Outside standard mode, the grid shows the separation as a default, non-bold value.
		/// </summary>
		public bool ShouldSerializePacketSeparation()
		{
			return seq.packetMode == Sequence.PACKETMODE_STANDARD;
		}
		
		#endregion
		
		[
        OrderedPropertyGrid.PropertyOrder(11),
        Category("3. Specification Compliant Packet Timing Parameters")
        ]
		public uint SequenceStartTimeToFirstSymbol
		{
			get
			{
				return seq.sequenceStartTimeToFirstSymbol;
			}
			set
			{
				seq.SetChanged(seq.sequenceStartTimeToFirstSymbol != value);
				seq.sequenceStartTimeToFirstSymbol = value;
			}
		}
		
		[
        OrderedPropertyGrid.PropertyOrder(12),
        Category("3. Specification Compliant Packet Timing Parameters")
        ]
		public uint SequenceEndTimeAfterLastSymbol
		{
			get
			{
				return seq.sequenceEndTimeAfterLastSymbol;
			}
			set
			{
				seq.SetChanged(seq.sequenceEndTimeAfterLastSymbol != value);
				seq.sequenceEndTimeAfterLastSymbol = value;
			}
		}
		#endregion

		#region "Report"
		/// <summary>
		/// Drop-down values are written as their list text. An index outside a list throws, which
		/// is caught and returns false after any lines already written. For a type 0 data source,
		/// the file name follows on its own line.
		/// </summary>
		public bool ToReport(StreamWriter sr)
		{
			try
			{
				sr.WriteLine(CompliantSegmentDescription1);
				sr.WriteLine(GetDisplayName("ChannelNumber")+": "+ChannelNumberList[ChannelNumber]);
				sr.WriteLine(GetDisplayName("MacHeader")+": "+MacHeader.ToString());
				sr.WriteLine(MacHeader.DataToString());
				sr.WriteLine(GetDisplayName("PacketMode")+": "+PacketModeList[PacketMode]);
				sr.WriteLine(GetDisplayName("PayloadDataRate")+": "+DataRateList[PayloadDataRate]);
				sr.WriteLine(GetDisplayName("PayloadDataLength")+": "+PayloadDataLength.ToString());
				sr.WriteLine(GetDisplayName("SubCarrierAmplitude")+": "+SubCarrierAmplitude.ToString());
				sr.WriteLine("Band0 = "+SubCarrierAmplitude.ToMapDataString(SubCarrierAmplitude.subCarrierAmpMapBand0));
				sr.WriteLine("Band1 = "+SubCarrierAmplitude.ToMapDataString(SubCarrierAmplitude.subCarrierAmpMapBand1));
				sr.WriteLine("Band2 = "+SubCarrierAmplitude.ToMapDataString(SubCarrierAmplitude.subCarrierAmpMapBand2));
				
				sr.WriteLine(); //Blank Line

				// Payload Data SRC Parameters
				sr.WriteLine(CompliantSegmentDescription2);
				sr.WriteLine(GetDisplayName("SegmentDataSource")+": "+SegmentDataSource.ToString());
				if(SegmentDataSource.type == 0)
				{
					sr.WriteLine(SegmentDataSource.filename);
				}
				sr.WriteLine(GetDisplayName("SequenceTotalDataLength")+": "+SequenceTotalDataLength);
				sr.WriteLine(); //Blank Line

				// Packet Timing Parameters
				sr.WriteLine(CompliantSegmentDescription3);
				sr.WriteLine(GetDisplayName("PacketSeparation")+": "+PacketSeparation.ToString());
				sr.WriteLine(GetDisplayName("SequenceStartTimeToFirstSymbol")+": "+SequenceStartTimeToFirstSymbol.ToString());
				sr.WriteLine(GetDisplayName("SequenceEndTimeAfterLastSymbol")+": "+SequenceEndTimeAfterLastSymbol.ToString());
				sr.WriteLine(); //Blank Line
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
