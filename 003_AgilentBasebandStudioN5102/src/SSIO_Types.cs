using System;

namespace Agilent.BasebandStudio.N5102
{
    public enum SSIO_Command
    {
        RESET,
        CHIP_SELECT,
        REG_LENGTH,
        PAGE_SELECT,
        REG_SELECT,
        DATA
    }
    public enum ComponentType
    {
        XILINX, ALTERA, EPC2
    };
    public enum SSIO_Instruction
    {
        NONE,
        PAR_WRITE,
        PAR_READ,
        SER_WRITE,
        SER_READ,
        INTR_CLEAR,
        USER_RESET
    }
    public enum SSIO_Error
    {
        SSIO_ERR__NO_ERR,
        SSIO_ERR__NOT_ENOUGH_DATA,
        SSIO_ERR__BUFFER_TOO_SMALL,
        SSIO_ERR__READ_TIME_OUT
    }
    /// <summary>
    /// Specifies the error codes.
    /// </summary>
    public enum Err
    {
        /// <summary>
        /// No Error
        /// </summary>
        N5102NoError,
        /// <summary>
        /// To show that clock rate is not in the correct range. Clock Rate will be clipped
        /// to the Upper Limit.
        /// </summary>
        N5102ClockRateClippedToUpper,
        /// <summary>
        /// To show that clock rate is not in the correct range. Clock Rate will be clipped
        /// to the Lower Limit.
        /// </summary>
        N5102ClockRateClippedToLower,
        /// <summary>
        /// To show that clock rate and phase have a conflict. Frequency is out of range
        /// for the phase setting. The system will try to reduce the clock phase.
        /// </summary>
        N5102FreqValueConflictsWithPhaseSetting,
        /// <summary>
        /// To show that clock skew is beyond the range of the system. Clock
        /// Skew will be set to the max or min limit value.
        /// </summary>
        N5102FreqChangeSetSkewToZero,
        /// <summary>
        /// Unable to start control. Sweep sources are on External Clock but control
        /// is not connected.
        /// </summary>
        N5102ForcedOffAfterDisconnect,
        /// <summary>
        /// No response from Loopback.
        /// </summary>
        N5102NotConnectedLoopbackFailed
    };
    ///<summary>
    /// Defines a structure Version to give version of a Programmed Image in FPGA.
    /// Use Status function to make a call to Fpga_Config_Info to get values of Structure
    /// Version.
    ///</summary>
    public struct FpgaConfigInfo
    {
        public int SSIO_chip_select;
        public bool auto_config;
        public ushort status_addr;
        public ushort status_length;
        public ComponentType component_type;

        public int num_versions;
        public VersionDetails[] versions; //array of version structures of length num_versions
    };


    /// <summary>
    /// Specifies the bit order.
    /// </summary>
    public enum N5102BitOrder
    {
        /// <summary>
        /// The bit order is MSB.
        /// </summary>
        MSB,

        /// <summary>
        /// The bit order is LSB.
        /// </summary>
        LSB
    };
    /// <summary>
    /// Specifies the Clock Phase in degree.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(Agilent.BasebandStudio.N5102.ClockPhaseType))]
    public enum ClockPhaseEnum
    {
        /// <summary>
        /// Set the clock phase to 0 degree. 
        /// </summary>
        _0 = 0,

        /// <summary>
        /// Set the clock phase to 90 degree. 
        /// </summary>
        _90 = 90,

        /// <summary>
        /// Set the clock phase to 180 degree. 
        /// </summary>
        _180 = 180,

        /// <summary>
        /// Set the clock phase to 270 degree. 
        /// </summary>
        _270 = 270
    }
    /// <summary>
    /// Specifies the number of clocks per sample word that will be sent to the application during input. 
    /// Zero outputs are appended to the application if 'Clocks per sample word' is greater than 1.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(Agilent.BasebandStudio.N5102.CPS_TypeConverter))]
    public enum ClocksPerSampleEnum
    {
        /// <summary>
        /// The input is 1 clock per sample.
        /// </summary>                    
        One = 1, 

        /// <summary>
        /// The input is 2 clocks per sample.
        /// </summary>                    
        Two = 2,
         
        /// <summary>
        /// The input is 4 clock per sample.
        /// </summary>                    
        Four = 4,
         
        /// <summary>
        /// Not Availiable.
        /// </summary>                    
        NA = 5
    };
    /// <summary>
    /// Specifies the clock source for the instrument.
    /// </summary>
    public enum N5102ClockSource
    {
        /// <summary>
        /// Use the internal clock.
        /// </summary>
        Internal,

