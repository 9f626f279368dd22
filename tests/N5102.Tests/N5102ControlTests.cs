/*
 * Drives N5102Control against an in-memory N5101ASession and reads card registers back by FPGA
 * index, page and address to check what each property change writes. Control opens the session,
 * attaches it and turns the module on, and every StatusChanged message lands in status. Tests can
 * therefore assert both register contents and the events raised. Other tests go below the control
 * to the bus device and the SSIO driver, using reflection where members are not public.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5102;
using Xunit;

public class N5102ControlTests
{
    const ushort Base = 0x40;
    /// <summary>
    /// Bank indices for Register and write are 0 for the SSIO, 1 for the application FPGA and 2 for
    /// the IO buffer; Page is the page of the application FPGA registers.
    /// </summary>
    const int SSIO = 0, APPS = 1, IOBUF = 2, Page = 1;
    /// <summary>
    /// xUnit makes a new instance for each test, so the session's registers and the status list
    /// start empty every time.
    /// </summary>
    readonly N5101ASession session = new N5101ASession(Base);
    readonly List<string> status = new List<string>();

    /// <summary>
    /// The handler and Session are attached before State is set, so messages raised while loading
    /// are caught. Pass open false to take the refusal path, and card to give a copy its own
    /// untouched session.
    /// </summary>
    N5102Control Control(bool open = true, bool on = true, N5101ASession card = null)
    {
        card = card ?? session;
        if (open)
            card.Open();
        N5102Control c = new N5102Control(Base, "");
        c.StatusChanged += (s, e) => status.Add(e.EventMsg);
        c.Session = card;
        if (on)
            c.State = N5102State.On;
        return c;
    }

    [Fact]
    public void StateOnLoadsBothFpgasAndWritesTheSetup()
    {
        N5102Control c = Control();
        Assert.Equal(N5102State.On, c.State);
        Assert.Equal(0xFu, session.Register(SSIO, 0, 11));          // DONE and INIT_B of APPS and IO buffer
        Assert.Equal(3u, session.Register(APPS, Page, 0x181));      // VOUT_SELECT: CMOS 3.3 V
        Assert.Equal(1u, session.Register(APPS, Page, 0x81));       // CLK_SOURCE: internal VCO
        Assert.Equal(16u, session.Register(APPS, Page, 0x43));      // WORD_SIZE
    }

    [Fact]
    public void ClockRateChangeWritesVcoAndDividers()
    {
        N5102Control c = Control();
        c.ClockRate = 50e6;
        Assert.Equal(3u, session.Register(APPS, Page, 0x87));       // VCO divider: 50 MHz * 2^3 = 400 MHz
        Assert.Equal(2u, session.Register(APPS, Page, 0xC4));       // reference divider: 10 MHz / 4
        // Worked chain for 50 MHz: VCO 400 MHz, reference 10 MHz / 4 = 2.5 MHz, integer ratio 400
        // / 2.5 = 160.
        Assert.Equal(160u, session.Register(APPS, Page, 0x1D3));    // PLL integer ratio 400 MHz / 2.5 MHz
        Assert.True(c.isVcoLocked);
        Assert.False(new N5102VCO_Control(new N5102_DigBus_Device(Base) { Session = session }).setFrequency(400e6, 10e6));  // waits for the lock
    }

    [Fact]
    public void TextThatIsNoValueIsRefused()
    {
        PropertyDescriptor rate = TypeDescriptor.GetProperties(typeof(N5102Control))["ClockRate"];
        // The property's type converter parses text as a text box entry would, and non-numeric
        // text must throw.
        Assert.ThrowsAny<Exception>(() => rate.Converter.ConvertFromString("fast"));
    }

    [Fact]
    public void DataFormatChangeWritesItsRegisters()
    {
        N5102Control c = Control();
        c.NumericFormat = N5102NumericFormat.Offset_binary;
        c.DataSize = 12;
        Assert.Equal(1u, session.Register(APPS, Page, 0x42));
        Assert.Equal(12u, session.Register(APPS, Page, 0x43));
    }

    [Fact]
    public void RotationChangeWritesTheScale()
    {
        N5102Control c = Control();
        c.Rotation = 90;
        // 131071 is 2^17 - 1; 2 sin 90 = 2 is beyond that range, so the register holds its
        // ceiling.
        Assert.Equal(131071u, session.Register(APPS, Page, 0x129));   // imaginary scale: 2 sin 90, clipped
    }

    [Fact]
    public void PortConfigurationTakesTheMappingOfItsPort()
    {
        N5102Control c = Control();
        c.ParallelSignalMapping = N5102ParallelSignalMapping.IQ_to_Interleaved_IQ;
        c.SerialSignalMapping = N5102SerialSignalMapping.IQ_to_Bit_Interleaved_IQ;
        // Both mappings are set before the port switch, so switching picks up the mapping of the
        // new port. For Parallel with interleaved IQ, INTERLEAVE becomes 1.
        c.PortConfiguration = N5102PortConfiguration.Parallel;
        Assert.Equal(1u, session.Register(APPS, Page, 0x46));         // INTERLEAVE: I first
        c.ParallelSignalMapping = N5102ParallelSignalMapping.Real_IF_to_Real_IF;
        c.SerialSignalMapping = N5102SerialSignalMapping.IQ_to_IQ;
        c.PortConfiguration = N5102PortConfiguration.Serial;
        Assert.Equal(0u, session.Register(APPS, Page, 0x46));         // INTERLEAVE: off
        // With serial output and 16-bit words, the breakout sample rate is the clock rate divided
        // by 16.
        Assert.Equal(16.0, c.ClockRate / c.BreakoutSampleRate);      // 16 clocks a 16-bit sample
    }

    [Fact]
    public void ImportRestoresAnExport()
    {
        N5102Control c = Control();
        c.ClockRate = 50e6;
        c.NumericFormat = N5102NumericFormat.Offset_binary;
        c.DataSize = 12;
        c.FrameDelay = 3;
        StringWriter xml = new StringWriter();
        using (XmlWriter w = XmlWriter.Create(xml))
            c.Export(w);

        N5102Control copy = Control(on: false, card: new N5101ASession(Base));
        copy.Import(XmlReader.Create(new StringReader(xml.ToString())));
        Assert.Equal(50e6, copy.ClockRate);
        Assert.Equal(N5102NumericFormat.Offset_binary, copy.NumericFormat);
        Assert.Equal(12u, copy.DataSize);
        Assert.Equal(3, copy.FrameDelay);
        Assert.DoesNotContain(status, m => m.StartsWith("Failed"));
    }

    [Fact]
    public void ClockRateOutOfRangeIsClipped()
    {
        N5102Control c = Control();
        c.ClockRate = 1e9;
        // Exact equality of status also proves that turning on raised no message and that each
        // clip raised one, upper before lower.
        Assert.Equal(150e6, c.ClockRate);                           // CMOS parallel output
        c.ClockRate = 10;
        Assert.Equal(1000.0, c.ClockRate);
        Assert.Equal(new[] { N5102StatusEventArgs.N5102ClockRateClippedToUpper, N5102StatusEventArgs.N5102ClockRateClippedToLower }, status);
    }

    [Fact]
    public void SessionNotOpenKeepsTheModuleOff()
    {
        N5102Control c = Control(open: false);
        Assert.Equal(N5102State.Off, c.State);
        Assert.False(c.isN5102Connected);
        Assert.Contains(N5102StatusEventArgs.N5102OffOrNotConnected, status);
    }

    [Fact]
    public void StatusIsReportedOnceAfterTurningOnAgain()
    {
        N5102Control c = Control();
        // After the off and on cycle, a status error is written straight into the registers
        // through the private m_Driver. Single checks that one poll reports it just once.
        c.State = N5102State.Off;
        c.State = N5102State.On;
        N5102_DigBus_Device d = (N5102_DigBus_Device)typeof(N5102Control).GetField("m_Driver", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
        // Arguments run bank, page, register length in bits, address, value.
        d.write(APPS, Page, 32, 0x10, 0x40);                           // STATUS: IO buffer error
        d.write(IOBUF, 0, 16, 18, 1);                                  // IO buffer STATUS: data clock frequency
        d.pollStatusRegisters();
        Assert.Single(status, m => m.StartsWith("Data clock incorrect"));
    }

    [Fact]
    public void FailedLoadsAndWritesAreReported()
    {
        session.Open();
        N5102_DigBus_Device d = new N5102_DigBus_Device(Base) { Session = session };
        // A 40-bit length is more than one write carries, and 0 gives no length; both must throw.
        Assert.ThrowsAny<Exception>(() => d.write(APPS, Page, 40, 0x42, 1));   // longer than a write takes
        Assert.ThrowsAny<Exception>(() => d.write(APPS, Page, 0, 0x42, 1));    // no register length
        // GetTempFileName creates an empty file. Each trigger file in the working directory gets
        // that path as its content, so the load finds an image with no bytes.
        string empty = Path.GetTempFileName();
        string[] triggers = { "apps_fpga_out.txt", "cmos_33_io_buffer_out.txt" };
        try
        {
            foreach (string t in triggers)
                File.WriteAllText(t, empty);
            Assert.False(d.LoadFPGAsManual(true, "CMOS33", "Parallel", 0)); // an empty image raises no DONE
        }
        finally
        {
            // The trigger files are deleted in finally, so a failed assertion leaves nothing in
            // the working directory for later tests.
            foreach (string t in triggers)
                File.Delete(t);
            File.Delete(empty);
        }
    }

    [Fact]
    public void ProgrammingDataReachesTheCardWhole()
    {
        session.Open();
        SSIO_HwDriver driver = new SSIO_HwDriver(Base);
        // Session is non-public on SSIO_HwDriver, so it is set by reflection.
        typeof(SSIO_HwDriver).GetProperty("Session", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(driver, session);
        // Trickle returns one byte per Read, so transfer_prog has to keep reading until the stream
        // ends; the five bytes arrive followed by two zeros, seven in all.
        driver.transfer_prog(new Trickle(new byte[] { 1, 2, 3, 4, 5 }), false);
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 0, 0 }, session.Streamed);
        // A word of 3 bytes with count 3 must go through without an exception.
        Assert.Null(Record.Exception(() => driver.serial_word(new byte[] { 1, 2, 3 }, 3, false, false)));  // part of a word
    }

    // a stream that hands out one byte a read
    class Trickle : MemoryStream
    {
        public Trickle(byte[] bytes) : base(bytes) { }
        /// <summary>
        /// Capping count at 1 shows up any caller that expects one Read to fill its buffer.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count) { return base.Read(buffer, offset, Math.Min(count, 1)); }
    }
}
