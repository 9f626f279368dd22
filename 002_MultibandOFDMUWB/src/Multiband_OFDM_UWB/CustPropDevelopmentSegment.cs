/*
 * Presents one waveform sequence in a property grid by reading and writing fields of the Sequence
 * held in seq. That sequence is either taken from UwbProject.WfCore.sequences by index or passed
 * in directly. Selection-type settings are stored as integers. Each nested converter supplies the
 * string list offered for its property, and ToReport indexes the same static lists to turn the
 * integers back into text. Setters call seq.SetChanged with whether the value differs, and a few
 * clamp or parse their input. ToReport writes every value in four sections that match the grid
 * categories.
 */
using System;
using System.IO;

using OrderedPropertyGrid;
using CustomPropertyGrid;
using System.ComponentModel;
using Agilent.BasebandStudio.Framework;

namespace Multiband_OFDM_UWB
{
    /// <summary>
    /// ChannelNumber is the property the grid selects first; property positions come from the
    /// PropertyOrder numbers read through PropertySorter.
    /// </summary>
    [DefaultProperty("ChannelNumber")]
    [TypeConverter(typeof(PropertySorter))]
    public class CustPropDevelopmentSegment : CustomObject
    {
        // Segment object
        private Sequence seq;
 
        // Constants for summary
        private const string DevelopmentSegmentDescription1 = "1. Specification Compliant Packet Definition Parameters";
        private const string DevelopmentSegmentDescription2 = "2. Specification Compliant Payload Data Source Parameters";
        private const string DevelopmentSegmentDescription3 = "3. Specification Compliant Packet Timing Parameters";
        private const string DevelopmentSegmentDescription4 = "4. Development Parameters";

        #region Constructor for External Sequence object
        // Constructor
        public CustPropDevelopmentSegment(int index)
        {
            // The element is cast to Sequence, so an element of any other type throws
            // InvalidCastException here.
            seq = (Sequence) UwbProject.WfCore.sequences[index];
            // Building the editor by index marks the sequence as not compliant; the overload
            // taking a Sequence leaves that flag as it is.
            seq.compliant = false;
        }

        /// <summary>
        /// Wraps the given sequence as is, without touching its compliant flag. A null argument is
        /// stored and only fails once a property is read.
        /// </summary>
        public CustPropDevelopmentSegment(Sequence s)
        {
            seq = s;
        }
        #endregion

        #region Lists
        /// <summary>
        /// A list's positions match the integers stored in the matching Sequence fields, because
        /// ToReport prints List[value]. For example, PayloadDataRate 3 prints "160 Mbps" and
        /// PacketScrambler 0 prints "Off".
        /// </summary>
        static string[] ChannelNumberList = { "Channel 9", "Channel 10", "Channel 11", "Channel 12" };
        static string[] PacketModeList = { "Standard", "Streaming" };
        static string[] DataRateList = { "53.3 Mbps", "80 Mbps", "110 Mbps", "160 Mbps", "200 Mbps", "320 Mbps", "400 Mbps", "480 Mbps" };
        static string[] PlcpHeaderLengthList = { "On", "Off" };
        static string[] FcsTailBitsList = { "On", "Off" };
        static string[] PacketScramblerList = { "Off", "Seed 00", "Seed 01", "Seed 10", "Seed 11" };
        static string[] ConvolutionalEncoderRateList = { "Off", "Rate 1/3", "Rate 1/2", "Rate 5/8", "Rate 3/4", "Rate 11/32" };
        static string[] InterleaverList = { "On", "Off" };
        static string[] ConjugateSymmetricInputList = { "On", "Off" };
        static string[] TimeSpreadingList = { "On", "Off" };
        #endregion