        /// <summary>
        /// Use the external clock.
        /// </summary>
        External,

        /// <summary>
        /// Use the device clock
        /// </summary>
        Device
    };
    /// <summary>
    /// Specifies the direction of the data bus.
    /// </summary>
    public enum N5102DataDirection
    {
        /// <summary>
        /// Input data.
        /// </summary>
        Input,

        /// <summary>
        /// Output data. 
        /// </summary>
        Output
    };
    /// <summary>
    /// Specifies the Data Interface Format.
    /// </summary>
    public enum N5102DataIfFormat
    {
        /// <summary>
        /// The data is 4*Fs.  
        /// </summary>
        FS4,   //4*Fs
        
        /// <summary>
        /// The data is 8*Fs. 
        /// </summary>
        FS8,   //8*Fs
        
        /// <summary>
        /// The data is 3*8*Fs.
        /// </summary>
        ThreeFS8
    };
    /// <summary>
    /// Specifies the type of the data coming into or going to the instrument.
    /// </summary>
    public enum N5102DataSignalType
   {
        /// <summary>
        /// The data is in I/Q form.
        /// </summary>
        IQ,
        /// <summary>
        /// The data is in IF form.
        /// </summary>
        IF
    };
    
    /// <summary>
    /// Specifies the numeric format for the instrument to use with data.
    /// </summary>
    public enum N5102NumericFormat
    {
        /// <summary>
        /// The numeric format is Two's complement.
        /// </summary>
        Twos_Complement,

        /// <summary>
        /// The numeric format is Offset binary.
        /// </summary>
        Offset_binary
    };
    /// <summary>
    /// Specifies how to map the Parallel signal.
    /// </summary>
    
    public enum N5102ParallelSignalMapping
    {
        /// <summary>
        /// I/Q input to I/Q output.
        /// </summary>
        IQ_to_IQ = 0,

        /// <summary>
        /// I/Q input to IQ/QI output.
        /// </summary>
        IQ_to_Interleaved_IQ = 1,

        /// <summary>
        /// I/Q input to QI/IQ output.
        /// </summary>
        IQ_to_Interleaved_QI = 2,

        /// <summary>
        /// I/Q input to IF/IF output.
        /// </summary>
        IQ_to_Complex_IF = 3,

        /// <summary>
        /// Real/Imaginary input to Real/Imaginary output.
        /// </summary>
        Real_IF_to_Real_IF = 4

    };
    /// <summary>
    /// Specifies the I/Q polarity.  
    /// When the polarity is negated the output of the console is flipped about the x-axis of the constellation.  
    /// </summary>
    public enum N5102Polarity
    {
        /// <summary>
        /// The polarity is Negative.
        /// </summary>
        Negative = 1,

        /// <summary>
        /// The polarity is Positive.
        /// </summary>
        Positive = 0
    };
    /// <summary>
    /// Specifies the port configuration.
    /// </summary>
    public enum N5102PortConfiguration
    {
        /// <summary>
        /// Port is set in Parallel configuration.
        /// </summary>
        Parallel,

        /// <summary>
        /// Port is set in Serial configuration. 
        /// </summary>
        Serial
    };
    /// <summary>
    /// Specifies the reference clock.
    /// </summary>
    public enum N5102ReferenceSource
    {
        /// <summary>
        /// Use oscillator inside the baseband console as the reference clock.
        /// </summary>
        Internal,

        /// <summary>
        /// Use external oscillator as the reference clock.
        /// </summary>
        External
    };
    /// <summary>
    /// Specifies the logic type used for external clock input lines. 
    /// </summary>
    public enum N5102LogicType
    {
        /// <summary>
        /// LVDS logic type.
        /// </summary>
        LVDS = 0x0,

        /// <summary>
        /// LVTTL logic type.
        /// </summary>
        LVTTL = 0x1,

        /// <summary>
        /// CMOS33 logic type.
        /// </summary>
        CMOS33 = 0x2,

        /// <summary>
        /// CMOS25 logic type.
        /// </summary>
        CMOS25 = 0x3,

        /// <summary>
        /// CMOS18 logic type.
        /// </summary>
        CMOS18 = 0x4,

        /// <summary>
        /// CMOS15 logic type.
        /// </summary>
        CMOS15 = 0x5
    };
    /// <summary>
    /// Specifies how to map when using serial cases.
    /// </summary>  
    public enum N5102SerialSignalMapping
    {
        /// <summary>
        /// I/Q input to I/Q output.
        /// </summary>
        IQ_to_IQ = 0,

