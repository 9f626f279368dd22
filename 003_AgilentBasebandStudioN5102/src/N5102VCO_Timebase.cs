using System;

namespace Agilent.BasebandStudio.N5102
{
	public partial class N5102VCO_Control
	{
		const uint TIMEBASE_CPLD_VERSION_ADDR = 0;

		// reads the timebase CPLD version through its read address/data registers
		private unsafe bool readCpldVersion()
		{
			uint version;
			this.writeRegister(N5102ControlRegister.TIMEBASE_READ_ADDR_REGISTER, TIMEBASE_CPLD_VERSION_ADDR);
			this.readRegister(N5102ControlRegister.TIMEBASE_READ_DATA_REGISTER, &version);
			this.m_cpldVersion = version;
			return (false);
		}

		// writes a register of the PLL (Paren) through the timebase; true if the timebase is still busy
		private unsafe bool writeToParen(N5102ControlRegister reg, ushort value)
		{
			uint status;
			this.writeRegister(reg, (uint)value);
			this.readRegister(N5102ControlRegister.TIMEBASE_RD_WR_STATUS_REGISTER, &status);
			if (status != 0)
			{
				this.m_errorText = "VCO register write not completed.";
				return (true);
			}
			return (false);
		}

		public unsafe bool getLockStatus()
		{
			uint status;
			this.readRegister(N5102ControlRegister.TIMEBASE_LOCK_REGISTER, &status);
			return ((status & 1) == LOCKED);
		}
	}
}