        #region Nested classes
        /// <summary>
        /// The nested converters differ only in which static list they return as standard values;
        /// all other behaviour is inherited from IntDropDownListConverter.
        /// </summary>
        class ChannelNumberConverter : IntDropDownListConverter
        {
            public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                // Wrapping the shared static array means every instance offers the same four
                // channel names in list order.
                return new TypeConverter.StandardValuesCollection(ChannelNumberList);
            }
        }

        class PacketModeConverter : IntDropDownListConverter
        {
            public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(PacketModeList);
            }
        }

        class DataRateConverter : IntDropDownListConverter
        {
            public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(DataRateList);
            }
        }

        class PlcpHeaderLengthConverter : IntDropDownListConverter
        {
            public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(PlcpHeaderLengthList);
            }
        }

        class FcsTailBitsConverter : IntDropDownListConverter
        {
            public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(FcsTailBitsList);

            }
        }

        class PacketScramblerConverter : IntDropDownListConverter
        {
            public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(PacketScramblerList);
            }
        }

        class ConvolutionalEncoderRateConverter : IntDropDownListConverter
        {
            public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(ConvolutionalEncoderRateList);
            }
        }

        class InterleaverConverter : IntDropDownListConverter
        {
            public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(InterleaverList);

            }
        }

        class ConjugateSymmetricInputConverter : IntDropDownListConverter
        {
            public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(ConjugateSymmetricInputList);

            }
        }

        class TimeSpreadingConverter : IntDropDownListConverter
        {
            public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(TimeSpreadingList);

            }
        }
        #endregion 

        #region Sequence Data properties
        [Category("1. Specification Compliant Packet Definition Parameters")]
        [PropertyOrder(2)]
        [TypeConverter(typeof(ChannelNumberConverter))]
        public int ChannelNumber
        {
            // Get-only, like PacketMode and PayloadDataRate, so the grid shows the channel but
            // cannot edit it.
            get
            {
                return seq.channelNumber;
            }
        }

        [Category("1. Specification Compliant Packet Definition Parameters")]
        [PropertyOrder(3)]
        [Editor(typeof(MacEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Sequence.MacHeader MacHeader
        {
            get
            {
                return seq.macHeader;
            }
            // Assignment is ignored and the getter always returns the MacHeader held by seq, so an
            // edit persists only if it changes that object.
            set
            { }
        }

        [Category("1. Specification Compliant Packet Definition Parameters")]
        [PropertyOrder(4)]
        [TypeConverter(typeof(PacketModeConverter))]
        public int PacketMode
        {
            get
            {
                // ToReport prints PacketModeList[value], so 0 is Standard and 1 is Streaming.
                return seq.packetMode;
            }
        }

        [Category("1. Specification Compliant Packet Definition Parameters")]
        [PropertyOrder(5)]
        [TypeConverter(typeof(DataRateConverter))]
        public int PayloadDataRate
        {
            get
            {
                return seq.payloadDataRate;
            }
        }

        [Category("1. Specification Compliant Packet Definition Parameters")]
        [PropertyOrder(6)]
        public uint PayloadDataLength
        {
            get
            {
                return seq.payloadDataLength;
            }
            set
            {
                // SetChanged is told whether the length really changes before the new value
                // overwrites the old one.
                seq.SetChanged(seq.payloadDataLength != value);
                seq.payloadDataLength = value;
            }
        }

        [Category("1. Specification Compliant Packet Definition Parameters")]
        [PropertyOrder(6)]
        [Editor(typeof(SubCarrierAmplitudeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Sequence.SubCarrierAmplitude SubCarrierAmplitude
        {
            get
            {
                return seq.subCarrierAmplitude;
            }
            set
            { }
        }

        [Category("2. Specification Compliant Payload Data Source Parameters")]
        [PropertyOrder(7)]
        [Editor(typeof(SegmentDataSourceEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Sequence.SegmentDataSource SegmentDataSource
        {
            get
            {
                return seq.segmentDataSource;
            }
            set
            { }
        }

        [Category("2. Specification Compliant Payload Data Source Parameters")]
        [PropertyOrder(8)]
        public string SequenceTotalDataLength
        {
            get
            {
                // Any negative length is shown as FILE, not only the -1 the setter writes.
                if (seq.sequenceTotalDataLength < 0)
                    return ("FILE");
                else
                    return seq.sequenceTotalDataLength.ToString();
            }

            set
            {
                // Upper-casing makes the keyword case-insensitive, so "file" also stores -1.
                string buff = value.ToUpper();
                // The old length is saved so that a failed parse can restore it and the change
                // check below can compare against it.
                int tdl = seq.sequenceTotalDataLength;
                if (buff.Equals("FILE"))
                    seq.sequenceTotalDataLength = -1;
                else
                {
                    try
                    {
                        // Convert.ToInt32 throws on text that is not a number or does not fit an
                        // int; for example, "12x" or "3000000000" falls into the catch.
                        seq.sequenceTotalDataLength = System.Convert.ToInt32(buff);
                    }
                    catch
                    {
                        // Restoring the saved value means bad input leaves the length unchanged
                        // and SetChanged receives false.
                        seq.sequenceTotalDataLength = tdl;
                    }
                }
                // Unlike the other setters, the check runs after assignment, against the saved
                // value, because the new value is only known once parsing has finished.
                seq.SetChanged(seq.sequenceTotalDataLength != tdl);
            }
        }

        [Category("3. Specification Compliant Packet Timing Parameters")]
        [PropertyOrder(10)]
        public ushort PacketSeparation
        {
            get
            {
                // ushort limits the separation to 0 through 65535.
                return seq.packetSeparation;
            }
            set
            {
                seq.SetChanged(seq.packetSeparation != value);
                seq.packetSeparation = value;
            }
        }

        [Category("3. Specification Compliant Packet Timing Parameters")]
        [PropertyOrder(11)]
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

        [Category("3. Specification Compliant Packet Timing Parameters")]
        [PropertyOrder(12)]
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

        [Category("4. Development Parameters")]
        [PropertyOrder(14)]
        [Editor(typeof(CoverSequenceEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Sequence.CoverSequence PreambleCoverSequence
        {
            get
            {
                return seq.preambleCoverSequence;
            }
            set
            { }
        }

        [Category("4. Development Parameters")]
        [PropertyOrder(15)]
        public byte PreamblePattern
        {
            get
            {
                return seq.preamblePattern;
            }
            set
            {
                seq.SetChanged(seq.preamblePattern != value);
                if (seq.preamblePattern != value)
                {
                    // Clamps the pattern to 1 through 4: 0 becomes 1, 7 becomes 4, and 2 stays 2.
                    // An unchanged value is not rewritten.
                    seq.preamblePattern = value == 0 ? (byte)1 : value > 4 ? (byte)4 : value;
                }
            }
        }

        [Category("4. Development Parameters")]
        [PropertyOrder(16)]
        public uint CeSymbolsLength
        {
            get
            {
                return seq.ceSymbolsLength;
            }
            set
            {
                seq.SetChanged(seq.ceSymbolsLength != value);
                seq.ceSymbolsLength = value;
            }
        }

        [Category("4. Development Parameters")]
        [TypeConverter(typeof(PlcpHeaderLengthConverter))]
        [PropertyOrder(17)]
        public int PlcpHeaderLength
        {
            get
            {
                return seq.plcpHeaderLength;
            }
            set
            {
                // Index into PlcpHeaderLengthList, where 0 reports as On and 1 as Off.
                seq.SetChanged(seq.plcpHeaderLength != value);
                seq.plcpHeaderLength = value;
            }
        }

        [Category("4. Development Parameters")]
        [PropertyOrder(18)]
        [TypeConverter(typeof(FcsTailBitsConverter))]
        public int FcsTailBits
        {
            get
            {
                return seq.fcsTailBits;
            }
            set
            {
                seq.SetChanged(seq.fcsTailBits != value);
                seq.fcsTailBits = value;
            }
        }

        [Category("4. Development Parameters")]
        [PropertyOrder(19)]
        [TypeConverter(typeof(PacketScramblerConverter))]
        public int PacketScrambler
        {
            get
            {
                return seq.packetScrambler;
            }
            set
            {
                seq.SetChanged(seq.packetScrambler != value);
                // 0 reports as Off, and 1 to 4 report as the seed names in PacketScramblerList;
                // for example, 3 reports as "Seed 10".
                seq.packetScrambler = value;
            }
        }

        [Category("4. Development Parameters")]
        [PropertyOrder(20)]
        [TypeConverter(typeof(ConvolutionalEncoderRateConverter))]
        public int ConvolutionalEncoderRate
        {
            get
            {
                return seq.convolutionalEncoderRate;
            }
            set
            {
                seq.SetChanged(seq.convolutionalEncoderRate != value);
                // Index into ConvolutionalEncoderRateList: 0 reports as Off and 5 as "Rate 11/32".
                seq.convolutionalEncoderRate = value;
            }
        }

        [Category("4. Development Parameters")]
        [PropertyOrder(21)]
        [TypeConverter(typeof(InterleaverConverter))]
        public int Interleaver
        {
            get
            {
                return seq.interleaver;
            }
            set
            {
                seq.SetChanged(seq.interleaver != value);
                seq.interleaver = value;
            }
        }

        [Category("4. Development Parameters")]
        [PropertyOrder(22)]
        [TypeConverter(typeof(ConjugateSymmetricInputConverter))]
        public int ConjugateSymmetricInput
        {
            get
            {
                return seq.conjugateSymmetricInput;
            }
            set
            {
                seq.SetChanged(seq.conjugateSymmetricInput != value);
                seq.conjugateSymmetricInput = value;
            }
        }

        [Category("4. Development Parameters")]
        [PropertyOrder(23)]
        [TypeConverter(typeof(TimeSpreadingConverter))]
        public int TimeSpreading
        {
            get
            {
                return seq.timeSpreading;
            }
            set
            {
                seq.SetChanged(seq.timeSpreading != value);
                seq.timeSpreading = value;
            }
        }

        [Category("4. Development Parameters")]
        [PropertyOrder(24)]
        public byte TimeFrequencyCode
        {
            get
            {
                return seq.timeFrequencyCode;
            }
            set
            {
                seq.SetChanged(seq.timeFrequencyCode != value);
                // Stored exactly as given, with none of the clamping PreamblePattern applies.
                seq.timeFrequencyCode = value;
            }
        }
        #endregion

        #region Summary
        /// <summary>
        /// Writes four sections, each a heading followed by labelled lines and a blank line,
        /// grouped like the grid categories. It returns false as soon as any write or lookup
        /// throws, and earlier lines stay in the stream.
        /// </summary>
        public bool ToReport(StreamWriter sr)
        {
            try
            {
                sr.WriteLine(DevelopmentSegmentDescription1);
                // The stored integers index the static lists directly, so a value outside a list's
                // range throws IndexOutOfRangeException and the report returns false.
                sr.WriteLine(GetDisplayName("ChannelNumber") + ": " + ChannelNumberList[ChannelNumber]);
                sr.WriteLine(GetDisplayName("MacHeader") + ": " + MacHeader.ToString());
                // Adds a second line with the header's data text after its summary line.
                sr.WriteLine(MacHeader.DataToString());
                sr.WriteLine(GetDisplayName("PacketMode") + ": " + PacketModeList[PacketMode]);
                sr.WriteLine(GetDisplayName("PayloadDataRate") + ": " + DataRateList[PayloadDataRate]);
                sr.WriteLine(GetDisplayName("PayloadDataLength") + ": " + PayloadDataLength.ToString());
                sr.WriteLine(GetDisplayName("SubCarrierAmplitude") + ": " + SubCarrierAmplitude.ToString());
                // One line per band map, each formatted by ToMapDataString.
                sr.WriteLine("Band0 = " + SubCarrierAmplitude.ToMapDataString(SubCarrierAmplitude.subCarrierAmpMapBand0));
                sr.WriteLine("Band1 = " + SubCarrierAmplitude.ToMapDataString(SubCarrierAmplitude.subCarrierAmpMapBand1));
                sr.WriteLine("Band2 = " + SubCarrierAmplitude.ToMapDataString(SubCarrierAmplitude.subCarrierAmpMapBand2));
                sr.WriteLine();
                sr.WriteLine(DevelopmentSegmentDescription2);
                sr.WriteLine(GetDisplayName("SegmentDataSource") + ": " + SegmentDataSource.ToString());
                // Source type 0 is file input, and only in that case is the file name written on
                // its own line.
                if (SegmentDataSource.type == 0) // File
                    sr.WriteLine(SegmentDataSource.filename);
                // Goes through the property getter, so a negative length is written as FILE.
                sr.WriteLine(GetDisplayName("SequenceTotalDataLength") + ": " + SequenceTotalDataLength);
                sr.WriteLine();
                sr.WriteLine(DevelopmentSegmentDescription3);
                sr.WriteLine(GetDisplayName("PacketSeparation") + ": " + PacketSeparation.ToString());
                sr.WriteLine(GetDisplayName("SequenceStartTimeToFirstSymbol") + ": " + SequenceStartTimeToFirstSymbol.ToString());
                sr.WriteLine(GetDisplayName("SequenceEndTimeAfterLastSymbol") + ": " + SequenceEndTimeAfterLastSymbol.ToString());
                sr.WriteLine();
                sr.WriteLine(DevelopmentSegmentDescription4);
                sr.WriteLine(GetDisplayName("PreambleCoverSequence") + ": " + PreambleCoverSequence.ToString());
                // Both cover sequence variants are written whatever packet mode is selected.
                sr.WriteLine("Standard Preamble Cover Sequence: " + PreambleCoverSequence.ToStandardData());
                sr.WriteLine("Streaming Preamble Cover Sequence: " + PreambleCoverSequence.ToStreamingData());
                sr.WriteLine(GetDisplayName("PreamblePattern") + ": " + PreamblePattern.ToString());
                sr.WriteLine(GetDisplayName("CeSymbolsLength") + ": " + CeSymbolsLength.ToString());
                // In these On/Off lists index 0 is On, so a stored 0 prints "On".
                sr.WriteLine(GetDisplayName("PlcpHeaderLength") + ": " + PlcpHeaderLengthList[PlcpHeaderLength]);
                sr.WriteLine(GetDisplayName("FcsTailBits") + ": " + FcsTailBitsList[FcsTailBits]);
                sr.WriteLine(GetDisplayName("PacketScrambler") + ": " + PacketScramblerList[PacketScrambler]);
                sr.WriteLine(GetDisplayName("ConvolutionalEncoderRate") + ": " + ConvolutionalEncoderRateList[ConvolutionalEncoderRate]);
                sr.WriteLine(GetDisplayName("Interleaver") + ": " + InterleaverList[Interleaver]);
                sr.WriteLine(GetDisplayName("ConjugateSymmetricInput") + ": " + ConjugateSymmetricInputList[ConjugateSymmetricInput]);
                sr.WriteLine(GetDisplayName("TimeSpreading") + ": " + TimeSpreadingList[TimeSpreading]);
                sr.WriteLine(GetDisplayName("TimeFrequencyCode") + ": " + TimeFrequencyCode.ToString());
                sr.WriteLine();
            }
            catch
            {
                // Any exception, whether from writing to sr or from a bad list index, is turned
                // into false instead of propagating.
                return false;
            }
            return true;
        }
        #endregion
    }
}
