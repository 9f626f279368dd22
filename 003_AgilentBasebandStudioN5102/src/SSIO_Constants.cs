using System;
namespace Agilent.BasebandStudio.N5102
{
    /// <summary>
    /// Specifies the hardware behind the programmable instructions.
    /// </summary>
    public enum N5102Fpgas
    {
        /// <summary>
        /// FPGA implements instructions to access FPGAs using SSIO.
        /// </summary>
        N5102_SSIO_FPGA,

        /// <summary>
        /// FPGA implements instructions to develop custom resampling code.
        /// </summary>
        N5102_APPS_FPGA,

        /// <summary>
        /// FPGA implements interface to VXIbus and data input/output pins.
        /// </summary>
        N5102_IO_BUFF_FPGA,

        /// <summary>
        /// Number of N5102 FPGAs, non valid choice, internal use only.
        /// </summary>
        NUM_N5102_FPGAS
    };
    /// <summary>
    /// Specifies the register names in the IO Buffer.
    /// </summary>
    public enum N5102IoBufferRegister
    {
        ///<summary>Allows programming of ports connected to N5101A.</summary>
        IOBUFF_VERSION_REGISTER = 14,

        ///<summary>Allows programming of values sent to N5101A.</summary>
        IOBUFF_DUT_SENSE_REGISTER = 15,

        IOBUFF_DCM_RESET = 16,

        ///<summary>Allows programming of values to be received from N5101A.</summary>
        IOBUFF_STATUS_REGISTER = 18,     

        ///<summary>Checks if IOBuff DCM is locked or not.</summary>
        IOBUFF_DCM_STATUS_REGISTER = 27
    };
    /// <summary>
    /// Specifies the register names of the APPS FPGA.
    /// </summary>
    public enum N5102ControlRegister
    {

        ///<summary>Value of master reset.</summary>
        MASTER_RESET_REGISTER = 0x1,
        ///<summary>Value of loopback mode.</summary>
        LOOPBACK_MODE_REGISTER = 0x2,

        /// <summary>Unused</summary>
        APPS_TEST_LED = 0x8,
        /// <summary>Value of the Status Register.</summary>
        STATUS_REGISTER = 0x10,
        ///<summary>Value of applications mask register.</summary>
        APPS_MASK_REGISTER = 0x11,
        ///<summary>Value of IO buffer mask register.</summary>
        IOBUFF_MASK_REGISTER = 0x12,
        ///<summary>Value of reverse FIFO mask register.</summary>
        REV_FIFO_RESET_REGISTER = 0x13,

        DATA_DIRECTION_REGISTER = 0x41,
        ///<summary>Value of numeric format.</summary>
        NUMERIC_FORMAT_REGISTER = 0x42,
        ///<summary>Value of word size.</summary>
        WORD_SIZE_REGISTER = 0x43,
        ///<summary>Value of data bus width.</summary>
        busWidth_REGISTER = 0x44,
        ///<summary>Value of bit order.</summary>
        BIT_ORDER_REGISTER = 0x45,
        ///<summary>Value of interleaving status.</summary>
        INTERLEAVE_REGISTER = 0x46,
        ///<summary>Value of signal type.</summary>
        SIGNAL_TYPE_REGISTER = 0x47,
        ///<summary>Value of IF format.</summary>
        IF_FORMAT_REGISTER = 0x48,

        //bit 0=I; bit 1=Q
        ///<summary>Value of whether I or Q is to be negated.</summary>
        DATA_NEGATE_REGISTER = 0x49,

        //bit 0=I;bit 1=Q
        ///<summary>Value of whether I or Q is to be inverted.</summary>
        DATA_INVERT_REGISTER = 0x4A,
        ///<summary>Value of port configuration (serial/parallel).</summary>
        PORT_CONFIG_REGISTER = 0x4B,
        ///<summary>Specifies whether IQ Swap is ON or OFF.</summary>
        IQ_SWAP_REGISTER = 0x4C,
        ///<summary>Specifies frame polarity.</summary>
        FRAME_POLARITY_REGISTER = 0x4D,
        ///<summary>Value of bit alignment register.</summary>
        BIT_ALIGNMENT_REGISTER = 0x4E,
        ///<summary>Value of frame delay register.</summary>
        FRAME_DELAY_REGISTER = 0x4F,

