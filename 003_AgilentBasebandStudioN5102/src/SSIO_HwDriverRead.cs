using System;

namespace Agilent.BasebandStudio.N5102
{
    public partial class SSIO_HwDriver
    {
        //this reverses the order of bits in a byte, from a table built on first use
        public byte reverse_bits(byte b)
        {
            if (!reverseBitsInitialized)
            {
                for (int i = 0; i < 256; i++)
                    reverseBits[i] = Convert.ToByte(reverse_bits(Convert.ToUInt16(i)) >> 8);
                reverseBitsInitialized = true;
            }
            return reverseBits[b];
        }
        //this reads the selected register of the currently specified chip select: after the read instruction
        //and the data header the device answers with the register bytes, least significant first
        public unsafe int register_read(uint reg_addr, /* out */ byte* in_buff, int num_bytes)
        {
            int reg_bytes = Convert.ToInt32((m_reg_length - 1) / 8) + 1;
            if (num_bytes < reg_bytes)
                return Convert.ToInt32(SSIO_Error.SSIO_ERR__BUFFER_TOO_SMALL);

            select_register(reg_addr);
            send_instruction(SSIO_Instruction.PAR_READ);
            write_byte(0x60, false);
            int flag = Convert.ToInt32(SSIO_Error.SSIO_ERR__NO_ERR);
            for (int i = 0; i < reg_bytes && flag == Convert.ToInt32(SSIO_Error.SSIO_ERR__NO_ERR); i++)
                flag = read_byte(in_buff + i);
            write_byte(0x00, false);
            return flag;
        }
    }
}
