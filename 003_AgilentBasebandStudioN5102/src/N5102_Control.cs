/*
 * Drives an N5102 digital bus device: the constructor hands the base device the SSIO FPGA id, the
 * FPGA info and the apps status table. LoadFPGAs loads the apps image and then the IO buffer
 * image. The buffer image's resource name is built by IoBufferBitMapper from the logic type, the
 * port configuration and the signal mapping. LoadFPGAsManual loads the same pair, but reads each
 * image name from a text file instead. doBlanking keeps the status mask registers and the
 * output-disable register in step with the blanking state.
 */
using System;
using System.Net.Sockets;
using Agilent.BasebandStudio.N5101A;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.N5102
{

	//////////////////////////////////////////////////////////////////////
	//
	// N5102_DigBus_Device
	//
	//////////////////////////////////////////////////////////////////////

	public partial class N5102_DigBus_Device : DigBus_Device
	{
		// Id for fpga chips.
		const int FPGA_ID_SSIO = 0;
		/// <summary>
		/// These FPGA ids are the first argument to loadFpga, choosing the chip that receives an
		/// image.
		/// </summary>
		const int FPGA_ID_APPS = 1;
		const int FPGA_ID_Buffer = 2;

		public event N5102PollingStatusEventHandler PollingStatusEvent;

		/// <summary>
		/// Checking for null avoids invoking the event when no handler is attached.
		/// </summary>
		private void OnPollingEvent(N5102StatusEventArgs e)
		{
			if (PollingStatusEvent != null)
				PollingStatusEvent(e);
		}

		/// <summary>
		/// IO buffer status table: each entry holds a flag, an event code and a message; entries
		/// with code 0 raise no event.
		/// </summary>
		private static StatusRegisterInfo[] N5102_iobuff_status_info = {
			new StatusRegisterInfo(true,  (UInt32)OnePath.eOSG_EVT_STAT_DATA_CLK_CNT_ERR,
				"Data clock incorrect frequency (1)."),
			new StatusRegisterInfo(false, 0,
				"DCM1 phase shift not done."),

			new StatusRegisterInfo(true,  (UInt32)OnePath.eOSG_EVT_STAT_DATA_CLK_CNT_ERR,
				"Data clock incorrect frequency (2)."),
			new StatusRegisterInfo(false, 0,
				"DCM2 phase shift not done."),

			new StatusRegisterInfo(true,  (UInt32)OnePath.eOSG_EVT_STAT_N5102_DCLK_LOS,
				"Data clock not found.")
		};

		/// <summary>
		/// Apps FPGA status bits
		/// </summary>
		private static StatusRegisterInfo[] N5102_apps_status_info = {
				new StatusRegisterInfo(false, (UInt32)OnePath.eOSG_EVT_STAT_N5102_FIFO_IN_OF,
			    "Resampler input FIFO overflow."),
				new StatusRegisterInfo(false, (UInt32)OnePath.eOSG_EVT_STAT_N5102_FIFO_IN_UF,
				"Resampler input FIFO underflow."),

				new StatusRegisterInfo(false,
				(UInt32)OnePath.eOSG_EVT_STAT_N5102_FIFO_OUT_OF,
				"Resampler output FIFO overflow."),
				new StatusRegisterInfo(false, 
				(UInt32)OnePath.eOSG_EVT_STAT_N5102_FIFO_OUT_UF,
				"Resampler output FIFO underflow."),

				new StatusRegisterInfo(true,  (UInt32)OnePath.eOSG_EVT_STAT_N5102_DATA_CLIP,
				"Data clipped in resampler.\n"
				+ "Reduce scaling or recompute waveform."),

				new StatusRegisterInfo(true, 
				(UInt32)OnePath.eOSG_EVT_STAT_N5102_REF_CLK_LOS,
				"Frequency reference missing or incorrect."),

				new StatusRegisterInfo(true, 0, null),

				new StatusRegisterInfo(false, 
				(UInt32)OnePath.eOSG_EVT_STAT_MEAS_FIFO_IN_UF, 
				"N5102 capture FIFO underflow."),
				new StatusRegisterInfo(false, 
				(UInt32)OnePath.eOSG_EVT_STAT_MEAS_FIFO_IN_OF, 
				"N5102 capture FIFO overflow."),

				new StatusRegisterInfo(true, 0, null),

				new StatusRegisterInfo(true, 0,
				N5102StatusEventArgs.N5102CableDisconnected)
		};

		/// <summary>
		/// All bits are enabled by default; doBlanking writes these values to the mask registers
		/// only while not blanking.
		/// </summary>
		public UInt32 m_appsStatusMask = 0xffffffff;
		public UInt32 m_iobuffStatusMask = 0xffffffff;

		/// <summary>
		/// Constructor
		/// </summary>
		public N5102_DigBus_Device(UInt16 baseAddress) :
			base(true,
			FPGA_ID_SSIO,
			3,
			init_N5102_fpga_info(),
			null,
			8,
			N5102_apps_status_info, baseAddress)
		{

		}

		/// <summary>
		/// Returns false at the first failed load, so the IO buffer is never loaded if the apps
		/// image fails.
		/// </summary>
		public bool LoadFPGAs(Boolean isOutput, string io_buffer, 
			string portConfig, int sigMapping)
		{
			bool success;
			if (isOutput) {
				success = loadFpga(FPGA_ID_APPS, "N5102_Control.apps_fpga_out.bit", false);
			}
			else {
				success = loadFpga(FPGA_ID_APPS, "N5102_Control.apps_fpga_in.bit", false);
			}
			if (!success) {
				return false;
			}

			// Both branches pass the same value that isOutput already holds.
			string fileName;
			if (isOutput)
				fileName = IoBufferBitMapper(io_buffer, portConfig, true, sigMapping);
			else
				fileName = IoBufferBitMapper(io_buffer, portConfig, false, sigMapping);

			success = loadFpga(FPGA_ID_Buffer, fileName, false);
			if (!success) {
				return false;
			}
			return success;
		}

		//loads the fpga by reading a text file which holds individual values for the code
		public bool LoadFPGAsManual(Boolean isOutput, string io_buffer,
			string portConfig, int sigMapping)
		{
			// Any exception, whether from a missing text file or from LoadFpgaFile, makes the
			// method return false instead of propagating.
			try {
				//checks which converter type is being used, and finds the correct text doc
				string filename;
				System.IO.StreamReader inFile;
				if (isOutput)
					inFile = new System.IO.StreamReader("apps_fpga_out.txt");
				else
					inFile = new System.IO.StreamReader("apps_fpga_in.txt");

				//this pulls out the single string in the txt file
				filename = inFile.ReadLine();
				// The reader is closed before loading, so each text file is held open only while
				// its first line is read.
				inFile.Close();

				//goes through the fpgaLoad function
				LoadFpgaFile(filename, true);

				//works in the same way as LoadFPGAs
				string ioBufferName;
				ioBufferName = IoBufferBitMapper(io_buffer, portConfig, isOutput, sigMapping);

				//the .bit name is turned into the matching .txt file name
				ioBufferName = ioBufferName.Replace(".bit", ".txt");
				// Strips the 14-character "N5102_Control." prefix; for example,
				// "N5102_Control.lvds_io_buffer_out.bit" becomes "lvds_io_buffer_out.txt".
				ioBufferName = ioBufferName.Remove(0, 14);
				// The file path is relative to the working directory, and its first line names the
				// buffer image.
				inFile = new System.IO.StreamReader(ioBufferName);
				filename = inFile.ReadLine();
				inFile.Close();
				LoadFpgaFile(filename, false);
			}
			catch (Exception) {//error catch
				return false;
			}
			return true;
		}

		/// <summary>
		/// Throws instead of returning false, which LoadFPGAsManual's catch turns back into false.
		/// </summary>
		public void LoadFpgaFile(string file, bool isApps) 
		{
			bool success;
			if (isApps) {
				success = loadFpga(FPGA_ID_APPS, file, true);
			}
			else {
				success = loadFpga(FPGA_ID_Buffer, file, true);
			}
			if (!success) {
				throw new Exception("Failed to load the FPGA image " + file + ".");
			}
		}

		/// <summary>
		/// Example: io_buf "lvds", portConfig "serial", output, mapping 1 gives
		/// "N5102_Control.lvds_ser_io_buffer_out_si.bit"; input with mapping 2 gives
		/// "N5102_Control.lvds_ser_i_io_buffer_in.bit".
		/// </summary>
		private string IoBufferBitMapper(string io_buf, string portConfig, 
			Boolean isOutput, int sig_Mapping)
		{
			// Upper-casing both strings makes the substring tests below case-insensitive.
			portConfig = portConfig.ToUpper();
			io_buf = io_buf.ToUpper();

			string suffix;
			if (isOutput) {
				suffix = "_out.bit";
			}
			else {
				suffix = "_in.bit";
			}

			string file = "";
			if (io_buf.IndexOf("LVDS") != -1) {
				if (portConfig.IndexOf("SER") != -1) {
					file = "lvds_ser";
					if (isOutput) {
						if (sig_Mapping == 1) {
							suffix = "_out_si.bit";//sample interleaved
						}
						else if (sig_Mapping == 2) {
							suffix = "_out_bi.bit";//Bit/Bit interleaved
						}
					}
					else {
						if (sig_Mapping != 0)//0 = IQ_to_IQ
							file = "lvds_ser_i";
					}
				}
				else if (sig_Mapping == 3) {//IQ to Complex IF
					// Complex IF is accepted only for output; an input request throws here.
					ASSERT(isOutput == true);
					file = "lvds_if";
				}
				else if (sig_Mapping == 4)//Real IF to Real IF
					file = "lvds_sin";
				else
					file = "lvds";
			}
			else {
				// These checks are not exclusive, so a later match overwrites an earlier one: a
				// string holding both "18" and "33" yields cmos_33.
				if (io_buf.IndexOf("15") != -1) {
					file = "cmos_15";
				}
				if (io_buf.IndexOf("18") != -1) {
					file = "cmos_18";
				}
				if (io_buf.IndexOf("25") != -1) {
					file = "cmos_25";
				}
				if (io_buf.IndexOf("33") != -1) {
					file = "cmos_33";
				}
				if (io_buf.IndexOf("LVTTL") != -1) {
					file = "lvttl";
				}
			}
			// A non-LVDS string matching none of the CMOS or LVTTL substrings leaves file empty
			// and throws here.
			ASSERT(file.Length > 0);
			file = "N5102_Control." + file + "_io_buffer";
			return (file + suffix);
		}

		/// <summary>
		/// While a pending flag or blanking is active, both masks are written as 0 and output is
		/// disabled with 1; otherwise the stored masks are restored and output re-enabled with 0,
		/// always on page 1 with size 32.
		/// </summary>
		public override void doBlanking() 
		{
			bool isBlanking =  getPendingFlag() || getBlankingStatus();

			write(Convert.ToUInt16(N5102Fpgas.N5102_APPS_FPGA), 1, 32, 
				Convert.ToUInt16(N5102ControlRegister.APPS_MASK_REGISTER), 
				isBlanking?0:m_appsStatusMask);
			write(Convert.ToUInt16(N5102Fpgas.N5102_APPS_FPGA), 1, 32, 
				Convert.ToUInt16(N5102ControlRegister.IOBUFF_MASK_REGISTER), 
				isBlanking?0:m_iobuffStatusMask);

			if (isBlanking)
				write(Convert.ToUInt16(N5102Fpgas.N5102_APPS_FPGA), 1, 32, 
					Convert.ToUInt16(N5102ControlRegister.IOBUFF_DISABLE_OUTPUT_REGISTER), 1);
			else
				write(Convert.ToUInt16(N5102Fpgas.N5102_APPS_FPGA), 1, 32, 
					Convert.ToUInt16(N5102ControlRegister.IOBUFF_DISABLE_OUTPUT_REGISTER), 0);
		}

	}
}
