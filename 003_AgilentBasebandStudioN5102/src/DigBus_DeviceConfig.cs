using System;
using System.Threading;

namespace Agilent.BasebandStudio.N5102
{
    public partial class DigBus_Device
    {
        private const int CONFIG_POLL_TRIES = 100;

        /// <summary>
        /// Bits of the SSIO FPGA configuration registers (WRITE_FPGA_CONFIG_REG / READ_FPGA_CONFIG_REG)
        /// for each FPGA. The SSIO FPGA itself boots from its PROM.
        /// </summary>
        private void init_fpga_config_regs()
        {
            m_fpga_config_registers[0] = new FpgaConfigRegisters(0, 0, 0, 0);
            m_fpga_config_registers[1] = new FpgaConfigRegisters(0x0001, 0x0002, 0x0001, 0x0002);
            m_fpga_config_registers[2] = new FpgaConfigRegisters(0x0004, 0x0008, 0x0004, 0x0008);
        }

        /// <summary>
        /// Reads the SSIO FPGA version registers and checks them against the known versions.
        /// </summary>
        /// <param name="recheck"> True to ask the hardware, false to return the last answer. </param>
        public unsafe bool IsConnected(bool recheck)
        {
            if (!recheck)
                return m_device_connected;

            m_device_connected = false;
            if (!pSSIO_driver.HasSession)
                return false;
            try
            {
                uint ver, date, time, cs;
                read(0, 0, DEFAULT_REG_LENGTH, FPGA_VERSION_REG, &ver);
                read(0, 0, DEFAULT_REG_LENGTH, FPGA_DATE_REG, &date);
                read(0, 0, DEFAULT_REG_LENGTH, FPGA_TIME_REG, &time);
                read(0, 0, DEFAULT_REG_LENGTH, FPGA_CHECKSUM_REG, &cs);
                VersionDetails details = new VersionDetails((ushort)ver, (ushort)date, (ushort)time, (ushort)cs);
                m_device_connected = isValidFpga(0, &details);
            }
            catch (Exception)
            {
                m_device_connected = false;
            }
            return m_device_connected;
        }

        /// <summary>
        /// Configures an FPGA with the image in m_fpgaStream: PROG_B is pulsed with the outputs tristated,
        /// the image is shifted in through the FPGA's chip select once INIT_B is up, then DONE is awaited.
        /// </summary>
        private unsafe bool loadFpga_from_wfm(int fpga_id)
        {
            if (m_fpgaStream == null)
                return false;

            FpgaConfigRegisters bits = m_fpga_config_registers[fpga_id];
            uint config;
            read(0, 0, DEFAULT_REG_LENGTH, WRITE_FPGA_CONFIG_REG, &config);
            config = (config | bits.tristate_bit) & ~(uint)bits.prog_b_bit;
            write(0, 0, DEFAULT_REG_LENGTH, WRITE_FPGA_CONFIG_REG, config);
            config |= bits.prog_b_bit;
            write(0, 0, DEFAULT_REG_LENGTH, WRITE_FPGA_CONFIG_REG, config);

            bool ok = waitForConfigBit(bits.init_b_bit);
            if (ok)
            {
                setupSsioComms(m_fpga_info[fpga_id].SSIO_chip_select, 0, DEFAULT_REG_LENGTH);
                m_bytes_to_write = m_fpgaStream.Length;
                while (m_bytes_to_write > 0)
                {
                    m_chunk_size = (ushort)Math.Min(m_bytes_to_write, MAX_SERIAL_WRITE_BYTES);
                    m_buffer = new byte[m_chunk_size];
                    int count = m_fpgaStream.Read(m_buffer, 0, m_chunk_size);
                    if (count <= 0)
                        break;
                    pSSIO_driver.stream_blk(m_buffer, count);
                    m_bytes_to_write -= count;
                }
                ok = waitForConfigBit(bits.done_bit);
            }
            m_fpgaStream.Close();
            m_fpgaStream = null;

            config &= ~(uint)bits.tristate_bit;
            write(0, 0, DEFAULT_REG_LENGTH, WRITE_FPGA_CONFIG_REG, config);
            debug_print(string.Format("loadFpga({0:G}) {1}", fpga_id, ok ? "done" : "failed"));
            return ok;
        }

        private unsafe bool waitForConfigBit(ushort bit)
        {
            for (int i = 0; i < CONFIG_POLL_TRIES; i++)
            {
                uint status;
                read(0, 0, DEFAULT_REG_LENGTH, READ_FPGA_CONFIG_REG, &status);
                if ((status & bit) != 0)
                    return true;
                Thread.Sleep(1);
            }
            return false;
        }
    }
}
