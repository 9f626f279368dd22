/*
 * Holds the settings for one packet sequence of a multiband OFDM waveform, in two groups. The
 * user-edited values are saved as XML. A second group of [XmlIgnore] fields is written out by
 * writeWfCoreText as key=value text. Four nested serializable parts (data source, subcarrier
 * amplitudes, MAC header, preamble cover sequence) each carry their own modified and calculated
 * flags, and the Sequence-level flag methods set or combine all five sets at once. The named
 * constructor fills in defaults; for non-compliant sequences it then calls
 * UpdateDevelopmentParameters, which derives coding and channel-dependent values from
 * payloadDataRate and channelNumber. Save and Restore round-trip the object through XmlSerializer,
 * while Clone makes a deep copy through BinaryFormatter.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

namespace Multiband_OFDM_UWB
{
    /// <summary>
    /// Needed by the BinaryFormatter in Clone; every nested type below is marked the same way,
    /// because the formatter must walk the whole object graph.
    /// </summary>
    [Serializable]
    public class Sequence
    {
        /// <summary>
        /// SaveToSegmentFile overwrites this with the segment name before writing, so a saved file
        /// always carries the name it was saved under.
        /// </summary>
        public string name;
        public const int ON = 0;
        public const int OFF = 1;

        /// <summary>
        /// Index values 0 to 7 stored in payloadDataRate. UpdateDevelopmentParameters switches on
        /// them, and DATA_RATE_480 has no case of its own: it shares the default branch with any
        /// out-of-range value.
        /// </summary>
        public const int DATA_RATE_53_3 = 0;
        public const int DATA_RATE_80 = 1;
        public const int DATA_RATE_110 = 2;
        public const int DATA_RATE_160 = 3;
        public const int DATA_RATE_200 = 4;
        public const int DATA_RATE_320 = 5;
        public const int DATA_RATE_400 = 6;
        public const int DATA_RATE_480 = 7;

        public const uint NUMBER_PLCP_HEADER_SYMBOLS_NORMAL = 65535;

        /// <summary>
        /// The initializer runs on every construction, including the one XmlSerializer performs,
        /// and a value read from XML then replaces it.
        /// </summary>
        public int version = 1;
        /// <summary>
        /// The named constructor's bool parameter lands here; false makes that constructor run
        /// UpdateDevelopmentParameters.
        /// </summary>
        public bool compliant;
        public string comment;

        /// <summary>
        /// Fields marked [XmlIgnore] stay out of the segment XML, but Clone still copies them,
        /// because BinaryFormatter does not look at XmlIgnore. writeWfCoreText emits them as
        /// key=value lines.
        /// </summary>
        [XmlIgnore]
        public uint start_sequence_number;
        [XmlIgnore]
        public uint number_repeats;
        [XmlIgnore]
        public uint dead_time_before_first_repeat;
        [XmlIgnore]
        public uint dead_time_between_repeats;
        [XmlIgnore]
        public uint dead_time_after_last_repeat;
        [XmlIgnore]
        public int data_rate;
        [XmlIgnore]
        public uint number_ce_symbols;
        [XmlIgnore]
        public uint number_packet_and_frame_sync_symbols_standard;
        [XmlIgnore]
        public uint number_packet_and_frame_sync_symbols_streaming;
        [XmlIgnore]
        public uint number_plcp_header_symbols;
        [XmlIgnore]
        public uint number_payload_fcs_bits;
        [XmlIgnore]
        public uint number_payload_tail_bits;
        [XmlIgnore]
        public int payload_gen_method;
        /// <summary>
        /// writeWfCoreText does not print this field; its payload_pn_code_length line comes from
        /// the length of payload_pn_code_seed.
        /// </summary>
        [XmlIgnore]
        public int payload_pn_code_length;
        [XmlIgnore]
        public byte[] payload_pn_code_seed;
        [XmlIgnore]
        public string payload_filename;
        [XmlIgnore]
        public int payload_length_per_packet;
        /// <summary>
        /// Printed by writeWfCoreText only when payload_data is non-null; otherwise 0 is written in
        /// its place. It is never checked against the array's length.
        /// </summary>
        [XmlIgnore]
        public int total_payload_length;
        [XmlIgnore]
        public int payload_file_send_mode;
        [XmlIgnore]
        public byte[] payload_data;
        [XmlIgnore]
        public int mac_header_gen_method;
        [XmlIgnore]
        public byte[] mac_header_data;
        [XmlIgnore]
        public int mac_header_length;
        [XmlIgnore]
        public int output_scale;
        [XmlIgnore]
        public int standard_vs_streaming;
        [XmlIgnore]
        public uint scrambler_seed;
        [XmlIgnore]
        public uint preamble_pattern;
        [XmlIgnore]
        public int[] standard_cover_sequence;
        [XmlIgnore]
        public int[] streaming_cover_sequence;
        [XmlIgnore]
        public bool scrambler_enabled;
        [XmlIgnore]
        public bool interleaver_enabled;
        [XmlIgnore]
        public int modulation;
        [XmlIgnore]
        public uint cp_length;
        [XmlIgnore]
        public uint gi_length;
        /// <summary>
        /// writeWfCoreText iterates this without a null check, so it must be assigned before that
        /// call.
        /// </summary>
        [XmlIgnore]
        public byte[] time_frequency_code;
        [XmlIgnore]
        public uint time_frequency_code_index;
        /// <summary>
        /// writeWfCoreText tests only band0 for null and then prints all three bands, so bands 1
        /// and 2 must be set whenever band0 is.
        /// </summary>
        [XmlIgnore]
        public double[] subcarrier_attenuation_map_band0;
        [XmlIgnore]
        public double[] subcarrier_attenuation_map_band1;
        [XmlIgnore]
        public double[] subcarrier_attenuation_map_band2;
        [XmlIgnore]
        public uint time_spread_factor;
        [XmlIgnore]
        public int coding_rate;
        [XmlIgnore]
        public uint coded_bits_per_symbol;
        [XmlIgnore]
        public bool conjugate_symmetric;
        [XmlIgnore]
        public bool packet_in_burst;
        [XmlIgnore]
        public int hop_mode;

        /// <summary>
        /// Ten bytes, cloned into macHeader by the named constructor; its Length also becomes
        /// macHeader.length there.
        /// </summary>
        public static readonly byte[] MacHeaderDefaultData = new byte[] 
        {   162, 72, 34, 79, 147, 14, 206, 147, 188, 52 };

        /// <summary>
        /// 24 entries, matching StandardCoverSequenceDefaultLength. UpdateDevelopmentParameters
        /// uses this set, with StreamingCoverSequence1, for CHANNEL_NUMBER_9 and CHANNEL_NUMBER_10.
        /// </summary>
        public static readonly int[] StandardCoverSequence1 = new int[] 
        {
             1,  1,  1,  1,  1,  1,  1,  1,  1,  1,  1,  1,  1,  1,  1,  1,  1,  1,  1,
             1,  1,
            -1, -1, -1
        };

        /// <summary>
        /// 12 entries, matching StreamingCoverSequenceDefaultLength.
        /// </summary>
        public static readonly int[] StreamingCoverSequence1 = new int[]
        {
             1, 1, 1, 1, 1, 1, 1, 1, 1, -1, -1, -1
        };

        /// <summary>
        /// 24 entries, used with StreamingCoverSequence2 for CHANNEL_NUMBER_11 and the default
        /// channel branch.
        /// </summary>
        public static readonly int[] StandardCoverSequence2 = new int[]
        {
             1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1,
            -1, 1, -1, 1, -1
        };

        public static readonly int[] StreamingCoverSequence2 = new int[]
        {
             1, 1, 1, 1, 1, 1, 1, -1, 1, -1, 1, -1
        };

        // MAC header types by name, for the MAC header editor (MacHeader.type holds them as int).
        public static class MacHeaderType
        {
            public const int Default = MacHeader.DEFAULT;
            public const int User = MacHeader.USERDEFINED;
            public const int TestPn = MacHeader.PN15CODE;
            public const int TestAltOnesZeros = MacHeader.ALTONESZEROS;
            public const int TestAllOnes = MacHeader.ALLONES;
            public const int TestAllZeros = MacHeader.ALLZEROS;
        }

        // Payload data source types by name (SegmentDataSource.type holds them as int).
        public enum DataType
        {
            /// <summary>
            /// Each member carries the matching SegmentDataSource constant, so casting
            /// segmentDataSource.type to DataType yields the right name; for example, type 2 gives
            /// PN_9_Code.
            /// </summary>
            User_File = SegmentDataSource.USERFILE,
            PN_15_Code = SegmentDataSource.PN15CODE,
            PN_9_Code = SegmentDataSource.PN9CODE,
            Alt_1s_0s = SegmentDataSource.ALTONESZEROS,
            All_1s = SegmentDataSource.ALLONES,
            All_0s = SegmentDataSource.ALLZEROS
        }

        /// <summary>
        /// Selects how the MAC header bytes are produced and holds the bytes; Sequence resets its
        /// modified and calculated flags together with the other parts.
        /// </summary>
        [Serializable]
        public class MacHeader
        {
            public const int DEFAULT = 0;
            public const int USERDEFINED = 1;
            public const int PN15CODE = 2;
            public const int ALTONESZEROS = 3;
            public const int ALLONES = 4;
            public const int ALLZEROS = 5;

            /// <summary>
            /// One of the constants above; ToString turns it into display text.
            /// </summary>
            public int type;
            public int length;
            public byte[] macHeaderData;

            [XmlIgnore]
            public bool modified;
            [XmlIgnore]
            public bool calculated;

            /// <summary>
            /// Called by XmlSerializer, and by the Sequence constructors, which fill in type and
            /// data afterwards. macHeaderData stays null until assigned, and both DataToString and
            /// the copy constructor use it, so it must be set before either is called.
            /// </summary>
            public MacHeader() 
            {
                this.type = USERDEFINED;
                this.length = 0;
                this.macHeaderData = null;
                this.modified = true;
                this.calculated = false;
            }

            /// <summary>
            /// Deep copy: the data array is cloned, so edits to the copy's bytes do not reach the
            /// source header.
            /// </summary>
            public MacHeader(MacHeader header)
            {
                this.type = header.type;
                this.length = header.length;
                this.macHeaderData = (byte[])header.macHeaderData.Clone();
                this.modified = header.modified;
                this.calculated = header.calculated;
            }

            /// <summary>
            /// A type outside 0 to 5 falls through the switch and keeps the initial "Default".
            /// </summary>
            public override string ToString() 
            {
                String str = "Default";
                switch(type) 
                {
                    case DEFAULT:
                        str = "Default";
                        break;
                    case USERDEFINED:
                        str = "User Defined";
                        break;
                    case PN15CODE:
                        str = "PN 15 Code";
                        break;
                    case ALTONESZEROS:
                        str = "Alternating 1's & 0's";
                        break;
                    case ALLONES:
                        str = "All 1's";
                        break;
                    case ALLZEROS:
                        str = "All 0's";
                        break;
                }
                return str;
            }

            /// <summary>
            /// Prints two uppercase hex digits and a space per byte; for example, {10, 255} gives
            /// "0A FF ", trailing space included. The capacity argument only sizes the builder
            /// initially, and it grows as needed.
            /// </summary>
            public string DataToString()
            {
                StringBuilder sb = new StringBuilder("", macHeaderData.Length);
                foreach (byte c in macHeaderData)
                {
                    sb.Append(c.ToString("X2"));
                    sb.Append(" ");              
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Holds the current and the default sync-symbol sign sequences for both packet modes;
        /// UpdateDevelopmentParameters fills all four arrays from the static tables.
        /// </summary>
        [Serializable]
        public class CoverSequence
        {
            public const int DEFAULT = 0;
            public const int USERDEFINED = 1;

            public int type;
            public int standardLength;
            public int[] syncSymbolsStandard;
            public int[] syncSymbolsStandardDefault;
            public int streamingLength;
            public int[] syncSymbolsStreaming;
            public int[] syncSymbolsStreamingDefault;

            [XmlIgnore]
            public bool modified;
            [XmlIgnore]
            public bool calculated;

            /// <summary>
            /// All four arrays start null, and only the constructors or UpdateDevelopmentParameters
            /// of Sequence fill them.
            /// </summary>
            public CoverSequence() 
            {
                type = DEFAULT;
                standardLength = 0;
                syncSymbolsStandard = null;
                syncSymbolsStandardDefault = null;
                streamingLength = 0;
                syncSymbolsStreaming = null;
                syncSymbolsStreamingDefault = null;
                modified = true;
                calculated = false;
            }

            /// <summary>
            /// All four arrays are cloned, so each must be non-null before a copy is made.
            /// </summary>
            public CoverSequence(CoverSequence coverSeq)
            {
                type = coverSeq.type;
                standardLength = coverSeq.standardLength;
                syncSymbolsStandard = (int[])coverSeq.syncSymbolsStandard.Clone();
                syncSymbolsStandardDefault = (int[])coverSeq.syncSymbolsStandardDefault.Clone();
                streamingLength = coverSeq.streamingLength;
                syncSymbolsStreaming = (int[])coverSeq.syncSymbolsStreaming.Clone();
                syncSymbolsStreamingDefault = (int[])coverSeq.syncSymbolsStreamingDefault.Clone();
                modified = coverSeq.modified;
                calculated = coverSeq.calculated;
            }

            /// <summary>
            /// Any type other than DEFAULT or USERDEFINED keeps the initial "Default".
            /// </summary>
            public override string ToString()
            {
                String str = "Default";
                switch(type) 
                {
                    case DEFAULT:
                        str = "Default";
                        break;
                    case USERDEFINED:
                        str = "User Defined";
                        break;
                }
                return str;
            }

            /// <summary>
            /// One decimal integer and a space per entry; for example, {1, -1} gives "1 -1 ". The
            /// capacity of three characters per entry fits a sign, a digit and the space.
            /// </summary>
            public string ToStandardData()
            {
                StringBuilder sb = new StringBuilder("", (syncSymbolsStandard.Length * 3));
                foreach (int i in syncSymbolsStandard)
                {
                    sb.Append(i.ToString("D"));
                    sb.Append(" ");
                }
                return sb.ToString();
            }

            /// <summary>
            /// Same format as ToStandardData, applied to the streaming array.
            /// </summary>
            public string ToStreamingData()
            {
                StringBuilder sb = new StringBuilder("", (syncSymbolsStreaming.Length * 3));
                foreach (int i in syncSymbolsStreaming)
                {
                    sb.Append(i.ToString("D"));
                    sb.Append(" ");
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Records where payload bits come from: a user file or one of the generated patterns in
        /// the constants below.
        /// </summary>
        [Serializable]
        public class SegmentDataSource
        {
            public const int USERFILE = 0;
            public const int PN15CODE = 1;
            public const int PN9CODE = 2;
            public const int ALTONESZEROS = 3;
            public const int ALLONES = 4;
            public const int ALLZEROS = 5;

            public int type;
            public string filename;

            [XmlIgnore]
            public bool modified;
            [XmlIgnore]
            public bool calculated;

            /// <summary>
            /// Starts as a user file with an empty name; the named Sequence constructor replaces
            /// the name with the project data file path.
            /// </summary>
            public SegmentDataSource() 
            {
                type = USERFILE;
                filename = "";
                modified = true;
                calculated = false;
            }

            /// <summary>
            /// Every field is a value or a string, so this field-by-field copy leaves no state
            /// shared with the source.
            /// </summary>
            public SegmentDataSource(SegmentDataSource dataSource)
            {
                type = dataSource.type;
                filename = dataSource.filename;
                modified = dataSource.modified;
                calculated = dataSource.calculated;
            }

            /// <summary>
            /// Unlike the other ToString methods here, a type outside the listed constants yields
            /// "User Defined".
            /// </summary>
            public override string ToString()
            {
                String str = "User Defined";
                switch(type) 
                {
                    case USERFILE:
                        str = "User File";
                        break;
                    case PN15CODE:
                        str = "PN 15 Code";
                        break;
                    case PN9CODE:
                        str = "PN 9 Code";
                        break;
                    case ALTONESZEROS:
                        str = "Alternating 1's & 0's";
                        break;
                    case ALLONES:
                        str = "All 1's";
                        break;
                    case ALLZEROS:
                        str = "All 0's";
                        break;
                }
                return str;
            }
        }

        /// <summary>
        /// Holds a per-subcarrier value for each of three bands. This constructor leaves the arrays
        /// null; both Sequence constructors allocate them with
        /// subcarrier_attenuation_mapSubCarrierMax entries.
        /// </summary>
        [Serializable]
        public class SubCarrierAmplitude
        {
            public const int DEFAULT = 0;
            public const int USERDEFINED = 1;

            public int type;
            public double[] subCarrierAmpMapBand0;
            public double[] subCarrierAmpMapBand1;
            public double[] subCarrierAmpMapBand2;
            public string filename;

            [XmlIgnore]
            public bool modified;
            [XmlIgnore]
            public bool calculated;

            public SubCarrierAmplitude()
            {
                type = DEFAULT;
                filename = "";
                modified = true;
                calculated = false;
            }

            /// <summary>
            /// The three band arrays are cloned, so all must be non-null before copying.
            /// </summary>
            public SubCarrierAmplitude(SubCarrierAmplitude subCarrierAmp)
            {
                type = subCarrierAmp.type;
                filename = subCarrierAmp.filename;
                subCarrierAmpMapBand0 = (double[])subCarrierAmp.subCarrierAmpMapBand0.Clone();
                subCarrierAmpMapBand1 = (double[])subCarrierAmp.subCarrierAmpMapBand1.Clone();
                subCarrierAmpMapBand2 = (double[])subCarrierAmp.subCarrierAmpMapBand2.Clone();
                modified = subCarrierAmp.modified;
                calculated = subCarrierAmp.calculated;
            }

            public override string ToString()
            {
                String str = "Default";
                switch(type) 
                {
                    case DEFAULT:
                        str = "Default";
                        break;
                    case USERDEFINED:
                        str = "User Defined";
                        break;
                }
                return str;
            }

            /// <summary>
            /// Formats whichever array is passed, not this instance's bands. It reads exactly 122
            /// entries, so a shorter array throws, and entries past 122 are ignored. Each value
            /// takes four decimals and a space; 1.0 gives "1.0000 ", with the current culture's
            /// decimal separator.
            /// </summary>
            public string ToMapDataString(double[] band)
            {
                StringBuilder sb = new StringBuilder("", subcarrier_attenuation_mapSubCarrierMax * 7);
                for (int i = 0; i < subcarrier_attenuation_mapSubCarrierMax; i++)
                {
                    sb.Append(band[i].ToString("F4"));
                    sb.Append(" ");
                }
                return sb.ToString();
            }
        }
        
        /// <summary>
        /// XmlSerializer writes these as nested elements. SetChanged and the other flag methods
        /// dereference all four, so none may be null; both constructors create them.
        /// </summary>
        public SegmentDataSource segmentDataSource;
        public SubCarrierAmplitude subCarrierAmplitude;
        public MacHeader macHeader;
        public CoverSequence preambleCoverSequence;

        /// <summary>
        /// Holds a CHANNEL_NUMBER_* index from 0 to 3, not the channel number itself.
        /// </summary>
        public int channelNumber;
        public int packetMode;
        public int payloadDataRate;
        public uint payloadDataLength;
        public int sequenceTotalDataLength;
        public int pNCodeSize;
        public uint pNCodeSeed;
        public byte preamblePattern;
        public uint ceSymbolsLength;
        public int plcpHeaderLength;
        public int fcsTailBits;
        /// <summary>
        /// Excluded from XML, but still copied by Clone.
        /// </summary>
        [XmlIgnore]
        public int numberOfSamples;
        public bool frequencyHopping;
        public ushort packetSeparation;
        public uint sequenceStartTimeToFirstSymbol;
        public uint sequenceEndTimeAfterLastSymbol;
        public int packetScrambler;
        public int convolutionalEncoderRate;
        public int interleaver;
        public int conjugateSymmetricInput;
        public int timeSpreading;
        public byte timeFrequencyCode;
        public uint zppLength;

        /// <summary>
        /// This numbering is separate from SegmentDataSource's: here 1 means read from file, while
        /// SegmentDataSource.PN15CODE is also 1, so the two sets cannot be used in each other's
        /// place.
        /// </summary>
        public const int PAYLOAD_TYPE_USER_SPECIFIED = 0;
        public const int PAYLOAD_TYPE_READ_FROM_FILE = 1;
        public const int PAYLOAD_TYPE_ALT_1_AND_0 = 2;
        public const int PAYLOAD_TYPE_PSEUDO_RANDOM = 3;
        public const int PAYLOAD_TYPE_ALL_1 = 4;
        public const int PAYLOAD_TYPE_ALL_0 = 5;
        
        public const int PAYLOAD_FILE_SEND_MODE_SEND_UNTIL_DONE = 0;
        public const int PAYLOAD_FILE_SEND_MODE_REPEAT_FILE = 1;

        /// <summary>
        /// Separate numbering from MacHeader's constants: user-specified is 0 here but
        /// MacHeader.USERDEFINED is 1, and 0 there is DEFAULT.
        /// </summary>
        public const int MAC_HEADER_TYPE_USER_SPECIFIED = 0;
        public const int MAC_HEADER_TYPE_ALT_1_AND_0 = 1;
        public const int MAC_HEADER_TYPE_PSEUDO_RANDOM = 2;

        /// <summary>
        /// Same values as PACKETMODE_STANDARD and PACKETMODE_STREAMING; the named constructor
        /// stores STREAMING_PACKET into packetMode.
        /// </summary>
        public const int STANDARD_PACKET = 0;
        public const int STREAMING_PACKET = 1;

        /// <summary>
        /// These equal the entry counts of the static cover tables: 24 for the standard tables and
        /// 12 for the streaming tables.
        /// </summary>
        public const byte StandardCoverSequenceDefaultLength = 24;
        public const byte StreamingCoverSequenceDefaultLength = 12;

        public const int MODULATION_QPSK = 0;
        public const int MODULATION_DCM = 1;

        /// <summary>
        /// The named constructor writes 1.0 into every entry of all three bands: 3 × 122 = 366
        /// values.
        /// </summary>
        public const double subcarrier_attenuation_default_value = 1.0;
        public const int subcarrier_attenuation_mapBandMax = 3;
        public const int subcarrier_attenuation_mapSubCarrierMax = 122;

        /// <summary>
        /// Same 0 to 5 numbering as the CONVOLUTIONAL_ENCODER_RATE_* constants below.
        /// </summary>
        public const int ENCODE_RATE_DISABLED = 0;
        public const int ENCODE_RATE_1_3 = 1;
        public const int ENCODE_RATE_1_2 = 2;
        public const int ENCODE_RATE_5_8 = 3;
        public const int ENCODE_RATE_3_4 = 4;
        public const int ENCODE_RATE_11_32 = 5;

        public const int HOP_MODE_A = 0;
        public const int HOP_MODE_B = 1;
        public const int HOP_MODE_C = 2;

        public const int CHANNEL_NUMBER_9 = 0;
        public const int CHANNEL_NUMBER_10 = 1;
        public const int CHANNEL_NUMBER_11 = 2;
        public const int CHANNEL_NUMBER_12 = 3;

        public const int PACKETMODE_STANDARD = 0;
        public const int PACKETMODE_STREAMING = 1;

        /// <summary>
        /// Assigned by the named constructor together with the streaming packet mode.
        /// </summary>
        public const ushort PACKETSEPARATION_STREAMINGVALUE = 6;

        public const int PACKETSCRAMBLER_OFF = 0;
        public const int PACKETSCRAMBLER_SEED_00 = 1;
        public const int PACKETSCRAMBLER_SEED_01 = 2;
        public const int PACKETSCRAMBLER_SEED_10 = 3;
        public const int PACKETSCRAMBLER_SEED_11 = 4;

        public const int CONVOLUTIONAL_ENCODER_RATE_OFF = 0;
        public const int CONVOLUTIONAL_ENCODER_RATE_1_3 = 1;
        public const int CONVOLUTIONAL_ENCODER_RATE_1_2 = 2;
        public const int CONVOLUTIONAL_ENCODER_RATE_5_8 = 3;
        public const int CONVOLUTIONAL_ENCODER_RATE_3_4 = 4;
        public const int CONVOLUTIONAL_ENCODER_RATE_11_32 = 5;

        /// <summary>
        /// Private fields, so XmlSerializer skips them and a loaded sequence gets its flags from
        /// its constructor. BinaryFormatter does copy them, so a Clone keeps the source's state.
        /// </summary>
        private bool modified = false;
        private bool calculated = false;

        /// <summary>
        /// Required by XmlSerializer, which calls it and then overwrites the public fields from the
        /// XML. The band arrays it allocates stay zero-filled, not 1.0, and every scalar stays at
        /// its zero default. SetChanged makes a fresh object count as modified and not calculated.
        /// </summary>
        public Sequence() 
        {
            segmentDataSource = new SegmentDataSource();
            subCarrierAmplitude = new SubCarrierAmplitude();
            subCarrierAmplitude.subCarrierAmpMapBand0 = new double[subcarrier_attenuation_mapSubCarrierMax];
            subCarrierAmplitude.subCarrierAmpMapBand1 = new double[subcarrier_attenuation_mapSubCarrierMax];
            subCarrierAmplitude.subCarrierAmpMapBand2 = new double[subcarrier_attenuation_mapSubCarrierMax];
            macHeader = new MacHeader();
            preambleCoverSequence = new CoverSequence();
            SetChanged();
        }

        /// <summary>
        /// Builds a ready-to-use sequence with default values for a streaming packet at
        /// DATA_RATE_200 on CHANNEL_NUMBER_9; the type parameter becomes compliant.
        /// </summary>
        public Sequence(string name, bool type, string comment) 
        {
            this.name = name;
            this.compliant = type;
            this.comment = comment;

            segmentDataSource = new SegmentDataSource();
            segmentDataSource.type = SegmentDataSource.USERFILE;
            // Plain concatenation with no separator inserted between the projects path and the
            // file name.
            segmentDataSource.filename = ConfigData.appProjectsPath + ConfigData.wfCoreProjectMBOAPacketDataFilename;
            pNCodeSize = 15;
            pNCodeSeed = 21613;

            payloadDataRate = DATA_RATE_200;
            payloadDataLength = 40;

            subCarrierAmplitude = new SubCarrierAmplitude();
            subCarrierAmplitude.type = SubCarrierAmplitude.DEFAULT;
            subCarrierAmplitude.subCarrierAmpMapBand0 = new double[subcarrier_attenuation_mapSubCarrierMax];
            subCarrierAmplitude.subCarrierAmpMapBand1 = new double[subcarrier_attenuation_mapSubCarrierMax];
            subCarrierAmplitude.subCarrierAmpMapBand2 = new double[subcarrier_attenuation_mapSubCarrierMax];

            // Every subcarrier in every band starts at subcarrier_attenuation_default_value.
            for (int i = 0; i < subcarrier_attenuation_mapSubCarrierMax; i++)
            {
                subCarrierAmplitude.subCarrierAmpMapBand0[i] = subcarrier_attenuation_default_value;
                subCarrierAmplitude.subCarrierAmpMapBand1[i] = subcarrier_attenuation_default_value;
                subCarrierAmplitude.subCarrierAmpMapBand2[i] = subcarrier_attenuation_default_value;
            }
            subCarrierAmplitude.filename = "";

            packetMode = STREAMING_PACKET;
            sequenceTotalDataLength = 160;
            packetSeparation = PACKETSEPARATION_STREAMINGVALUE;

            macHeader = new MacHeader();
            macHeader.type = MacHeader.DEFAULT;
            macHeader.length = MacHeaderDefaultData.Length;
            // Cloned, so editing the header bytes cannot change the shared static default.
            macHeader.macHeaderData = (byte[])MacHeaderDefaultData.Clone();

            frequencyHopping = false;
            channelNumber = CHANNEL_NUMBER_9;
            sequenceStartTimeToFirstSymbol = 18;
            sequenceEndTimeAfterLastSymbol = 0;

            preambleCoverSequence = new CoverSequence();
            // These two assignments share the static arrays rather than copying them, and the two
            // Default arrays stay null. When compliant is false, UpdateDevelopmentParameters below
            // replaces all four with clones.
            preambleCoverSequence.syncSymbolsStandard = StandardCoverSequence1;
            preambleCoverSequence.syncSymbolsStreaming = StreamingCoverSequence1;

            preamblePattern = 1;
            ceSymbolsLength = 6;
            packetScrambler = PACKETSCRAMBLER_SEED_00;
            convolutionalEncoderRate = CONVOLUTIONAL_ENCODER_RATE_5_8;
            conjugateSymmetricInput = 1;
            timeFrequencyCode = 1;
            zppLength = 37;

            // Runs after every default above, so it overrides the encoder rate, the CE, ZPP, PLCP
            // and FCS values and the cover arrays, using the payloadDataRate and channelNumber set
            // above. preambleCoverSequence must already exist at this point.
            if (this.compliant == false)
                UpdateDevelopmentParameters();
            
            // Called last, after every nested part has been created, so the new sequence reports
            // modified and not calculated.
            SetChanged();
        }

        /// <summary>
        /// Marks the sequence and all four parts as modified and uncalculated. It dereferences
        /// every part, so it must run only after they exist.
        /// </summary>
        public void SetChanged()
        {
            modified = true;
            segmentDataSource.modified = true;
            subCarrierAmplitude.modified = true;
            macHeader.modified = true;
            preambleCoverSequence.modified = true;

            calculated = false;
            segmentDataSource.calculated = false;
            subCarrierAmplitude.calculated = false;
            macHeader.calculated = false;
            preambleCoverSequence.calculated = false;
        }

        /// <summary>
        /// A false argument does nothing, so this overload never clears flags.
        /// </summary>
        public void SetChanged(bool updateRequested)
        {
            if (updateRequested == true)
                SetChanged();
        }

        /// <summary>
        /// Clears every modified flag and sets every calculated flag. The two steps touch disjoint
        /// flags, so their order does not matter.
        /// </summary>
        public void ResetChanged()
        {
            ResetModified();
            SetCalculated();
        }

        public void ResetModified()
        {
            modified = false;
            segmentDataSource.modified = false;
            subCarrierAmplitude.modified = false;
            macHeader.modified = false;
            preambleCoverSequence.modified = false;
        }

        public void SetCalculated()
        {
            calculated = true;
            segmentDataSource.calculated = true;
            subCarrierAmplitude.calculated = true;
            macHeader.calculated = true;
            preambleCoverSequence.calculated = true;
        }

        /// <summary>
        /// True if any one of the five modified flags is set.
        /// </summary>
        public bool IsModified()
        {
            return (modified
                || segmentDataSource.modified
                || subCarrierAmplitude.modified
                || macHeader.modified
                || preambleCoverSequence.modified);
        }

        /// <summary>
        /// True only when all five calculated flags are set. Example: after ResetChanged, setting
        /// macHeader.modified alone makes IsModified true while IsCalculated stays true, because
        /// only SetChanged clears calculated flags.
        /// </summary>
        public bool IsCalculated()
        {
            return (calculated
                && segmentDataSource.calculated
                && subCarrierAmplitude.calculated
                && macHeader.calculated
                && preambleCoverSequence.calculated);
        }

        /// <summary>
        /// Derives the coding parameters from payloadDataRate and the channel-dependent preamble
        /// values from channelNumber, and resets the remaining development values to fixed numbers.
        /// It writes into preambleCoverSequence, which must exist.
        /// </summary>
        public void UpdateDevelopmentParameters() 
        {
            // Define Coding Rate Dependant Parameters
            switch(payloadDataRate) 
            {
                // The two lowest rates use 100 coded bits per symbol with conjugate symmetry off.
                // Every other rate uses 200 with it on; for example, DATA_RATE_110 gives encoder
                // rate 11/32, timeSpreading 0, conjugateSymmetricInput 1 and 200 coded bits.
                case DATA_RATE_53_3:
                    convolutionalEncoderRate = CONVOLUTIONAL_ENCODER_RATE_1_3;
                    timeSpreading = 0;
                    conjugateSymmetricInput = 0;
                    coded_bits_per_symbol = 100;
                    break;
                case DATA_RATE_80:
                    convolutionalEncoderRate = CONVOLUTIONAL_ENCODER_RATE_1_2;
                    timeSpreading = 0;
                    conjugateSymmetricInput = 0;
                    coded_bits_per_symbol = 100;
                    break;
                case DATA_RATE_110:
                    convolutionalEncoderRate = CONVOLUTIONAL_ENCODER_RATE_11_32;
                    timeSpreading = 0;
                    conjugateSymmetricInput = 1;
                    coded_bits_per_symbol = 200;
                    break;
                case DATA_RATE_160:
                    convolutionalEncoderRate = CONVOLUTIONAL_ENCODER_RATE_1_2;
                    timeSpreading = 0;
                    conjugateSymmetricInput = 1;
                    coded_bits_per_symbol = 200;
                    break;
                case DATA_RATE_200:
                    convolutionalEncoderRate = CONVOLUTIONAL_ENCODER_RATE_5_8;
                    timeSpreading = 0;
                    conjugateSymmetricInput = 1;
                    coded_bits_per_symbol = 200;
                    break;
                // Time spreading is off for rates up to DATA_RATE_200 and on from DATA_RATE_320
                // upward, including the default branch.
                case DATA_RATE_320:
                    convolutionalEncoderRate = CONVOLUTIONAL_ENCODER_RATE_1_2;
                    timeSpreading = 1;
                    conjugateSymmetricInput = 1;
                    coded_bits_per_symbol = 200;
                    break;
                case DATA_RATE_400:
                    convolutionalEncoderRate = CONVOLUTIONAL_ENCODER_RATE_5_8;
                    timeSpreading = 1;
                    conjugateSymmetricInput = 1;
                    coded_bits_per_symbol = 200;
                    break;
                // Reached by DATA_RATE_480 and by any payloadDataRate outside 0 to 6.
                default:
                    convolutionalEncoderRate = CONVOLUTIONAL_ENCODER_RATE_3_4;
                    timeSpreading = 1;
                    conjugateSymmetricInput = 1;
                    coded_bits_per_symbol = 200;
                    break;
            }

            // Define Other Development Parameters
            ceSymbolsLength = 6;
            // These values are set regardless of rate and channel. ceSymbolsLength and zppLength
            // repeat the named constructor's values, while plcpHeaderLength and fcsTailBits become
            // 0.
            plcpHeaderLength = 0;
            zppLength = 37;
            fcsTailBits = 0;
            packetScrambler = PACKETSCRAMBLER_SEED_00;
            interleaver = CONVOLUTIONAL_ENCODER_RATE_OFF;
            // Set to DEFAULT because the arrays assigned below are the default tables themselves.
            preambleCoverSequence.type = CoverSequence.DEFAULT;

            // Define Channel Number Dependant Parameters
            switch(channelNumber) 
            {
                // Each channel index n sets timeFrequencyCode and preamblePattern to n + 1, so
                // CHANNEL_NUMBER_10 (1) gives 2. Every array is a separate clone, so editing the
                // current sequence changes neither the Default copy nor the static table.
                case CHANNEL_NUMBER_9:
                    timeFrequencyCode = 1;
                    preamblePattern = 1;
                    preambleCoverSequence.syncSymbolsStandard = (int[])StandardCoverSequence1.Clone();
                    preambleCoverSequence.syncSymbolsStandardDefault = (int[])StandardCoverSequence1.Clone();
                    preambleCoverSequence.syncSymbolsStreaming = (int[])StreamingCoverSequence1.Clone();
                    preambleCoverSequence.syncSymbolsStreamingDefault = (int[])StreamingCoverSequence1.Clone();
                    break;
                case CHANNEL_NUMBER_10:
                    timeFrequencyCode = 2;
                    preamblePattern = 2;
                    preambleCoverSequence.syncSymbolsStandard = (int[])StandardCoverSequence1.Clone();
                    preambleCoverSequence.syncSymbolsStandardDefault = (int[])StandardCoverSequence1.Clone();
                    preambleCoverSequence.syncSymbolsStreaming = (int[])StreamingCoverSequence1.Clone();
                    preambleCoverSequence.syncSymbolsStreamingDefault = (int[])StreamingCoverSequence1.Clone();
                    break;
                case CHANNEL_NUMBER_11:
                    timeFrequencyCode = 3;
                    preamblePattern = 3;
                    preambleCoverSequence.syncSymbolsStandard = (int[])StandardCoverSequence2.Clone();
                    preambleCoverSequence.syncSymbolsStandardDefault = (int[])StandardCoverSequence2.Clone();
                    preambleCoverSequence.syncSymbolsStreaming = (int[])StreamingCoverSequence2.Clone();
                    preambleCoverSequence.syncSymbolsStreamingDefault = (int[])StreamingCoverSequence2.Clone();
                    break;
                // Covers CHANNEL_NUMBER_12 and any out-of-range channelNumber.
                default:
                    timeFrequencyCode = 4;
                    preamblePattern = 4;
                    preambleCoverSequence.syncSymbolsStandard = (int[])StandardCoverSequence2.Clone();
                    preambleCoverSequence.syncSymbolsStandardDefault = (int[])StandardCoverSequence2.Clone();
                    preambleCoverSequence.syncSymbolsStreaming = (int[])StreamingCoverSequence2.Clone();
                    preambleCoverSequence.syncSymbolsStreamingDefault = (int[])StreamingCoverSequence2.Clone();
                    break;
            }
        }


        /// <summary>
        /// Deep copy through a binary serialization round trip, covering nested objects, arrays,
        /// [XmlIgnore] fields and the private flags. Returns null if anything fails, so callers
        /// must check the result.
        /// </summary>
        public Sequence Clone()
        {
            Sequence sequence = null;
            try
            {
                // 15000 is only the starting capacity; the stream grows if the serialized object
                // is larger.
                MemoryStream ms = new MemoryStream(15000);

                // Serialize object to memory stream.
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Serialize(ms, this);
                // Rewinds to the start; without this, Deserialize would read from the end of the
                // stream, throw, and the method would return null.
                ms.Position = 0;

                // Deserialize a copy of the original into a new object
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf2 = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                sequence = (Sequence)bf2.Deserialize(ms);
                ms.Close();
            }
            catch
            {
            }
            return sequence;
        }

        /// <summary>
        /// name is set before saving, so the XML records the segment name. It stays changed on this
        /// object even if the save fails. The file is at appProjectsPath + segmentName +
        /// ".Segment".
        /// </summary>
        public bool SaveToSegmentFile(string segmentName)
        {
            string filename = ConfigData.appProjectsPath + segmentName + ".Segment";
            this.name = segmentName;
            return Save(filename);
        }

        /// <summary>
        /// Returns a new Sequence built from the file and leaves this object untouched; the caller
        /// must use the return value, which is null on failure.
        /// </summary>
        public Sequence RestoreFromSegmentFile(string segmentName) 
        {
            string filename = ConfigData.appProjectsPath + segmentName + ".Segment";
            return Restore(filename);
        }

        /// <summary>
        /// Returns null, after showing a message box, when the file does not exist or cannot be
        /// read.
        /// </summary>
        public Sequence Restore( String filename ) 
        {
            Sequence retVal = null;

            try 
            {
                if ( System.IO.File.Exists( filename ) ) 
                {
                    FileStream rf = new FileStream(filename, FileMode.Open, FileAccess.Read); 
                    // The stream overload shows its own message and returns null on a parse error,
                    // so no exception reaches this method's catch in that case.
                    retVal = Restore( rf );
                    rf.Close();
                } 
                else 
                {
                    MessageBox.Show("Could not find file: \n\n" + filename);
                }
            } 
            catch (Exception) 
            {
                MessageBox.Show("Error Reading Segment");
            }

            return retVal;
        }

        /// <summary>
        /// The default namespace must match the one used by Save(Stream), or deserialization fails.
        /// The object is built through the parameterless constructor, so its flags start as
        /// modified and not calculated.
        /// </summary>
        public Sequence Restore( System.IO.Stream rf ) 
        {
            Sequence retVal = null;

            try 
            {
                XmlSerializer xs = new XmlSerializer( typeof(Sequence), "Multiband_OFDM_UWB" );
                System.IO.TextReader rs = new System.IO.StreamReader( rf );
                retVal = (Sequence)xs.Deserialize( rs );
                // Closing the reader also closes rf; the caller's later rf.Close() is then a
                // harmless second close.
                rs.Close();
            } 
            catch (Exception) 
            {
                MessageBox.Show("Error Reading Segment");
            }
            return retVal;
        }

        /// <summary>
        /// FileMode.Create truncates an existing file, so a failed serialization can leave it empty
        /// or partly written. Returns false after showing a message on any error.
        /// </summary>
        public bool Save( string filename ) 
        {
            try 
            {
                FileStream sf = new FileStream(filename, FileMode.Create, FileAccess.Write );
                bool retVal = Save( sf );
                sf.Close();
                return retVal;
            }
            catch (Exception) 
            {
                MessageBox.Show("Error Writing Segment");
            }
            return false;
        }

        /// <summary>
        /// Writes every public field not marked [XmlIgnore], including the four nested parts.
        /// Closing the writer flushes it and closes sf. Returns true only when Serialize completes.
        /// </summary>
        public bool Save( System.IO.Stream sf ) 
        {
            try 
            {
                XmlSerializer xs = new XmlSerializer( typeof(Sequence), "Multiband_OFDM_UWB" );
                System.IO.TextWriter ws = new System.IO.StreamWriter( sf );
                xs.Serialize( ws, this );
                ws.Close();
                return true;
            }
            catch (Exception) 
            {
                MessageBox.Show("Error Writing Segment");
            }
            return false;
        }

        /// <summary>
        /// Writes the [XmlIgnore] fields as key=value lines in a fixed order, with arrays as
        /// space-separated values and booleans as 1 or 0. Most keys repeat the field names, except
        /// dead_time_before_1st_repeat and subcarrier_attenuation_map_0 to _2. The writer is left
        /// open for the caller.
        /// </summary>
        public void writeWfCoreText(StreamWriter sw)
        {
            sw.WriteLine("start_sequence_number=" + this.start_sequence_number.ToString());
            sw.WriteLine("number_repeats=" + this.number_repeats.ToString());
            sw.WriteLine("dead_time_before_1st_repeat=" + this.dead_time_before_first_repeat.ToString());
            sw.WriteLine("dead_time_between_repeats=" + this.dead_time_between_repeats.ToString());
            sw.WriteLine("dead_time_after_last_repeat=" + this.dead_time_after_last_repeat.ToString());
            sw.WriteLine("data_rate=" + this.data_rate.ToString());
            sw.WriteLine("number_ce_symbols=" + this.number_ce_symbols.ToString());
            sw.WriteLine("number_packet_and_frame_sync_symbols_standard=" + this.number_packet_and_frame_sync_symbols_standard.ToString());
            sw.WriteLine("number_packet_and_frame_sync_symbols_streaming=" + this.number_packet_and_frame_sync_symbols_streaming.ToString());
            sw.WriteLine("number_plcp_header_symbols=" + this.number_plcp_header_symbols.ToString());
            sw.WriteLine("number_payload_fcs_bits=" + this.number_payload_fcs_bits.ToString());
            sw.WriteLine("number_payload_tail_bits=" + this.number_payload_tail_bits.ToString());
            sw.WriteLine("payload_gen_method=" + this.payload_gen_method.ToString());
            // A null seed writes length 0 and an empty value. Otherwise the length is the array's
            // own length; for example, bytes {1, 171} give "payload_pn_code_length=2" and
            // "payload_pn_code_seed=01 AB ".
            if (this.payload_pn_code_seed == null)
            {
                sw.WriteLine("payload_pn_code_length=0");
                sw.WriteLine("payload_pn_code_seed=");
            }
            else
            {
                sw.WriteLine("payload_pn_code_length=" + this.payload_pn_code_seed.GetLength(0));
                sw.Write("payload_pn_code_seed=");
                foreach (byte b in this.payload_pn_code_seed)
                    sw.Write(b.ToString("X2") + " ");
                sw.WriteLine();
            }
            sw.WriteLine("payload_filename=" + this.payload_filename);
            sw.WriteLine("payload_length_per_packet=" + this.payload_length_per_packet.ToString());
            sw.WriteLine("payload_file_send_mode=" + this.payload_file_send_mode.ToString());
            // When the array is non-null, its bytes are printed in full, but total_payload_length
            // comes from the field, not from payload_data.Length.
            if (this.payload_data == null)
            {
                sw.WriteLine("total_payload_length=0");
                sw.WriteLine("payload_data=");
            }
            else
            {
                sw.WriteLine("total_payload_length=" + this.total_payload_length.ToString());
                sw.Write("payload_data=");
                foreach (byte b in this.payload_data)
                    sw.Write(b.ToString("X2") + " ");
                sw.WriteLine();
            }
            sw.WriteLine("mac_header_gen_method=" + this.mac_header_gen_method.ToString());
            // Written from the field whether or not mac_header_data is null.
            sw.WriteLine("mac_header_length=" + this.mac_header_length.ToString());
            if (this.mac_header_data == null)
            {
                sw.WriteLine("mac_header_data=");
            }
            else
            {
                sw.Write("mac_header_data=");
                // Each byte is widened to int; X2 still gives two hex digits for every value from
                // 0 to 255.
                foreach (int b in this.mac_header_data)
                    sw.Write(b.ToString("X2") + " ");
                sw.WriteLine();
            }
            sw.WriteLine("output_scale=" + this.output_scale.ToString());
            sw.WriteLine("standard_vs_streaming=" + this.standard_vs_streaming.ToString());
            sw.WriteLine("scrambler_seed=" + this.scrambler_seed.ToString());
            sw.WriteLine("preamble_pattern=" + this.preamble_pattern.ToString());
            if (this.standard_cover_sequence == null)
            {
                sw.WriteLine("standard_cover_sequence=");
            }
            else
            {
                sw.Write("standard_cover_sequence=");
                // Plain decimal integers with a space after each; for example, {1, -1} gives "1 -1
                // ".
                foreach (int i in this.standard_cover_sequence)
                    sw.Write(i.ToString() + " ");
                sw.WriteLine();
            }
            if (this.streaming_cover_sequence == null)
            {
                sw.WriteLine("streaming_cover_sequence=");
            }
            else
            {
                sw.Write("streaming_cover_sequence=");
                foreach (int i in this.streaming_cover_sequence)
                    sw.Write(i.ToString() + " ");
                sw.WriteLine();
            }
            sw.WriteLine("scrambler_enabled=" + (this.scrambler_enabled == true ? "1" : "0"));
            sw.WriteLine("interleaver_enabled=" + (this.interleaver_enabled == true ? "1" : "0"));
            sw.WriteLine("modulation=" + this.modulation.ToString());
            sw.WriteLine("cp_length=" + this.cp_length.ToString());
            sw.WriteLine("gi_length=" + this.gi_length.ToString());
            sw.Write("time_frequency_code=");
            // D1 prints each byte as a decimal with at least one digit; for example, 3 gives "3"
            // and 12 gives "12".
            foreach (byte b in this.time_frequency_code)
                sw.Write(b.ToString("D1") + " ");
            sw.WriteLine();
            sw.WriteLine("time_frequency_code_index=" + this.time_frequency_code_index.ToString());
            sw.WriteLine("hop_mode=" + this.hop_mode.ToString());
            // Only band0 is tested; when it is non-null, all three bands are printed with 122
            // entries each.
            if (this.subcarrier_attenuation_map_band0 == null)
            {
                sw.WriteLine("subcarrier_attenuation_map_0=");
                sw.WriteLine("subcarrier_attenuation_map_1=");
                sw.WriteLine("subcarrier_attenuation_map_2=");
            }
            else
            {
                sw.Write("subcarrier_attenuation_map_0=");
                // F3 gives three decimals in the current culture's format; for example, 1.0 gives
                // "1.000".
                for (int i = 0; i < Sequence.subcarrier_attenuation_mapSubCarrierMax; i++)
                    sw.Write(this.subcarrier_attenuation_map_band0[i].ToString("F3") + " ");
                sw.WriteLine();
                sw.Write("subcarrier_attenuation_map_1=");
                for (int i = 0; i < Sequence.subcarrier_attenuation_mapSubCarrierMax; i++)
                    sw.Write(this.subcarrier_attenuation_map_band1[i].ToString("F3") + " ");
                sw.WriteLine();
                sw.Write("subcarrier_attenuation_map_2=");
                for (int i = 0; i < Sequence.subcarrier_attenuation_mapSubCarrierMax; i++)
                    sw.Write(this.subcarrier_attenuation_map_band2[i].ToString("F3") + " ");
                sw.WriteLine();
            }
            sw.WriteLine("time_spread_factor=" + this.time_spread_factor.ToString());
            sw.WriteLine("coding_rate=" + this.coding_rate.ToString());
            sw.WriteLine("coded_bits_per_symbol=" + this.coded_bits_per_symbol.ToString());
            sw.WriteLine("conjugate_symmetric=" + (this.conjugate_symmetric == true ? "1" : "0"));
            // Each of these booleans is written as "1" for true and "0" for false, matching the
            // other flag lines above.
            sw.WriteLine("packet_in_burst=" + (this.packet_in_burst == true ? "1" : "0"));
        }
    }
}