        /// <summary>
        /// I/Q input to sample interleaved I/Q output.
        /// </summary>
        IQ_to_Sample_Interleaved_IQ = 1,

        /// <summary>
        /// I/Q input to bit interleaved I/Q output
        /// </summary>
        IQ_to_Bit_Interleaved_IQ = 2
    };
    /// <summary>
    /// Concildated enum to indicate changed parameter to the listener.
    /// </summary>
    public enum N5102Properites
    {
        /// <summary>
        /// Bit order has been changed. 
        /// </summary>
        Bitorder=0,
        BreakoutSampleRate, //not defined in .net code

        /// <summary>
        /// The clock phase has been changed.
        /// </summary>
        ClockPhase,

        /// <summary>
        /// The clock polarity has been changed.
        /// </summary>
        ClockPolarity,

        /// <summary>
        /// The clock rate has been changed.
        /// </summary>
        ClockRate,

        /// <summary>
        /// The number of clocks per sample has been changed.
        /// </summary>
        ClocksPerSample,

        /// <summary>
        /// The clock skew has been changed.
        /// </summary>
        ClockSkew,

        /// <summary>
        /// The clock source has been changed.
        /// </summary>
        ClockSource,

        /// <summary>
        /// The data direction has been changed.
        /// </summary>
        DataDirection,

        /// <summary>
        /// The data size has been changed.
        /// </summary>
        DataSize,

        /// <summary>
        /// The frame delay has been changed.
        /// </summary>
        FrameDelay,

        /// <summary>
        /// The frame polarity has been changed.
        /// </summary>
        FramePolarity,

        /// <summary>
        /// The host clock rate has been changed.
        /// </summary>
        HostClockRate,

        /// <summary>
        /// The I/Q polarity has been changed.
        /// </summary>
        IQPolarity,

        /// <summary>
        /// The I/Q Swap status has been changed.
        /// </summary>
        IQSwap,

        IGain,
        QGain,
        INegation,
        QNegation,
        IOffset,
        QOffset,    
    
        /// <summary>
        /// The logic type has been changed.
        /// </summary>
        LogicType,

        /// <summary>
        /// The numeric format has been changed.
        /// </summary>
        NumericFormat,

        /// <summary>
        /// The parallel mapping has been changed.
        /// </summary>
        ParallelSignalMapping,

        /// <summary>
        /// The serial mapping has been changed.
        /// </summary>
        SerialSignalMapping,

        /// <summary>
        /// The port configuration has been changed.
        /// </summary>
        PortConfiguration,

        /// <summary>
        /// The reference frequency has been changed.
        /// </summary>
        ReferenceFrequency,

        /// <summary>
        /// The reference source has been changed.
        /// </summary>
        ReferenceSource,
        
        /// <summary>
        /// The resampler status has been changed.
        /// </summary>
        Resampler,

        /// <summary>
        /// The rotation has been changed.
        /// </summary>
        Rotation,

        /// <summary>
        /// The scale has been changed.
        /// </summary>
        Scale,

        /// <summary>
        /// The session has been changed.
        /// </summary>
        Session,

        /// <summary>
        /// The signal type has been changed.
        /// </summary>
        SignalType,
        State,

        /// <summary>
        /// The word alignment has been changed.
        /// </summary>
        WordAlignment,
        TestType,

    }

    public delegate void N5102PollingStatusEventHandler(N5102StatusEventArgs e);

    public delegate void N5102SampleSizeChangeEventHandler(int sampSize);

    public delegate void N5102SettingsChangeEventHandler(N5102Properites changedProperty);

    public delegate void N5102StatusEventHandler(object sender, N5102StatusEventArgs e);

    public enum DigBus_Data_Type
    {
        DACSamples = 0,
        PFSamples = 1,
        Symbols = 2,
        Samples = 3
    }

    public enum N5102YesNo
    {
        No = 0,
        Yes = 1
    };    

    public enum N5102State
    {
        Off = 0,
        On = 1
    };

    /// <summary>
    /// Structure to store the Status Bits.
    /// </summary>
    public enum N5102StatusBits
    {
        /// <summary>
        /// Input FIFO is not full.
        /// </summary>
        EXPL_STAT_NONE = 0x0,
    
        /// <summary>
        /// Input FIFO is full.
        /// </summary>
        EXPL_STAT_IN_FIFO_FULL = 0x01,   