        ///<summary>Value of the clock source register.</summary>
        CLK_SOURCE_REGISTER = 0x81,
        ///<summary>Value of the clock phase register.</summary>
        CLK_PHASE_REGISTER = 0x82,
        ///<summary>Value of the clock skew register.</summary>
        CLK_SKEW_REGISTER = 0x83,
        ///<summary>Value of the clocks per sample register.</summary>
        CLKS_PER_SAMP_REGISTER = 0x85, //Clocks per Sample
        ///<summary>Value of the data divider register.</summary>
        DATA_DIVIDER_REGISTER = 0x86, //Data Divider
        ///<summary>Value of the VCO clock divider register.</summary>
        VCO_CLK_DIVIDER_REGISTER = 0x87, //VCO Clock Divider
        ///<summary>Value of the clock skew polarity regisater.</summary>
        CLK_SKEW_POLARITY_REGISTER = 0x8A, //Clock Skew Polarity
        ///<summary>Value of the clock band frequency register.</summary>
        CLK_FREQ_BAND_REGISTER = 0x8B, //Clock Freq Band
        ///<summary>Value of the digital clock module of reset.</summary>
        DCM_RESET_REGISTER = 0x8C,

        ///<summary>Value of the timebase reset register.</summary>
        TIMEBASE_RESET_REGISTER = 0xC1,
        ///<summary>Shows if the VCO is on or off.</summary>
        VCO_ON_OFF_REGISTER = 0xC2,     //High = On and  Low = Off
        ///<summary>Indicates whether the reference source is external or internal.</summary>
        REFERENCE_SEL_REGISTER = 0xC3,  //Internal/External Reference
        ///<summary>Value of the reference divider register.</summary>
        REF_DIVIDER_REGISTER = 0xC4,    //Ref Divider

        ///<summary>Value of the timebase lock register.</summary>
        TIMEBASE_LOCK_REGISTER = 0xCC,
        ///<summary>Value of the timebase read address register.</summary>
        TIMEBASE_READ_ADDR_REGISTER = 0xC9,
        ///<summary>Value of the timebase read data register.</summary>
        TIMEBASE_READ_DATA_REGISTER = 0xCA,
        ///<summary>Value of the timebase RD/WR status register.</summary>
        TIMEBASE_RD_WR_STATUS_REGISTER = 0xCE,

        ///<summary>Value of the dither control register.</summary>
        PAREN_DITHER_CONTROL_REGISTER = 0x1C0,
        ///<summary>Value of the dither order register.</summary>
        PAREN_DITHER_ORDER_REGISTER = 0x1C1,
        ///<summary>Value of the prescaler register.</summary>
        PAREN_PRESCALER_REGISTER = 0x1C3,
        ///<summary>Value of the quiet time register.</summary>
        PAREN_QUIET_TIME_REGISTER = 0x1C4,
        ///<summary>Value of the structural spur register, used to eliminate
        /// structural spurs from phase noise measurements.</summary>
        PAREN_STRUCTURE_SPUR_REGISTER = 0x1C9,
        ///<summary>Value of the frequency load register.</summary>
        PAREN_FREQ_LOAD_REGISTER = 0x1CB,
        ///<summary>Value of the status register, indicates if the frequency
        /// has been loaded.</summary>
        PAREN_STATUS_REGISTER = 0x1CF,
        ///<summary>The first frequency register.</summary>
        PAREN_FREQ_0_REGISTER = 0x1D0,
        ///<summary>The second frequency register.</summary>
        PAREN_FREQ_1_REGISTER = 0x1D1,
        ///<summary>The third frequency register.</summary>
        PAREN_FREQ_2_REGISTER = 0x1D2,
        ///<summary>The fourth frequency register.</summary>
        PAREN_FREQ_3_REGISTER = 0x1D3,

        ///<summary>Value of the resampler reset register.</summary>
        RESAMPLER_RESET_REGISTER = 0x101,
        ///<summary>Value of the resampler bypass register.</summary>
        RESAMPLER_BYPASS_REGISTER = 0x102,	//if 1 then disabled
        ///<summary>Value of the resampler out FIFO reset register.</summary>
        RESAMPLER_OUT_FIFO_RESET = 0x10B,

