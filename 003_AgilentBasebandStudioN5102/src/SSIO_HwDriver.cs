using System;
using System.IO;
using Agilent.BasebandStudio.N5101A;
using System.Threading;

namespace Agilent.BasebandStudio.N5102
{
    public partial class SSIO_HwDriver
    {
        // private flags
        private const uint NO_REG_SELECTED = 0xffff;
        private const uint NO_PAGE_SELECTED = 0xffff;
        private const uint REG_LEN_NOT_SET = 0;
        private const int SSIO_READ_TIME_OUT = 2; // 2 retry count, not time in ms

        // private flags defining the bit locations of SSIO_Instructions, commands, and flags
        private const ushort SSIO_RESET_L_BIT = 0x1;
        private const ushort TX_SEND_BIT = 0x2;
        private const ushort RX_NEXT_BIT = 0x4;
        private const ushort TX_COMPLETE_BIT = 0x1;
        private const ushort RX_DATA_READY_BIT = 0x2;

        // private variables
        private StreamingBuffer m_sBuf;
        bool transferBlkAllocated = false;

        //session variables
        private N5101ASession m_hgSession;
        private N5101AResource m_hgResource;
        private ushort m_baseAddress;

        // private mirrored state machine variables
        private uint m_reg_length;
        private uint m_reg_address;
        private uint m_page_address;
        private SSIO_Instruction m_instruction;
        private uint m_bytes_to_burst;
        private bool reverseBitsInitialized = false;
        private byte[] reverseBits = new byte[256];
        private ushort[] SSIO_Instructions = {0x0000, 0x0F02, 0x2F02, 0x4F02, 0x6F02, 0x8F02, 0xAF02};

        public SSIO_HwDriver(ushort baseAddress)
        {
            init_mirrored_states();
            m_bytes_to_burst = 0;
            transferBlkAllocated = false;
            m_baseAddress = baseAddress;
        }
        //----------------------------------------------------------------------
        // Local Private Memory Mapped Register Access
        //----------------------------------------------------------------------
        public ulong UART_TX_DATA_REG
        {
            get 
            {
                if (HasSession)
                    return Convert.ToUInt64(Session.ReadU2Register(m_baseAddress));
                return 0;
            }
            set
            {
                if (HasSession)
                    Session.WriteU2Register(m_baseAddress, value);
            }
        }
        public uint UART_CTRL_REG
        {
            get
            {
                if (HasSession)
                    return Convert.ToUInt32(Session.ReadU2Register((ushort)(m_baseAddress + 0x01)));
                return 0;
            }
            set
            {
                if (HasSession)
                    Session.WriteU2Register((ushort)(m_baseAddress + 0x01), value);
            }
        }

        internal uint UART_STATUS_REG
        {
            get
            {
                if (HasSession)
                    return Convert.ToUInt32(Session.ReadU2Register((ushort)(m_baseAddress + 0x02)));
                return 0;
            }
            set
            {
                if (HasSession)
                    Session.WriteU2Register((ushort)(m_baseAddress + 0x02), value);
            }
        }
        internal uint UART_RX_DATA_REG
        {
            get
            {
                if (HasSession)
                    return Convert.ToUInt32(Session.ReadU2Register((ushort)(m_baseAddress + 0x03)));
                return 0;
            }
            set
            {
                if (HasSession)
                    Session.WriteU2Register((ushort)(m_baseAddress + 0x03), value);
            }
        }
        internal uint UART_FIFO_STATUS
        {
            get
            {
                if (HasSession)
                    return Convert.ToUInt32(Session.ReadU2Register((ushort)(m_baseAddress + 0x06)));
                return 0;
            }
        }
        public uint UART_PROG_STAT_REG
        {
            get
            {
                if (HasSession)
                    return Convert.ToUInt32(Session.ReadU2Register((ushort)(m_baseAddress + 0x05)));
                return 0;
            }
            set
            {
                if (HasSession)
                    Session.WriteU2Register((ushort)(m_baseAddress + 0x05), value);
            }
        }
        //----------------------------------------------------------------------
        //Mirrored State Variables
        //----------------------------------------------------------------------

