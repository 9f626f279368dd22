using System;

namespace Agilent.BasebandStudio.N5102
{
	public partial class N5102_DigBus_Device
	{
		/// <summary>
		/// Chip selects, status registers and known versions of the SSIO, APPS and IO buffer FPGAs.
		/// The APPS and IO buffer FPGAs are loaded from the embedded images.
		/// </summary>
		private static FpgaConfigInfo[] init_N5102_fpga_info()
		{
			FpgaConfigInfo[] info = new FpgaConfigInfo[(int)N5102Fpgas.NUM_N5102_FPGAS];
			for (int i = 0; i < info.Length; i++) {
				info[i].SSIO_chip_select = i;
				info[i].component_type = ComponentType.XILINX;
				info[i].versions = new VersionDetails[0];
			}
			info[FPGA_ID_SSIO].auto_config = true;
			info[FPGA_ID_SSIO].num_versions = 1;
			info[FPGA_ID_SSIO].versions = new VersionDetails[] { new VersionDetails(0x0102, 0x0731, 0x1530, 0x3C5A) };
			info[FPGA_ID_APPS].status_addr = (ushort)N5102ControlRegister.STATUS_REGISTER;
			info[FPGA_ID_APPS].status_length = 32;
			info[FPGA_ID_Buffer].status_addr = (ushort)N5102IoBufferRegister.IOBUFF_STATUS_REGISTER;
			info[FPGA_ID_Buffer].status_length = 16;
			return info;
		}

		// reads and clears the latched status register of an FPGA
		private unsafe uint readStatus(int fpga_id)
		{
			ushort page = (ushort)(fpga_id == FPGA_ID_APPS ? 1 : 0);
			uint status;
			read((ushort)fpga_id, page, m_fpga_info[fpga_id].status_length, m_fpga_info[fpga_id].status_addr, &status);
			write((ushort)fpga_id, page, m_fpga_info[fpga_id].status_length, m_fpga_info[fpga_id].status_addr, 0);
			return status;
		}

		/// <summary>
		/// Discards the status latched so far (after a setting change).
		/// </summary>
		public void flushStatusRegisters()
		{
			readStatus(FPGA_ID_APPS);
			readStatus(FPGA_ID_Buffer);
		}

		/// <summary>
		/// Reads the status registers and raises PollingStatusEvent for each enabled bit reported to the host.
		/// </summary>
		public void pollStatusRegisters()
		{
			if (getBlankingStatus())
				return;

			uint apps = readStatus(FPGA_ID_APPS) & m_appsStatusMask;
			for (int bit = 0; bit < N5102_apps_status_info.Length; bit++) {
				if ((apps & (1u << bit)) == 0)
					continue;
				if ((1u << bit) == (uint)N5102StatusBits.EXPL_STAT_IOBUFF_ERR) {
					uint iobuff = readStatus(FPGA_ID_Buffer) & m_iobuffStatusMask;
					for (int ibit = 0; ibit < N5102_iobuff_status_info.Length; ibit++) {
						if ((iobuff & (1u << ibit)) != 0)
							reportStatusBit(N5102_iobuff_status_info[ibit], FPGA_ID_Buffer, ibit);
					}
				}
				reportStatusBit(N5102_apps_status_info[bit], FPGA_ID_APPS, bit);
			}
		}

		private void reportStatusBit(StatusRegisterInfo info, int fpga_id, int bit)
		{
			if (info.report_to_host && info.msg_string != null)
				OnPollingEvent(new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR, info.msg_string));
			else
				handleUnreportedStatusBit(fpga_id, bit);
		}
	}
}
