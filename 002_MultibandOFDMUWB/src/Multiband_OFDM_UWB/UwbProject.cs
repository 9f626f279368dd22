/*
 * Holds the waveform project for a multiband OFDM UWB signal generator, plus two property-grid
 * converters and a small quick-setup store. All project settings live in static fields, so every
 * UwbProject instance reads and writes the same ARB, PSG, corrections, impairments and engine
 * configuration. To produce a waveform, Calculate or CalculateSize runs Update to copy each
 * segment's user-facing choices into engine fields, writes the engine project file, calls the
 * native library and then parses its response file into sample counts, power, crest factor and
 * duty cycle. Modified and calculated flags on the project and its parts decide when a
 * recalculation is needed. Projects and quick setups persist as XML through a versioned wrapper
 * type.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Agilent.BasebandStudio.Runtime;
using Agilent.BasebandStudio.Framework;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.ComponentModel;

namespace Multiband_OFDM_UWB
{
	#region voltsUnitsConverter class
	// ==========================================
	// class voltsUnitsConverter
	// ==========================================
	// This class is a converter that can be used by the property grabber controls.
	// It can convert a single precision value into a formatted string represented in volts and vice-versa.
	// The strings should have he volts units appended, either mV, or V.
	// For example the string 100mV would get converted to a value of .1, and 1.5V would get converted
	// to a value of 1.5.
	internal class voltsUnitsConverter : SingleConverter
	{
		// ConvertTo method
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) 
		{
			// Only a Single going to a string is formatted here; any other pairing goes to the
			// base SingleConverter. The culture argument is not used, so ToString follows the
			// current thread culture.
			if (destType == typeof(string) && value is Single )
			{
				System.Single voltage = (System.Single)value;

				// If voltage levels is greater than one Volt, then display it as volts.
				if(Math.Abs(voltage) >= 1.0f)
				{
					// Magnitudes of 1 or more, negative ones included, are shown unscaled: 1.5
					// becomes "1.5 Volts" and -2 becomes "-2 Volts".
					return voltage.ToString() + " Volts";
				}
				// Else display the voltage as mV.
				else
				{
					// Values under 1 in magnitude are scaled by 1000: 0.1 becomes "100 mV" and
					// -0.5 becomes "-500 mV".
					return ( voltage * 1000.0f ).ToString() + " mV";
				}
			}
			return base.ConvertTo (context, culture, value, destType);
		}

		// ConvertFrom method
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Parsing tries "mV" first, because a plain "V" search would also match the V inside
			// "mV" and skip the divide by 1000.
			if (value is string)
			{
				string delimit = (string)value;
				System.Text.RegularExpressions.Match m;

				// First see if there is a mV
				m = System.Text.RegularExpressions.Regex.Match(delimit, "mV", RegexOptions.IgnoreCase );

				// Match.Index is 0 both when there is no match and when the unit is the first
				// character, so only a unit that follows some text counts. For "100 mV" the index
				// is 4, the substring is "100 ", and Convert.ToSingle accepts the trailing space,
				// giving 0.1.
				if(m.Index > 0)
				{
					delimit = delimit.Substring(0, m.Index);
					return (System.Convert.ToSingle(delimit) / 1000.0f );
				}

				// Then see if there is a V
				m = System.Text.RegularExpressions.Regex.Match(delimit, "V", RegexOptions.IgnoreCase );

				// "1.5 Volts" has no "mV", but "V" matches at index 4. "1.5 " then converts to
				// 1.5, so strings made by ConvertTo parse back to the same value.
				if(m.Index > 0)
				{
					delimit = delimit.Substring(0, m.Index);
					return System.Convert.ToSingle(delimit);
				}

				// Else assume it is just a numeric single value
				else
				{
					// A string with no unit after a number, such as "0.25", is read as volts with
					// no scaling.
					return System.Convert.ToSingle(value);
				}
			}
			// Non-string inputs use the standard Single conversion.
			return base.ConvertFrom(context, culture, value); 
		}
	}
	#endregion

	#region percentUnitsConverter class
	// ==========================================
	// class percentUnitsConverter
	// ==========================================
	// This class is a converter that can be used by the property grabber controls.
	// It can convert a single precision value into a formatted string represented in percent and vice-versa.
	// The strings should have the percent sign appended.
	// For example the string 50% would get converted to a value of 50.
	internal class percentUnitsConverter : SingleConverter
	{
		// ConvertTo method
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) 
		{
			// The value is shown as it is, with no scaling, so 50 is shown as "50 %" and not as
			// 0.5.
			if (destType == typeof(string) && value is Single )
			{
				System.Single percentage = (System.Single)value;

				return percentage.ToString() + " %";
			}
			return base.ConvertTo (context, culture, value, destType);
		}

		// ConvertFrom method
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Parsing follows the same idea as the volts converter: the text before a "%" that is
			// not the first character is converted.
			if (value is string)
			{
				string delimit = (string)value;
				System.Text.RegularExpressions.Match m;

				// First see if there is a percent sign
				m = System.Text.RegularExpressions.Regex.Match(delimit, "%", RegexOptions.IgnoreCase );

				// For "50 %" the match is at index 3, and "50 " converts to 50. A string that
				// starts with "%", or has no "%", takes the plain-number branch.
				if(m.Index > 0)
				{
					delimit = delimit.Substring(0, m.Index);
					return System.Convert.ToSingle(delimit);
				}

				// Else assume it is just a numeric single value
				else
				{
					// This branch converts the whole string, so a bare number such as "75" gives
					// 75.
					return System.Convert.ToSingle(value);
				}
			}
			return base.ConvertFrom(context, culture, value); 
		}
	}
	#endregion

	#region UserData class
	// ==========================================
	// class UserData
	// ==========================================
	/// <summary>
	/// Summary description for UserData.
	/// </summary>
	public class UserData
	{
		// Variables
		public static ArrayList userQuickSetupList;

		// This class is used to store quicksetups
		public class UserQuickSetupEntry
		{
			/// <summary>
			/// Display name of a saved quick setup.
			/// </summary>
			public string name;
			/// <summary>
			/// Free-text description shown alongside the name. Both fields are public so
			/// XmlSerializer can write them.
			/// </summary>
			public string comment;

			/// <summary>
			/// The parameterless constructor that XmlSerializer needs. It sets both fields to empty
			/// strings rather than null.
			/// </summary>
			public UserQuickSetupEntry()
			{
				this.name = "";
				this.comment = "";
			}
			public UserQuickSetupEntry(string n, string c)
			{
				this.name = n;
				this.comment = c;
			}
		}

		// Constructor
		public UserData()
		{
			// Building a UserData object touches the store file at once, so construction can
			// create the file or show an error box.
			Restore();
		}

		/// <summary>
		/// Works on a fixed relative file name, which is resolved against the process's current
		/// working directory. If the file is absent, Save is called so that it exists afterwards.
		/// </summary>
		public void Restore()
		{
			// I/O failures are reported in a message box and are not thrown, so callers never see
			// an exception from here.
			try
			{
				// If the UserData file exists, restore from it
				if(File.Exists("Multiband OFDM UWB.UserData"))
				{
					FileStream fs = new FileStream("Multiband OFDM UWB.UserData", FileMode.Open);

					fs.Close();
				}
				// Else save the default user data into the UserData file
				else
				{
					Save();
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());				
			}
		}

		/// <summary>
		/// FileMode.Create makes the file or truncates an existing one to zero length.
		/// </summary>
		public void Save()
		{
			try
			{
				// Opened without a using block. An exception before Close leaves the stream to the
				// garbage collector.
				FileStream fs = new FileStream("Multiband OFDM UWB.UserData", FileMode.Create);
				XmlSerializer xmlSerializer;

				xmlSerializer = new XmlSerializer(typeof(UserQuickSetupEntry));

				fs.Close();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
			}
		}
	}
	#endregion

	#region UwbProject class
	// ======================================
	// class UwbProject
	// ======================================
	/// <summary>
	/// Summary description for UwbProject.
	/// </summary>
	internal class UwbProject
	{
// WFM Core Interop begins here
#region WFM Core Interop
		// ==== import c library functions ====
		[DllImport("WFCore_DLL.dll", CharSet=CharSet.Auto, CallingConvention=CallingConvention.StdCall)]
		public static extern void projectCalc([MarshalAs(UnmanagedType.LPStr)]string s,SSUWB_Callback callback);

		/// <summary>
		/// Sizing counterpart of projectCalc. It takes the same project-file path and progress
		/// callback, and CalculateSize pairs it with ReadCalculateResponses(true). The LPStr
		/// marshaling passes the path as an ANSI string whatever CharSet says.
		/// </summary>
		[DllImport("WFCore_DLL.Dll", CharSet=CharSet.Auto, CallingConvention=CallingConvention.StdCall)]
		public static extern void projectCalcSize([MarshalAs(UnmanagedType.LPStr)]string s,SSUWB_Callback callback);

		// ==== delegate for callback function ====
		public delegate void SSUWB_Callback(int total, int complete, bool finished);
#endregion
		/// <summary>
		/// These values are stored in frequencyBandSymbolSelection and copied unchanged into each
		/// segment's hop_mode by Update.
		/// </summary>
		public const int FREQUENCYBAND_ALL = 0;
		public const int FREQUENCYBAND_SINGLE = 1;
		public const int FREQUENCYBAND_SINGLEALLPAYLOAD = 2;

		/// <summary>
		/// Every setting is static, so all UwbProject instances and the Report and property classes
		/// share one project state.
		/// </summary>
		public static string name;
		public static string destFilename;
		public static bool scaling;
		public static float scalingFactor;
		public static bool crestFactorMode;
		public static float autoCrestFactor;
		public static float manualCrestFactor;
		public static bool mirrorSpectrum;
		public static int frequencyBandSymbolSelection;

		// Basic Arb/PSG setup info
		public static UwbProjectArb Arb;
		public static UwbProjectPsg Psg;
		public static UwbProjectCorrections Toolkit;
		public static UwbProjectImpairments Impairments;

        public static WfCoreProject WfCore;

		/// <summary>
		/// Filled by ReadCalculateResponses from the engine's response file. They are reset to 0
		/// before each read and again whenever a read fails.
		/// </summary>
		public static int totalSamples;
		public static int totalActiveSamples;
		public static float calculatedAveragePower;

		/// <summary>
		/// modified and calculated track this object's own top-level settings. modifiedAll and
		/// calculatedAll are project-wide overrides that the All methods combine with the flags of
		/// the sub-objects.
		/// </summary>
		private static bool modified;
		private static bool calculated;
		private static bool modifiedAll;
		private static bool calculatedAll;

		/// <summary>
		/// This constructor creates the shared sub-objects only on first use, with minimal PSG
		/// pulse settings. Later instances reuse the existing state untouched.
		/// </summary>
		public UwbProject()
		{
			// Check to see if it's ever been setup before
			if(UwbProject.Arb == null)
			{
				UwbProject.Arb = new UwbProjectArb();
				UwbProject.Psg = new UwbProjectPsg();
				UwbProject.Psg.pulseModeOn = false;
				UwbProject.Psg.autoDutyCycle = false;
				UwbProject.Psg.packetDutyCycle = 0.0f;
				UwbProject.Toolkit = new UwbProjectCorrections();
				UwbProject.Impairments = new UwbProjectImpairments();
				UwbProject.WfCore = new WfCoreProject();

				// This makes IsCalculatedAll return false, so the first Calculate call really runs
				// the engine.
				SetChangedAll();
			}
		}

		/// <summary>
		/// Creates the shared sub-objects if needed and then always overwrites every setting with
		/// defaults. Constructing with a name therefore resets any project already loaded.
		/// </summary>
		public UwbProject( string name)
		{
			// Check to see if it's ever been setup before
			if(UwbProject.Arb == null)
			{
				UwbProject.Arb = new UwbProjectArb();
				UwbProject.Psg = new UwbProjectPsg();
				UwbProject.Toolkit = new UwbProjectCorrections();
				UwbProject.Impairments = new UwbProjectImpairments();
                UwbProject.WfCore = new WfCoreProject();
			}

			// Setup the default info for ARB fields
			UwbProject.Arb.runMode = UwbProjectArb.RunModeType.Continuous;
			UwbProject.Arb.maxAmplitude = 1.6f;
			UwbProject.Arb.sampleClockRate = 960.0;
			UwbProject.Arb.sampleClockSource = UwbProjectArb.SampleClockSourceType.Internal;
			UwbProject.Arb.extRecontructionFilter = UwbProjectArb.EXTRECONSRUCTIONFILTER_BLP_450;
			UwbProject.Arb.customFilterBandwidth = 450.0;

			// Setup the default info for PSG fields
			UwbProject.Psg.powerLevel = -14.0f;
			UwbProject.Psg.carrierFrequency = 3432.0;
			UwbProject.Psg.powerLevelOffset = 0.0f;
			UwbProject.Psg.carrierFrequencyOffset = 0.0f;
			UwbProject.Psg.alcOn = true;
			UwbProject.Psg.alcBandwidth = UwbProjectPsg.AlcBandwidthType.BW_100_Hz;
			UwbProject.Psg.attenuationHold = true;
			UwbProject.Psg.attenuation = 10.0f;
			UwbProject.Psg.alcLevel = -4.0f;
			UwbProject.Psg.powerSearchMode = UwbProjectPsg.PowerSearchModeType.Manual;
			UwbProject.Psg.powerSearchReference = UwbProjectPsg.PowerSearchReferenceType.Mod;
			UwbProject.Psg.powerSearchRfDuring = UwbProjectPsg.PowerSearchRfDuringType.Minimum;
			UwbProject.Psg.outputRfOn = true;
			UwbProject.Psg.outputModOn = true;
			UwbProject.Psg.iqEnable = true;
			UwbProject.Psg.iqInputs = UwbProjectPsg.IqInputsType.External_Wideband;
			UwbProject.Psg.iqAdjustmentEnable = false;
			UwbProject.Psg.iOffset = 0.0f;
			UwbProject.Psg.qOffset = 0.0f;
			UwbProject.Psg.iqSkew = 0;

			// Setup the default info for the Toolkit fields
			UwbProject.Toolkit.corrections = true;
			UwbProject.Toolkit.autoGenerateCorrection = true;
			UwbProject.Toolkit.optimizeCorrections = UwbProjectCorrections.OptimizeCorrectionsType.Accuracy;
			UwbProject.Toolkit.customCorrectionPoints = 200;
			UwbProject.Toolkit.psaDisplayDisable = false;
			UwbProject.Toolkit.signalBandwidth = 600.0;

			// Setup the default info for the Impairments fields
			UwbProject.Impairments.iQAmplitudeImbalance = 1.0f;
			UwbProject.Impairments.iQPhaseSkew = 0.0f;
			UwbProject.Impairments.frequencyError = 0.0f;

			// Setup the defaults for WfCore project fields
			UwbProject.WfCore.version = WfCoreProject.DEFAULT_VERSION;
			UwbProject.WfCore.project = WfCoreProject.DEFAULT_PROJECT;
			UwbProject.WfCore.output_filename = ConfigData.appTempPath + ConfigData.wfCoreProjectOutputFilename;
			UwbProject.WfCore.marker_output_filename = ConfigData.appTempPath + ConfigData.wfCoreProjectMarkerOutputFilename;
			UwbProject.WfCore.response_filename = ConfigData.appTempPath + ConfigData.wfCoreProjectResponseFilename;
			// Engine sampling defaults. Sequence timing dead times start at zero, and the IQ
			// defaults of 1.0 amplitude and 0.0 phase are neutral.
			UwbProject.WfCore.fft_order = 9;
			UwbProject.WfCore.upsample_factor = 5;
			UwbProject.WfCore.downsample_factor = 11;
			UwbProject.WfCore.dead_time_before_1st_seq = 0;
			UwbProject.WfCore.dead_time_after_last_seq = 0;
			UwbProject.WfCore.dead_time_between_seqs = 0;
			UwbProject.WfCore.iq_phase_scew = 0.0f;
			UwbProject.WfCore.iq_amplitude_imbalance = 1.0f;

			// The exact project name picks the first segment. Any other name, including null, gets
			// a generic default segment.
			if( name == "MB OFDM Spec Example Packet in Waveform" )
			{
				UwbProject.WfCore.AddSequence( "MBOA Example Burst", true, "MBOA example packet in streaming mode burst");
			}
			else
			{
				UwbProject.WfCore.AddSequence( "Default Segment", true, " ");
			}

			// Init static variables for UwbProject project
			UwbProject.name = name;
			UwbProject.destFilename = "MB_OFDM_SpecEx1";
			UwbProject.scaling = true;
			UwbProject.scalingFactor = 0.0061f;
			UwbProject.crestFactorMode = false;
			UwbProject.manualCrestFactor = 12.5f;
			UwbProject.autoCrestFactor = 12.6f;
			UwbProject.mirrorSpectrum = false;
			UwbProject.frequencyBandSymbolSelection = 0;

			// Init Wfm Core Project static variables
			UwbProject.Psg.pulseModeOn = false;
			UwbProject.Psg.autoDutyCycle = true;
			UwbProject.Psg.packetDutyCycle = -0.8218676f;

			// This means all setters have recalculate=true
			SetChangedAll();
		}

		// ==========================================
		// This group of test tells whether to recalculate or not
		public static void SetChanged()
		{
			// Marks this object as edited and as needing a recalculation. The order of the two
			// calls does not matter, since they touch different flags.
			SetModified();
			ResetCalculated();
		}

		/// <summary>
		/// Convenience overload for setters that take a flag. Passing false leaves both flags
		/// unchanged.
		/// </summary>
		public static void SetChanged(bool updateRequested)
		{
			if( updateRequested == true )
			{
				SetChanged();
			}
		}

		/// <summary>
		/// The opposite of SetChanged: this marks the top-level settings as saved and as up to
		/// date.
		/// </summary>
		public static void ResetChanged()
		{
			ResetModified();
			SetCalculated();
		}

		public static void SetModified()
		{
			modified = true;
		}

		public static void ResetModified()
		{
			modified = false;
		}

		public static void SetCalculated()
		{
			calculated = true;
		}

		public static void ResetCalculated()
		{
			calculated = false;
		}

		public static bool IsModified()
		{
			return modified;
		}

		public static bool IsCalculated()
		{
			return calculated;
		}
		// ==========================================

		public static void SetChangedAll()
		{
			// Each part's ResetChanged clears its modified flag and marks it calculated, but
			// calculatedAll is then forced to false. The result is "nothing unsaved, but the
			// project must be recalculated". Restore and both constructors rely on this.
			ResetChanged();
			UwbProject.Arb.ResetChanged();
			UwbProject.Psg.ResetChanged();
			UwbProject.Toolkit.ResetChanged();
			UwbProject.Impairments.ResetChanged();
			UwbProject.WfCore.ResetChanged();
			modifiedAll = false;
			calculatedAll = false;
		}

		public static void ResetModifiedAll()
		{
			// Called after a successful Save. It clears every dirty flag and leaves the calculated
			// state alone.
			ResetModified();
			UwbProject.Arb.ResetModified();
			UwbProject.Psg.ResetModified();
			UwbProject.Toolkit.ResetModified();
			UwbProject.Impairments.ResetModified();
			UwbProject.WfCore.ResetModified();
			modifiedAll = false;
		}

		public static void SetCalculatedAll()
		{
			// Only the top level, Impairments and WfCore are marked. These are the same three
			// parts that IsCalculatedAll checks, together with calculatedAll.
			SetCalculated();
			UwbProject.Impairments.SetCalculated();
			UwbProject.WfCore.SetCalculated();
			calculatedAll = true;
		}

		public bool IsModifiedAll()
		{
			// True if any part, or the project-wide flag, reports an edit since the last save.
			return modifiedAll
				|| UwbProject.IsModified()
				|| UwbProject.Arb.IsModified()
				|| UwbProject.Psg.IsModified()
				|| UwbProject.Toolkit.IsModified()
				|| UwbProject.Impairments.IsModified()
				|| UwbProject.WfCore.IsModified();
		}

		public bool IsCalculatedAll()
		{
			// All four conditions must hold. After SetChangedAll, calculatedAll is false, so this
			// returns false until SetCalculatedAll runs.
			return calculatedAll
				&& UwbProject.IsCalculated()
				&& UwbProject.Impairments.IsCalculated()
				&& UwbProject.WfCore.IsCalculated();
		}

		#region This is the update function for all sequences
		// This is for the entire project
		private bool Update()
		{
			// Initialize the Project Info
			WfCore.version = WfCoreProject.DEFAULT_VERSION;
			// Engine file paths are rebuilt from ConfigData on every update, so a change to the
			// temp path takes effect at the next calculation.
			WfCore.project = WfCoreProject.DEFAULT_PROJECT;
			WfCore.output_filename = ConfigData.appTempPath + ConfigData.wfCoreProjectOutputFilename;
			WfCore.marker_output_filename = ConfigData.appTempPath + ConfigData.wfCoreProjectMarkerOutputFilename;
			WfCore.response_filename = ConfigData.appTempPath + ConfigData.wfCoreProjectResponseFilename;
			// The phase skew is converted from degrees to radians: 90 degrees gives about 1.5708.
			WfCore.iq_phase_scew = Impairments.iQPhaseSkew * (float) (Math.PI/180.0f);
			// The amplitude imbalance goes to the engine as its reciprocal, so 2.0 becomes 0.5.
			// Zero or negative entries fall back to 1.0, which also avoids a divide by zero.
			if(Impairments.iQAmplitudeImbalance <= 0)
			{
				WfCore.iq_amplitude_imbalance = 1.0f;
			}
			else
			{
				WfCore.iq_amplitude_imbalance = 1.0f / Impairments.iQAmplitudeImbalance;
			}

			int count=0;
			int pnData;
			int pnBit;
			// Converts each segment's user-facing choices into the fields the engine writes out.
			// The order of steps matters where a later step reads an earlier result, as with the
			// cover sequences and their lengths.
			foreach(Sequence sequence in WfCore.sequences)
			{
				// make sure we have all the development parameters up-to-date
				if(sequence.compliant == true)
				{
					// Compliant segments first recompute their derived development parameters, so
					// the fields read below reflect the compliant choices.
					sequence.UpdateDevelopmentParameters();
				}

				// Segments are numbered from 0 in list order. count goes up only at the end of the
				// loop body.
				sequence.start_sequence_number = (uint) count;

				// Variables generated based on the entered choices
				if(sequence.sequenceTotalDataLength < 0)
				{
					// Let streaming mode handle this
					sequence.payload_file_send_mode = Sequence.PAYLOAD_FILE_SEND_MODE_SEND_UNTIL_DONE;
					sequence.total_payload_length = 0;
					sequence.payload_length_per_packet = (int) sequence.payloadDataLength;
					sequence.number_repeats = 0;
				}
				else
				{
					sequence.payload_file_send_mode = Sequence.PAYLOAD_FILE_SEND_MODE_REPEAT_FILE;
					sequence.total_payload_length = sequence.sequenceTotalDataLength;
					sequence.payload_length_per_packet = (int) sequence.payloadDataLength;
					// A zero total or zero packet length sends no payload, as a single repeat.
					// This also guards the division below.
					if((sequence.sequenceTotalDataLength == 0) || (sequence.payloadDataLength == 0))
					{
						sequence.total_payload_length = 0;
						sequence.payload_length_per_packet = 0;
						sequence.number_repeats = 1;
					}
					else
					{
						// The repeat count is the ceiling of total over per-packet length: 1000
						// and 300 give 3 by truncation, and the nonzero remainder of 100 raises it
						// to 4.
						sequence.number_repeats = (uint) (sequence.sequenceTotalDataLength/sequence.payloadDataLength);
						if(sequence.sequenceTotalDataLength % sequence.payloadDataLength != 0)
						{
							++sequence.number_repeats;
						}
					}
				}
				sequence.dead_time_before_first_repeat = sequence.sequenceStartTimeToFirstSymbol;
				sequence.dead_time_between_repeats = sequence.packetSeparation;
				sequence.dead_time_after_last_repeat = sequence.sequenceEndTimeAfterLastSymbol;

				sequence.data_rate = sequence.payloadDataRate;
				sequence.number_ce_symbols = sequence.ceSymbolsLength;

				if(sequence.packetMode == Sequence.PACKETMODE_STANDARD)
				{
					sequence.standard_vs_streaming = Sequence.STANDARD_PACKET;
				}
				else
				{
					sequence.standard_vs_streaming = Sequence.STREAMING_PACKET;
				}

				// A header-length choice of 0 selects the normal PLCP header symbol count. Any
				// other choice omits the header symbols.
				if(sequence.plcpHeaderLength == 0)
				{
					sequence.number_plcp_header_symbols = Sequence.NUMBER_PLCP_HEADER_SYMBOLS_NORMAL;
				}
				else
				{
					sequence.number_plcp_header_symbols = 0;
				}

				// Choice 0 adds a 32-bit FCS and 6 tail bits to the payload. Any other choice adds
				// neither.
				if(sequence.fcsTailBits == 0)
				{
					sequence.number_payload_fcs_bits = 32;
					sequence.number_payload_tail_bits = 6;
				}
				else
				{
					sequence.number_payload_fcs_bits = 0;
					sequence.number_payload_tail_bits = 0;
				}

				// Codes 1 to 6 set both the six-entry band pattern and, for compliant segments,
				// the cover sequence pair: set 1 for codes 1 and 2, set 2 for codes 3 to 6. Any
				// other code leaves the earlier arrays in place.
				switch(sequence.timeFrequencyCode)
				{
					case 1:
						sequence.time_frequency_code = new byte[6]{ 1, 2, 3, 1, 2, 3};
						if(sequence.compliant == true)
						{
							sequence.standard_cover_sequence = Sequence.StandardCoverSequence1;
							sequence.streaming_cover_sequence = Sequence.StreamingCoverSequence1;
						}
						break;

					case 2:
						sequence.time_frequency_code = new byte[6]{ 1, 3, 2, 1, 3, 2};
						if(sequence.compliant == true)
						{
							sequence.standard_cover_sequence = Sequence.StandardCoverSequence1;
							sequence.streaming_cover_sequence = Sequence.StreamingCoverSequence1;
						}
						break;

					case 3:
						sequence.time_frequency_code = new byte[6]{ 1, 1, 2, 2, 3, 3};
						if(sequence.compliant == true)
						{
							sequence.standard_cover_sequence = Sequence.StandardCoverSequence2;
							sequence.streaming_cover_sequence = Sequence.StreamingCoverSequence2;
						}
						break;

					case 4:
						sequence.time_frequency_code = new byte[6]{ 1, 1, 3, 3, 2, 2};
						if(sequence.compliant == true)
						{
							sequence.standard_cover_sequence = Sequence.StandardCoverSequence2;
							sequence.streaming_cover_sequence = Sequence.StreamingCoverSequence2;
						}
						break;

					case 5:
						sequence.time_frequency_code = new byte[6]{ 1, 1, 1, 1, 1, 1};
						if(sequence.compliant == true)
						{
							sequence.standard_cover_sequence = Sequence.StandardCoverSequence2;
							sequence.streaming_cover_sequence = Sequence.StreamingCoverSequence2;
						}
						break;

					case 6:
						sequence.time_frequency_code = new byte[6]{ 2, 2, 2, 2, 2, 2};
						if(sequence.compliant == true)
						{
							sequence.standard_cover_sequence = Sequence.StandardCoverSequence2;
							sequence.streaming_cover_sequence = Sequence.StreamingCoverSequence2;
						}
						break;
				}

				// Development segments take their cover sequences from the user's preamble
				// settings. These are cloned so that later edits in the UI do not change the
				// engine copy.
				if(sequence.compliant == false)
				{
					sequence.standard_cover_sequence = (int[]) sequence.preambleCoverSequence.syncSymbolsStandard.Clone();
					sequence.streaming_cover_sequence = (int[]) sequence.preambleCoverSequence.syncSymbolsStreaming.Clone();
				}

				// The sync symbol counts are taken from the cover array lengths, so this step must
				// follow the cover assignment above.
				sequence.number_packet_and_frame_sync_symbols_standard = (uint) sequence.standard_cover_sequence.Length;
				sequence.number_packet_and_frame_sync_symbols_streaming = (uint) sequence.streaming_cover_sequence.Length;

				sequence.preamble_pattern = sequence.preamblePattern;

				switch(sequence.segmentDataSource.type)
				{
					case Sequence.SegmentDataSource.USERFILE:
						sequence.payload_gen_method = Sequence.PAYLOAD_TYPE_READ_FROM_FILE;
						sequence.payload_filename = sequence.segmentDataSource.filename;
						// Every non-PN source clears the PN fields and sets an empty byte array in
						// place of payload data. Only the file source keeps a filename.
						sequence.payload_data = new byte[0];
						sequence.payload_pn_code_length = 0;
						sequence.payload_pn_code_seed = null;
						break;

					case Sequence.SegmentDataSource.ALLONES:
						sequence.payload_gen_method = Sequence.PAYLOAD_TYPE_ALL_1;
						sequence.payload_filename = "";
						sequence.payload_data = new byte[0];
						sequence.payload_pn_code_length = 0;
						sequence.payload_pn_code_seed = null;
						break;

					case Sequence.SegmentDataSource.ALLZEROS:
						sequence.payload_gen_method = Sequence.PAYLOAD_TYPE_ALL_0;
						sequence.payload_filename = "";
						sequence.payload_data = new byte[0];
						sequence.payload_pn_code_length = 0;
						sequence.payload_pn_code_seed = null;
						break;

					case Sequence.SegmentDataSource.ALTONESZEROS:
						sequence.payload_gen_method = Sequence.PAYLOAD_TYPE_ALT_1_AND_0;
						sequence.payload_filename = "";
						sequence.payload_data = new byte[0];
						sequence.payload_pn_code_length = 0;
						sequence.payload_pn_code_seed = null;
						break;

					case Sequence.SegmentDataSource.PN15CODE:
						sequence.payload_gen_method = Sequence.PAYLOAD_TYPE_PSEUDO_RANDOM;
						sequence.payload_filename = "";
						sequence.payload_data = new byte[0];
						sequence.payload_pn_code_length = 15;
						// Unpacks the low 15 bits of pNCodeSeed into one byte per bit, least
						// significant first, with each bit inverted. A seed of 5 gives 0,1,0, then
						// twelve 1s.
						sequence.payload_pn_code_seed = new byte[sequence.payload_pn_code_length];
						pnData = 1;
						for(pnBit = 0;pnBit < sequence.payload_pn_code_length;pnBit++)
						{
							if(((int) (sequence.pNCodeSeed & pnData)) == 0)
							{
								sequence.payload_pn_code_seed[pnBit] = 1;
							}
							else
							{
								sequence.payload_pn_code_seed[pnBit] = 0;
							}
							pnData = 2 * pnData;
						}
						break;

					case Sequence.SegmentDataSource.PN9CODE:
						sequence.payload_gen_method = Sequence.PAYLOAD_TYPE_PSEUDO_RANDOM;
						sequence.payload_filename = "";
						sequence.payload_data = new byte[0];
						sequence.payload_pn_code_length = 9;
						// The 9-bit case unpacks without inverting, least significant bit first. A
						// seed of 5 gives 1,0,1,0,0,0,0,0,0.
						sequence.payload_pn_code_seed = new byte[sequence.payload_pn_code_length];
						pnData = 1;
						for(pnBit = 0;pnBit < sequence.payload_pn_code_length;pnBit++)
						{
							if(((int) (sequence.pNCodeSeed & pnData)) == 0)
							{
								sequence.payload_pn_code_seed[pnBit] = 0;
							}
							else
							{
								sequence.payload_pn_code_seed[pnBit] = 1;
							}
							pnData = 2 * pnData;
						}
						break;
				}

				if(sequence.macHeader.type == Sequence.MacHeader.PN15CODE)
				{
					sequence.mac_header_gen_method = Sequence.MAC_HEADER_TYPE_PSEUDO_RANDOM;
				}
				else
				{
					sequence.mac_header_gen_method = Sequence.MAC_HEADER_TYPE_USER_SPECIFIED;
				}

				if(sequence.macHeader != null)
				{
					sequence.mac_header_data = (byte[]) sequence.macHeader.macHeaderData.Clone();
				}
				sequence.mac_header_length = sequence.macHeader.length;

				// The engine output scale is fixed here for every segment and is not taken from
				// the UI.
				sequence.output_scale = 50;

				sequence.scrambler_enabled = true;
				// The two-bit seed labels map to 0, 2, 1 and 3, so the 01 and 10 choices swap
				// their numeric values. OFF turns the scrambler off and zeroes the seed. Any other
				// value keeps the scrambler on with its previous seed.
				switch(sequence.packetScrambler)
				{
					case Sequence.PACKETSCRAMBLER_OFF:
						sequence.scrambler_enabled = false;
						sequence.scrambler_seed = 0;
						break;
					case Sequence.PACKETSCRAMBLER_SEED_00:
						sequence.scrambler_seed = 0;
						break;
					case Sequence.PACKETSCRAMBLER_SEED_01:
						sequence.scrambler_seed = 2;
						break;
					case Sequence.PACKETSCRAMBLER_SEED_10:
						sequence.scrambler_seed = 1;
						break;
					case Sequence.PACKETSCRAMBLER_SEED_11:
						sequence.scrambler_seed = 3;
						break;
				}

				// As with several choices here, 0 means enabled and any other value means
				// disabled.
				if(sequence.interleaver == 0)
				{
					sequence.interleaver_enabled = true;
				}
				else
				{
					sequence.interleaver_enabled = false;
				}

				sequence.modulation = 0;
				sequence.cp_length = 0;
				// The zero-padded prefix length of the UI becomes the engine's guard interval, and
				// the cyclic prefix is zeroed.
				sequence.gi_length = sequence.zppLength;
				sequence.time_frequency_code_index = 0;
				// The per-band subcarrier maps are cloned so that the engine fields do not share
				// arrays with the UI object.
				sequence.subcarrier_attenuation_map_band0 = (double[]) sequence.subCarrierAmplitude.subCarrierAmpMapBand0.Clone();
				sequence.subcarrier_attenuation_map_band1 = (double[]) sequence.subCarrierAmplitude.subCarrierAmpMapBand1.Clone();
				sequence.subcarrier_attenuation_map_band2 = (double[]) sequence.subCarrierAmplitude.subCarrierAmpMapBand2.Clone();

				sequence.coding_rate = sequence.convolutionalEncoderRate;

				if(sequence.conjugateSymmetricInput == 0)
				{
					sequence.conjugate_symmetric = true;
				}
				else
				{
					sequence.conjugate_symmetric = false;
				}

				// Always false
				sequence.packet_in_burst = false;

				// Every segment gets the same band-hopping mode, taken from the project-wide
				// selection.
				sequence.hop_mode = UwbProject.frequencyBandSymbolSelection;

				// Time-spreading choice 0 gives a spread factor of 2. Any other choice gives 1.
				if(sequence.timeSpreading == 0)
				{
					sequence.time_spread_factor = 2;
				}
				else
				{
					sequence.time_spread_factor = 1;
				}

				count++;
			}

			return true;
		}
		#endregion
		/// <summary>
		/// Matches SSUWB_Callback so it can be passed to the native calls in Calculate and
		/// CalculateSize.
		/// </summary>
		public static void CalculateCallback(int total, int complete, bool finished)
		{
		}
		public bool Calculate()
		{
			// calculate if it has not been done before
			if(!IsCalculatedAll())
			{
				// Make sure all variables have been updated properly
				Update();

				// Create configuration parameters
				if(!WfCore.Write())
					return false;

				// Setup the callback
				UwbProject.SSUWB_Callback callback = new UwbProject.SSUWB_Callback(CalculateCallback);

				// Try to do the calculation
				try {
					// The native call reads the project file that WfCore.Write produced and writes
					// the response file that ReadCalculateResponses parses next. Exceptions from
					// either step, and a false return from the parse, make Calculate return false
					// with the project left uncalculated.
					projectCalc( ConfigData.appTempPath + ConfigData.wfCoreProjectFilename ,callback);

					// Read the response file
					if(ReadCalculateResponses(false) == false)
					{
						throw(new System.Exception());
					}

					// Marked calculated only after a full, successful parse, so a failed run is
					// tried again at the next call.
					SetCalculatedAll();
				} catch {
					return false;
				}
			}
			return true;
		}

		public bool CalculateSize()
		{
			// calculate if it has not been done before
			if(!IsCalculatedAll())
			{
				// Make sure all variables have been updated properly
				Update();

				// Create configuration parameters
				if(!WfCore.Write())
					return false;

				// Setup the callback
				UwbProject.SSUWB_Callback callback = new UwbProject.SSUWB_Callback(CalculateCallback);

				// Try to do the calculation
				try {
					// On success this does not call SetCalculatedAll. A later Calculate therefore
					// still runs the full calculation to get power and crest factor.
					projectCalcSize( ConfigData.appTempPath + ConfigData.wfCoreProjectFilename ,callback);

					// Read the response file
					if(ReadCalculateResponses(true) == false)
					{
						throw(new System.Exception());
					}
				} catch {
					return false;
				}
			}
			return true;
		}

		public bool SaveToProjectFile(string projectName)
		{
			// Project files live under appProjectsPath with a ".Project" extension.
			string filename = ConfigData.appProjectsPath + projectName + ".Project";
			// The shared project name becomes the full file path, not the bare name passed in.
			name = filename;
			return Save(filename);
		}

		public bool RestoreFromProjectFile(string projectName)
		{
			string filename = ConfigData.appProjectsPath + projectName + ".Project";
			return Restore(filename);
		}
		public bool SaveAsDefaultQuickSetup(string projectName)
		{
			// Default quick setups sit next to the application files, while user quick setups
			// (below) sit under appQuickSetupsPath. Both use the ".QuickSetup" extension.
			string filename = ConfigData.appFilePath + projectName + ".QuickSetup";
			return Save(filename);
		}

		public bool RestoreFromDefaultQuickSetup(string projectName)
		{
			string filename = ConfigData.appFilePath + projectName + ".QuickSetup";
			return Restore(filename);
		}

		public bool SaveAsQuickSetup(string projectName)
		{
			string filename = ConfigData.appQuickSetupsPath + projectName + ".QuickSetup";
			return Save(filename);
		}

		public bool RestoreFromQuickSetup(string projectName)
		{
			string filename = ConfigData.appQuickSetupsPath + projectName + ".QuickSetup";
			return Restore(filename);
		}

		public bool Restore(string filename)
		{
			try
			{
				// A missing file is reported and returns false without an exception. Read errors
				// show a generic message.
				if(File.Exists(filename))
				{
					FileStream fs = new FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);

					bool result = Restore(fs);
			
					// Close the file
					fs.Close();
					// The result of the stream overload is passed back unchanged. That overload
					// shows its own error box on failure.
					return result;

				}
				else
				{
					MessageBox.Show("Could not find file: \n\n" + filename);
				}
			}
			catch (System.Exception)
			{
				MessageBox.Show("Error Reading Project File.");
			}
			return false;
		}

		public bool Save(string filename)
		{
			try
			{
				// FileMode.Create overwrites an existing project of the same name without asking.
				FileStream fs = new FileStream(filename, System.IO.FileMode.Create, FileAccess.Write);

				bool result = Save(fs);

				// Close the file
				fs.Close();
				return result;
			}
			catch (System.Exception)
			{
				MessageBox.Show("Error Writing Project File.");
			}
			return false;
		}

		/// <summary>
		/// Parses the engine's key=value response file into the shared results. On any failure
		/// every result is reset and false is returned. With sizeOnly true, average power and crest
		/// factor keep their earlier values.
		/// </summary>
		private bool ReadCalculateResponses(bool sizeOnly)
		{
			try
			{
				int responses=0;
				string line;
				// Now read the response file
				foreach(Sequence sequence in WfCore.sequences)
				{
					sequence.numberOfSamples = 0;
				}
				totalSamples = 0;
				totalActiveSamples = 0;
				Psg.packetDutyCycle = 0.0f;
				if(sizeOnly == false)
				{
					// don't change average power or crest factor since
					// their calculation is not affected by the number of filter taps
					calculatedAveragePower = 0.0f;
					autoCrestFactor = 0.0f;
				}
				using(StreamReader r = new StreamReader(ConfigData.appTempPath +
					ConfigData.wfCoreProjectResponseFilename))
				{
					while((line = r.ReadLine())!=null)
					{
						// Lines without "=" give a single-element array. Indexing element 1 then
						// throws inside the inner try and stores 0 for that key.
						string [] response = line.Split(new char[1] {'='});
						if(response.Rank == 1)
						{
							if(response[0].Equals("total_samples_in_project")==true)
							{
								try
								{
									// Each known key is parsed on its own. A bad number sets only
									// that value to 0 and does not fail the whole read.
									totalSamples = System.Convert.ToInt32(response[1]);
								}
								catch
								{
									totalSamples = 0;
								}
							}
							else if(response[0].Equals("alc_active_samples_in_projects")==true)
							{
								try
								{
									totalActiveSamples = System.Convert.ToInt32(response[1]);
								}
								catch
								{
									totalActiveSamples = 0;
								}
							}
							else if(sizeOnly == false && response[0].Equals("average_power")==true)
							{
								try
								{
									calculatedAveragePower = System.Convert.ToSingle(response[1]);
								}
								catch
								{
									calculatedAveragePower = 0.0f;
								}
							}
							else if(sizeOnly == false && response[0].Equals("crest_factor")==true)
							{
								try
								{
									// The crest factor is rounded to one decimal place: 12.56
									// becomes 12.6.
									autoCrestFactor = (float) Math.Round(
										System.Convert.ToSingle(response[1]),1);
								}
								catch
								{
									autoCrestFactor = 0.0f;
								}
							}
							else if(response[0].Equals("number_samples")==true)
							{
								try
								{
									( (Sequence) WfCore.sequences[responses] ).numberOfSamples = System.Convert.ToInt32(response[1]);
								}
								catch
								{
									( (Sequence) WfCore.sequences[responses] ).numberOfSamples = 0;
								}
								// number_samples lines fill segments in list order. Too many lines
								// make the indexing throw, too few fail the check after the loop,
								// and both cases end in the catch block below.
								if(responses++ >= WfCore.sequences.Count)
								{
									throw(new System.Exception());
								}
							}
						}
					}
					if(responses != WfCore.sequences.Count)
					{
						throw(new System.Exception());
					}
				}
			}
			catch
			{
				foreach(Sequence sequence in WfCore.sequences)
				{
					sequence.numberOfSamples = 0;
				}
				totalSamples = 0;
				totalActiveSamples = 0;
				Psg.packetDutyCycle = 0.0f;
				if(sizeOnly == false)
				{
					// don't change average power or crest factor since
					// their calculation is not affected by the number of filter taps
					calculatedAveragePower = 0.0f;
					autoCrestFactor = 0.0f;
				}
				return false;
			}
			// This must come after the reading of responses
			if(totalSamples == 0)
			{
				// No samples means no duty cycle to compute, which also avoids dividing by zero.
				Psg.packetDutyCycle = 0.0f;
			}
			else
			{
				// The duty cycle in dB is 10·log10(active/total): 5000 active out of 10000 samples
				// gives about -3.01. An active count of 0 gives negative infinity.
				Psg.packetDutyCycle = (float) 10 * (float) (Math.Log10((double) totalActiveSamples/(double) totalSamples));
			}
			return true;
		}

		/// <summary>
		/// Writes the project, ARB, PSG, corrections and impairments sections in that order, then
		/// one block per segment. It stops and returns false at the first section whose ToReport
		/// fails, leaving a partial report in the writer.
		/// </summary>
		public bool Report(StreamWriter sr)
		{
			// Add the Project info
			CustPropUwbProject upUwbProject = new CustPropUwbProject();
			if(upUwbProject.ToReport(sr) == false)
			{
				return false;
			}

			// Add the ARB info
			CustPropArb upArb = new CustPropArb();
			if(upArb.ToReport(sr) == false)
			{
				return false;
			}

			// Add the PSG info
			CustPropPsg upPsg = new CustPropPsg();
			if(upPsg.ToReport(sr) == false)
			{
				return false;
			}

			// Add the Toolkit info
			CustPropCorrections upToolkit = new CustPropCorrections();
			if(upToolkit.ToReport(sr) == false)
			{
				return false;
			}

			// Add the Impairments info
			CustPropImpairments upImpairments = new CustPropImpairments();
			if(upImpairments.ToReport(sr) == false)
			{
				return false;
			}

			// Add info for each Sequence in WfCore
			foreach(Sequence sequence in WfCore.sequences)
			{
				sr.WriteLine("---------- Waveform Segment ----------");
				sr.WriteLine("Segment Name: " + sequence.name);
				// numberOfSamples comes from the last successful calculation, so it reads 0 if the
				// project has not been calculated.
				sr.WriteLine("Segment Type: " + (sequence.compliant == true ? "Compliant" : "Development"));
				sr.WriteLine("Number of Samples: " + sequence.numberOfSamples.ToString());
				sr.WriteLine("Comment: " + sequence.comment);
				sr.WriteLine();
				// Add the info for a compliant segment
				if(sequence.compliant == true)
				{
					CustPropCompliantSegment upCompliantSegment = new CustPropCompliantSegment(sequence);
					if(upCompliantSegment.ToReport(sr) == false)
					{
						return false;
					}
				}
				// Add the info for a development segment
				else
				{
					CustPropDevelopmentSegment upDevelopmentSegment = new CustPropDevelopmentSegment(sequence);
					if(upDevelopmentSegment.ToReport(sr) == false)
					{
						return false;
					}
				}
			}
			return true;
		}

		public bool Save(FileStream sf)
		{
			try
			{
				// The versioned wrapper takes a snapshot of the shared static state, because
				// XmlSerializer cannot write static fields directly.
				UwbProjectVersioned upVersion = new UwbProjectVersioned();
				upVersion.FromUwbProject();
				TextWriter sw = new StreamWriter(sf);
				// Sequence is passed as an extra type so the serializer can handle Sequence
				// objects inside the wrapper's untyped collections. Restore must use the same type
				// list to read the files back.
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(UwbProjectVersioned), new Type[]{typeof(Sequence)});
				xmlSerializer.Serialize(sw, upVersion);
				// Dirty flags are cleared only after Serialize returns. A failed write leaves the
				// project marked as modified.
				ResetModifiedAll();
				sw.Close();
				return true;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Error: " + ex.Message.ToString());
			}
			return false;
		}

		public bool Restore(System.IO.Stream rf)
		{
			try
			{
				UwbProjectVersioned upVersion = new UwbProjectVersioned();
				TextReader tr = new StreamReader(rf);
				// This uses the same root and extra types as Save, so files written there
				// deserialize here.
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(UwbProjectVersioned),new Type[]{typeof(Sequence)});
				upVersion = (UwbProjectVersioned) xmlSerializer.Deserialize(tr);
				// ToUwbProject copies the loaded values into the static state. SetChangedAll then
				// forces a recalculation before the next output, without marking the project as
				// unsaved.
				upVersion.ToUwbProject();
				SetChangedAll();
				tr.Close();
				return true;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Error: " + ex.Message.ToString());
			}
			return false;
		}

	}
	#endregion
}