        private void init_mirrored_states()
        {
            m_reg_length = REG_LEN_NOT_SET;
            m_reg_address = NO_REG_SELECTED;
            m_page_address = NO_PAGE_SELECTED;
            m_instruction = SSIO_Instruction.NONE;
        }
        internal N5101ASession Session
        {
            get
            {
                if (!HasSession)
                    throw new ApplicationException("N5101A session is not open.");
                return m_hgSession;
            }
            set{
                m_hgSession = value;
            }
        }
        internal bool HasSession
        {
            get
            {
                return (m_hgSession != null && m_hgSession.IsOpen);
            }
        }
        //----------------------------------------------------------------------
        //Core SSIO Methods
        //----------------------------------------------------------------------

        //this private function writes out a 16-bit word on the UART bus
        //presumes that UART control register is already setup
        private void write_UInt16(ushort output)
        {
            write_byte(Convert.ToByte(output >> 8), false);
            write_byte(Convert.ToByte(output & 0xff), false);
        }
        //this function sets the UART register to write a byte and sends it to the APPS FPGA
        public void write_byte(byte output, bool lsb_first)
        {
            if (lsb_first)
                output = reverse_bits(output);
            UART_CTRL_REG = SSIO_RESET_L_BIT;
            UART_TX_DATA_REG = output;
            UART_CTRL_REG = SSIO_RESET_L_BIT | TX_SEND_BIT;
        }
        //this function sends a 16 bit word to the APPS FPGA UART
        //UART control register with data present bit already pre-set
        public void write_word(ulong output)
        {
            UART_TX_DATA_REG = output;
        }
        //this reads a byte from the SSIO.  It fails after 2 retries
        public unsafe int read_byte(byte* in_buff)
        {
            //clear RX_NEXT Bit
            UART_CTRL_REG = UART_CTRL_REG & (uint)(0xff & ~RX_NEXT_BIT);
            int num_tries = 1;
            while ((UART_STATUS_REG & RX_DATA_READY_BIT) == 0)
            {
                if (num_tries++ > SSIO_READ_TIME_OUT) //can be as low as 2, make it conservative, but 4 is too high.
                {
                    *in_buff = 0;
                    return Convert.ToInt16(SSIO_Error.SSIO_ERR__READ_TIME_OUT);
                }
                // Make sure the DAQ library is not blocked.
                Thread.Sleep(new TimeSpan(10));
            }
            //set RX_NEXT Bit
            UART_CTRL_REG = UART_CTRL_REG | RX_NEXT_BIT;
            //write the read byte
            *in_buff = Convert.ToByte(UART_RX_DATA_REG & 0xff);
            return Convert.ToInt16(SSIO_Error.SSIO_ERR__NO_ERR);
        }
        //this reverse the order of bits in a 16 bit value and is used to convert the little endian input word
        //into big endian format
        public ushort reverse_bits(ushort b)
        {
            ushort c = 0;
            ushort mask = 1;
            for (ushort i = 0; i < 16; i++)
            {
                c |= Convert.ToUInt16((b & mask) << 15 - i);
                b >>= 1;
            }
            return c;
        }
        //this functions issues a synchronous reset to the APPS FPGA UART
        public void reset()
        {
            UART_CTRL_REG = 0;
            UART_STATUS_REG = 0;
            UART_RX_DATA_REG = 0; //clear any pending rx data
            write_UInt16(0xff7f);
            write_UInt16(0x96d8);
            write_byte(0x00, false);
            init_mirrored_states();
        }
        //this function wakes up the SSIO module by clocking in at least 2**14 zeros
        public void wake_up()
        {
            //send 2**14 at rst=0
            //make sure to get one CM strobe
            for (int i = 0; i < 16386; i++)
                write_UInt16(0xffff);
            reset();
        }
        //this selects a serial device using chip select
        public void select_device(int chip_select)
        {
            write_byte(0x7f, false);
            byte chip = Convert.ToByte(chip_select & 0xf);
            write_byte(chip, false);
            init_mirrored_states();
        }

        public void set_register_length(UInt32 reg_size)
        {
            if (reg_size != m_reg_length)
            {
                reg_size -= 3;
                byte CTRL_BYTE_3 = Convert.ToByte(0x3f | ((reg_size & 0x01) << 7));
                write_byte(CTRL_BYTE_3, false);
                byte CTRL_BYTE_2 = Convert.ToByte((reg_size & 0x1fe) >> 1);
                write_byte(CTRL_BYTE_2, false);
                byte CTRL_BYTE_1 = Convert.ToByte((reg_size & 0xfe00) >> 9);
                write_byte(CTRL_BYTE_1, false);
                byte CTRL_BYTE_0 = 0x00;
                write_byte(CTRL_BYTE_0, false);
                m_reg_length = reg_size + 3;
            }
        }