        /// <summary>
        /// Input FIFO is empty.
        /// </summary>
        EXPL_STAT_IN_FIFO_EMPTY = 0x02,  

        /// <summary>
        /// Output FIFO is full.
        /// </summary>
        EXPL_STAT_OUT_FIFO_FULL = 0x04,

        /// <summary>
        /// Output FIFO is empty.
        /// </summary>
        EXPL_STAT_OUT_FIFO_EMPTY = 0x08,

        /// <summary>
        /// Resample overflow.
        /// </summary>
        EXPL_STAT_RESAMP_OVFLW = 0x0010,

        /// <summary>
        /// VCO is not locked.
        /// </summary>
        EXPL_STAT_VCO_UNLOCK = 0x0020,

        /// <summary>
        /// IO Buffer clock load is off.
        /// </summary>
        EXPL_STAT_IOBUFF_ERR = 0x0040,

        /// <summary>
        /// Internal reverse fifo is empty.
        /// </summary>
        EXPL_STAT_REV_FIFO_EMPTY = 0x0080,

        /// <summary>
        /// Internal reverse fifo is full.
        /// </summary>
        EXPL_STAT_REV_FIFO_FULL = 0x0100,

        /// <summary>
        /// Error text (as in setting to zero) to be cleared.
        /// </summary>
        CLEAR_ERROR_TEXT = 0x09,

        /// <summary>
        /// All of the Status Bits are clear.
        /// </summary>
        EXPL_STAT_ALL = EXPL_STAT_IN_FIFO_FULL |
            EXPL_STAT_IN_FIFO_EMPTY |
            EXPL_STAT_OUT_FIFO_FULL |
            EXPL_STAT_OUT_FIFO_EMPTY |
            EXPL_STAT_RESAMP_OVFLW |
            EXPL_STAT_VCO_UNLOCK |
            EXPL_STAT_IOBUFF_ERR |
            EXPL_STAT_REV_FIFO_EMPTY |
            EXPL_STAT_REV_FIFO_FULL
    };

    /// <summary>
    /// Specifies the IO Buff Status.
    /// </summary>
    public enum N5102IobuffStatusBits
    {
        /// <summary>
        /// IO Buffer is not off.
        /// </summary>
        EXPL_IOBUFF_NONE = 0x0,

        /// <summary>
        /// IO Buffer Clock 1 is not locked.
        /// </summary>
        EXPL_IOBUFF_DCM1_UNLOCK = 0x1,

        /// <summary>
        /// IO Buffer Clock is unused.
        /// </summary>
        EXPL_IOBUFF_UNUSED = 0x2,

        /// <summary>
        /// IO Buffer Clock 2 is not locked.
        /// </summary>
        EXPL_IOBUFF_DCM2_UNLOCK = 0x4,

        /// <summary>
        /// IO Buffer Clock is unused.
        /// </summary>
        EXPL_IOBUFF_UNUSED2 = 0x8,

        /// <summary>
        /// IO Buffer has no clock.
        /// </summary>
        EXPL_IOBUFF_NO_CLOCK = 0x10,

        /// <summary>
        /// Defines all Statuses.
        /// </summary>
        EXPL_IOBUFF_ALL = EXPL_IOBUFF_DCM1_UNLOCK | EXPL_IOBUFF_UNUSED | EXPL_IOBUFF_DCM2_UNLOCK | EXPL_IOBUFF_UNUSED2 | EXPL_IOBUFF_NO_CLOCK
    };

    /// <summary>
    /// Specified the type of loopback test to perform.
    /// </summary>
    public enum N5102LoopbackTestType
    {
        /// <summary>
        /// A test of the N5102A hardware digital bus internal state machines
        /// </summary>
        DigBus = 0,
        /// <summary>
        /// A test of the N5102A hardware digital bus and cable from the N5101A mainframe to the N5102A
        /// </summary>
        Cable,
        /// <summary>
        /// A full test of the N510A and N5102A 
        /// </summary>
        N5102A,
        /// <summary>
        /// A test of the N5102A hardware with device clock connected to the digital bus clock
        /// </summary>
        Device
    };

    public enum N5102LoopbackModeType
    {
        LoopbackModeType_OFF = 0x0,
        LoopbackModeType_DIGBUS = 0x1,
        LoopbackModeType_DEVICE_I = 0x2,
        LoopbackModeType_DEVICE_Q = 0x3
    };
}
