/*
 * Wraps an N5102_DigBus_Device so that register reads and writes all go to one FPGA page with one
 * register size. Every call forwards m_fpgaId, m_pageAddress and m_registerSize unchanged to the
 * device's read or write. Nothing in this class assigns those three fields, so they stay 0 unless
 * a derived class sets them before the first access.
 */
using System;
using System.Net.Sockets;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.N5102
{
	public class N5102BaseOrch
	{
		/// <summary>
		/// Together with m_pageAddress and m_registerSize, this is the address prefix passed on
		/// every device call.
		/// </summary>
		protected UInt16 m_fpgaId;
		protected UInt16 m_pageAddress;
		protected UInt16 m_registerSize;
		protected Agilent.BasebandStudio.N5102.N5102_DigBus_Device m_N5102DigBus;
		public N5102BaseOrch(Agilent.BasebandStudio.N5102.N5102_DigBus_Device device)
		{
			m_N5102DigBus = device;
		}

		internal void debug_print(string s)
		{
		}

		public void writeRegister(UInt16 reg_addr, UInt32 val)
		{
			m_N5102DigBus.write(m_fpgaId, m_pageAddress, m_registerSize, reg_addr, val);
		}

		/// <summary>
		/// The cast keeps the bit pattern, so -1 is written as 0xFFFFFFFF; Convert.ToUInt16 throws
		/// OverflowException if the enum value is outside 0..65535.
		/// </summary>
		public void writeRegister(N5102ControlRegister reg_addr, Int32 val)
		{
			m_N5102DigBus.write(m_fpgaId, m_pageAddress, m_registerSize, System.Convert.ToUInt16(reg_addr), (UInt32)val);
		}

		public void writeRegister(N5102ControlRegister reg_addr, UInt32 val)
		{
			m_N5102DigBus.write(m_fpgaId, m_pageAddress, m_registerSize, System.Convert.ToUInt16(reg_addr), val);
		}

		/// <summary>
		/// The device writes the result through the pointer, so the caller must pass a writable
		/// UInt32 location.
		/// </summary>
		public unsafe void readRegister(N5102ControlRegister reg_addr, UInt32* val)
		{
			m_N5102DigBus.read(m_fpgaId, m_pageAddress, m_registerSize, System.Convert.ToUInt16(reg_addr),  val);
		}

		public unsafe void readRegister(UInt16 reg_addr, UInt32* val)
		{
			m_N5102DigBus.read(m_fpgaId, m_pageAddress, m_registerSize, reg_addr, val);
		}

		/// <summary>
		/// Turns a false condition into a plain Exception that carries no detail beyond the fixed
		/// message.
		/// </summary>
		public void ASSERT(bool b)
		{
			if (!b) {
				throw new Exception("ASSERT called in Orchestration layer.");
			}
		}
	}
}