        public void select_page(uint page_addr)
        {
            if (page_addr != m_page_address)
            {
                byte CTRL_BYTE_2 = Convert.ToByte(0x1f | ((page_addr & 0x3) << 6));
                write_byte(CTRL_BYTE_2, false);
                byte CTRL_BYTE_1 = Convert.ToByte((page_addr & 0x3fc) >> 2);
                write_byte(CTRL_BYTE_1, false);
                byte CTRL_BYTE_0 = 0x00;
                write_byte(CTRL_BYTE_0, false);
                m_page_address = page_addr;
            }
        }
        public void select_register(uint reg_addr)
        {
            if (reg_addr != m_reg_address)
            {
                // make sure register length is set before select, otherwise this command will go through but SSIO will still 
                //have the previous length value resulting in messing up the output values
                byte CTRL_BYTE_2 = Convert.ToByte(0x07 | ((reg_addr & 0x0f) << 4));
                write_byte(CTRL_BYTE_2, false);
                byte CTRL_BYTE_1 = Convert.ToByte((reg_addr & 0x3f0) >> 4);
                write_byte(CTRL_BYTE_1, false);
                byte CTRL_BYTE_0 = 0x00;
                write_byte(CTRL_BYTE_0, false);
                m_reg_address = reg_addr;
            }
        }
        //this function sends various SSIO instruction via UART
        internal void send_instruction(SSIO_Instruction instruction)
        {
            if (instruction != m_instruction)
            {
                write_UInt16(SSIO_Instructions[Convert.ToInt16(instruction)]);
                m_instruction = instruction;
            }
        }
        public void send_data(byte[] out_data, int num_bytes, bool lsb_first)
        {
            write_byte(0x60, false);
            for (int i = 0; i < num_bytes; i++)
                write_byte(out_data[i], lsb_first);
            write_byte(0x00, false);
        }
        public void send_serial_data(byte[] out_data, int num_bytes, bool lsb_first)
        {
            write_byte(0x60, false);
            for (int i = 0; i < num_bytes; i++)
                write_byte(out_data[i], lsb_first);
            write_byte(0x00, false);
        }
        public void send_serial_word(byte[] out_data, int num_bytes, bool lsb_first, bool fWord)
        {
            write_byte(0x60, false);

            ulong newWord = 0;

            UART_PROG_STAT_REG = 0x1;    //On high speed fixed rate pin
            for (int byteIndex = 0; byteIndex < num_bytes; byteIndex += 8)
            {
                if (fWord)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        newWord <<= 8;
                        if (lsb_first)
                            newWord |= reverse_bits(out_data[byteIndex + i]);
                        else
                            newWord |= out_data[byteIndex + i];
                    }
                }
                else
                {
                    for (int i = 7; i >= 0; i--)
                    {
                        newWord <<= 8;
                        if (lsb_first)
                            newWord |= reverse_bits(out_data[byteIndex + i]);
                        else
                            newWord |= out_data[byteIndex + i];
                    }
                }
                write_word(newWord);
            }
            UART_PROG_STAT_REG = 0x0;    //off High speed fixed rate
            write_byte(0x00, false);
        }
        //this function writes a UInt32 to the specified register address using the currently specified chip select
        public int register_write(uint reg_addr, UInt32 out_data)
        {
            if (m_reg_length > 32)
                return Convert.ToInt16(SSIO_Error.SSIO_ERR__NOT_ENOUGH_DATA);

            if (m_reg_length == REG_LEN_NOT_SET)
            {
                Console.Write("stop!\n");
                return Convert.ToInt16(SSIO_Error.SSIO_ERR__NOT_ENOUGH_DATA);
            }

            int num_bytes = Convert.ToInt32((m_reg_length - 1) / 8) + 1;
            byte[] out_dataBytes = new byte[num_bytes];
            for (int i = 0; i < num_bytes; ++i)
            {
                out_dataBytes[i] = Convert.ToByte(out_data & 0xff);
                out_data = out_data >> 8;
            }
            return register_write(reg_addr, out_dataBytes, num_bytes); ;
        }
        //this function writes a 16 bit uint to the specified register address using the currently specified
        //chip select
        public int register_write(uint reg_addr, UInt16 out_data)
        {
            if (m_reg_length > 16 || m_reg_length == REG_LEN_NOT_SET)
                return Convert.ToInt16(SSIO_Error.SSIO_ERR__NOT_ENOUGH_DATA);

            int num_bytes = Convert.ToInt32((m_reg_length - 1) / 8) + 1;
            byte[] out_dataBytes = new byte[num_bytes];
            for (int i = 0; i < num_bytes; ++i)
            {
                out_dataBytes[i] = Convert.ToByte(out_data & 0xff);
                out_data = Convert.ToUInt16(out_data >> 8);
            }
            return register_write(reg_addr, out_dataBytes, num_bytes); ;
        }
        //this function writes a byte to the specified register address using the currently specified chip select
        public int register_write(uint reg_addr, byte out_data)
        {
            if (m_reg_length > 8)
                return Convert.ToInt16(SSIO_Error.SSIO_ERR__NOT_ENOUGH_DATA);

            byte[] out_dataBytes = { out_data };
            return register_write(reg_addr, out_dataBytes, 1);
        }
        //this function actually shifts out the data to the specified register address using the currently specified
        //chip select and current register length
        public int register_write(uint reg_addr, byte[] out_data, int num_bytes)
        {
            if (num_bytes < Convert.ToInt32((m_reg_length - 1) / 8 + 1))
                return Convert.ToInt16(SSIO_Error.SSIO_ERR__NOT_ENOUGH_DATA);

            select_register(reg_addr);
            send_instruction(SSIO_Instruction.PAR_WRITE);
            send_data(out_data, Convert.ToInt32((m_reg_length - 1) / 8) + 1, false);
            return Convert.ToInt16(SSIO_Error.SSIO_ERR__NO_ERR);
        }

        public void serial_write(byte[] data_buffer, ushort num_bytes, bool lsb_first)
        {
            set_register_length(Convert.ToUInt32(num_bytes * 8));
            send_instruction(SSIO_Instruction.SER_WRITE);
            send_serial_data(data_buffer, num_bytes, lsb_first);
        }

        public void serial_word(byte[] data_buffer, int num_bytes, bool lsb_first, bool fWord)
        {
            // The data goes out in words of 8 bytes: pad the end of the data with zeros
            byte[] padded = new byte[(num_bytes + 7) / 8 * 8];
            Array.Copy(data_buffer, padded, num_bytes);
            set_register_length(Convert.ToUInt32(padded.Length * 8));
            send_instruction(SSIO_Instruction.SER_WRITE);
            send_serial_word(padded, padded.Length, lsb_first, fWord);
        }

        private StreamingBuffer recurseTransferBlk(int blkLen)
        {
            // This method allocates a stream buffer.  The call will be repeated
            // until a buffer with a zero offset is returned.
            StreamingBuffer sBuf = Session.AllocStreamingBuffer(blkLen);
            if (sBuf.Offset == 0)
            {
                // Default buffer returned.  Return this buffer.
                return sBuf;
            }

            // Buffer not a default buffer, repeat allocation.
            return recurseTransferBlk(blkLen);
        }

        // Transfer a block of data to a UART.  This uses a streaming buffer for
        // data transfer.  Data is sent without leveraging the fixed rate feature
        // of the APPS FPGA.
        public void stream_blk(byte[] buf, int blkLen)
        {
            // Ensure the block is a multiple of 8 for padding the end of data
            int padLen = 8 - (blkLen % 8);
            if (padLen < 8) { blkLen += padLen; }
  
            // Check to see if a transfer buffer is already allocated and that
            // enough buffer is allocated.
            if (!transferBlkAllocated || blkLen > m_sBuf.Length) 
            {
                // Lack of previously allocated buffer or insufficient preallocated
                // buffer necessitates reallocation of the buffer.
                m_sBuf = recurseTransferBlk(blkLen);

                transferBlkAllocated = true;
            }

            // Copy data to transfer buffer
            for (int dataIdx = 0; dataIdx < blkLen; dataIdx++) { m_sBuf.Bytes[dataIdx] = dataIdx < buf.Length ? reverse_bits(buf[dataIdx]) : (byte)0; }

            set_register_length(Convert.ToUInt32(blkLen * 8));
            send_instruction(SSIO_Instruction.SER_WRITE);
            write_byte(0x60, false);

            //On high speed fixed rate pin
            UART_PROG_STAT_REG = 0x03;
            UART_CTRL_REG |= 0x2;

            // Begin asynchronous transfer of the block of data
            try
            {
                IAsyncResult asyncResult = Session.BeginStreamToU2(m_sBuf, m_sBuf.Offset, blkLen, null);

                // Wait until the transfer is done for up to 1 sec.  If transfer completes successfully,
                // the wait method will return true.
                bool complete = asyncResult.AsyncWaitHandle.WaitOne(1000, false);
                if (!complete) { throw new Exception("Failed to complete and async transfer."); }

                // Perform a cleanup on the async transfer.
                Session.EndStreamToU2(asyncResult);

            }
            catch (Exception er)
            {
                throw new Exception("Failed to complete and async transfer.");
            }

            // Wait until the high speed fixed rate transmission is complete
            while ((UART_STATUS_REG & 0x01) != 0x01)
            {
                Thread.Sleep(new TimeSpan(10));
            }

            //off High speed fixed rate...		
            UART_PROG_STAT_REG = 0x02;
            UART_PROG_STAT_REG = 0x00;
            UART_PROG_STAT_REG = 0x02;
            write_byte(0x00, false);
        }

        public void transfer_prog(Stream prog_image, bool revBits)
        {
            if(!HasSession)
                return;

            if(Int32.MaxValue < prog_image.Length)
                throw new Exception("Image to large!!");

            // Image must be brought up to block of 8
            int iLen = Convert.ToInt32(prog_image.Length + 2);
            int padLen = 8 - (iLen % 8);
            iLen += padLen;
            StreamingBuffer sBuf = Session.AllocStreamingBuffer(iLen);
            int count, read = 0;
            while ((count = prog_image.Read(sBuf.Bytes, read, iLen - read)) > 0)
                read += count;
            if(revBits)
            {
                for (int dataIdx = 0; dataIdx < (iLen - padLen); dataIdx++) { sBuf.Bytes[dataIdx] = reverse_bits(sBuf.Bytes[dataIdx]); }
            }

            //On high speed fixed rate pin
            UART_PROG_STAT_REG = 0x01;
            UART_CTRL_REG |= 0x2;

            // Begin asynchronous transfer of the block of data
            IAsyncResult asyncResult = Session.BeginStreamToU2(sBuf, sBuf.Offset, iLen - padLen, null);

            // Wait until the transfer is done or the UART reports the transmission complete.
            while (!asyncResult.IsCompleted &&
                    (UART_STATUS_REG & 0x01) != 0x01)
            {
                Thread.Sleep(new TimeSpan(10));
            };
            Session.EndStreamToU2(asyncResult);

            //off High speed fixed rate...		
            UART_PROG_STAT_REG = 0x0;
        }

        //small routine designed to read 32 bit data from register
        //currently does not support serial register_read
        public unsafe int register_read(uint reg_addr, /* out */ UInt32* in_data)
        {
            if (m_reg_length > 32)
                return Convert.ToInt32(SSIO_Error.SSIO_ERR__BUFFER_TOO_SMALL);
            *in_data = 0; //clear out the data record

            return register_read(reg_addr, (byte*)in_data, 4);
        }

        public unsafe int register_read(uint reg_addr, /* out */ UInt16* in_data)
        {
            if (m_reg_length > 16)
                return Convert.ToInt32(SSIO_Error.SSIO_ERR__BUFFER_TOO_SMALL);
            *in_data = 0;

            // the below byte pointer cast only works on a word boundary
            return register_read(reg_addr, (byte*)in_data, 2);
        }
        //this function reads an 8 bit unsgined integer from a register calling register read.
        //this functions checks if the size of the variable is less than the length of the desired to be read register
        public unsafe int register_read(uint reg_addr, byte* in_data)
        {
            if (m_reg_length > 8)
                return Convert.ToInt32(SSIO_Error.SSIO_ERR__BUFFER_TOO_SMALL);

            return register_read(reg_addr, in_data, 1);
        }
    }
}