        ///<summary>Value of the resampler coarse time register.</summary>
        RESAMPLER_COARSE_TIME_REGISTER = 0x120,
        ///<summary>Value of the resampler fine time register.</summary>
        RESAMPLER_FINE_TIME_REGISTER = 0x121,
        ///<summary>Value of the resampler modulation fine time register.</summary>
        RESAMPLER_MOD_FINE_TIME_REGISTER = 0x122,
        ///<summary>Value of the resampler delta time register.</summary>
        RESAMPLER_DELTA_TIME_REGISTER = 0x123,
        ///<summary>Value of the resampler coarse frequency register.</summary>
        RESAMPLER_COARSE_FREQ_REGISTER = 0x124,
        ///<summary>Value of the resampler fine frequency register.</summary>
        RESAMPLER_FINE_FREQ_REGISTER = 0x125,
        ///<summary>Value of the resampler modulation fine frequency register.</summary>
        RESAMPLER_MOD_FINE_FREQ_REGISTER = 0x126,
        ///<summary>Value of the resampler delta frequency register.</summary>
        RESAMPLER_DELTA_FREQ_REGISTER = 0x127,

        ///<summary>Value of the resampler real scale register.</summary>
        RESAMPLER_REAL_SCALE_REGISTER = 0x128,
        ///<summary>Value of the resampler imaginary scale register.</summary>
        RESAMPLER_IMAG_SCALE_REGISTER = 0x129,
        ///<summary>Value of the resampler real offset register.</summary>
        RESAMPLER_REAL_OFFSET_REGISTER = 0x12A,
        ///<summary>Value of the resampler imaginary offset register.</summary>
        RESAMPLER_IMAG_OFFSET_REGISTER = 0x12B,
        ///<summary>Value of the resampler real gain register.</summary>
        RESAMPLER_REAL_GAIN_REGISTER = 0x12C,
        ///<summary>Value of the resampler imaginary gain register.</summary>
        RESAMPLER_IMAG_GAIN_REGISTER = 0x12D,
        ///<summary>Value of the resampler modulation register.</summary>
        RESAMPLER_MODE_REGISTER = 0x12E,
        ///<summary>Value of the resampler trigger register.</summary>
        RESAMPLER_TRIGGER_REGISTER = 0x12F,

        ///<summary>Value of the IO buffer read back register.</summary>
        IOBUFF_READBACK_REGISTER = 0x141,
        ///<summary>Value of the IO buffer output register.</summary>
        IOBUFF_DISABLE_OUTPUT_REGISTER = 0x142,

        ///<summary>Value of the DAC VOUT select register.</summary>
        VOUT_SELECT_REGISTER = 0x181,
        ///<summary>Value of the DAC address register.</summary>
        VREF_DAC_SYNC_REGISTER = 0x182,
        ///<summary>Value of tye DAC voltage register.</summary>
        VREF_DAC_DIN_REGISTER = 0x183,
        ///<summary>Value of the DAC clock.</summary>
        VREF_DAC_SCLK_REGISTER = 0x184

    };

    /// <summary>
    /// Specifies the type of configuration on FPGA.
    /// </summary>
    public enum N5102AppsFpgaType
    {
        AppsFpga_OUT = 1,
        AppsFpga_IN = 0,
        AppsFpga_COUNT = AppsFpga_OUT
    };
    /// <summary>
    /// Specifies the type of IO buffer on FPGA.
    /// </summary>
    public enum N5102IoBufferFpgaType
    {
        DigBus_OUT,		//0
        LVPECL_OUT,
        LVTTL_OUT,
        CMOS15_OUT,
        CMOS18_OUT,
        CMOS25_OUT,
        CMOS33_OUT,
        SSTL_OUT,
        HSTL_OUT,
        LOOPBACK,

        DigBusIF_OUT,	//0x0a
        DigBusSER_OUT,

        DigBus_IN,	//0x0C
        LVTTL_IN,
        CMOS15_IN,
        CMOS18_IN,
        CMOS25_IN,
        CMOS33_IN,
        COUNT

    }
    /// <summary>
    /// Specifies the other type of Interface or peripheral devices.
    /// </summary>
    public enum N5102IoBuffFpgas
    {
        DigBus_IOB_FPGA,
        CMOS_IOB_FPGA
    }
    /// <summary>
    /// Specifies the possible defaults for APPS FPGA.
    /// </summary>
    public enum N5102AppsFpgas
    {
        DEFAULT_APPS_FPGA,
    }
}
