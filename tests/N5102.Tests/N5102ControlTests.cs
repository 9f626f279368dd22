using System.Collections.Generic;
using System.IO;
using System.Xml;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5102;
using Xunit;

public class N5102ControlTests
{
    const ushort Base = 0x40;
    const int SSIO = 0, APPS = 1, Page = 1;
    readonly N5101ASession session = new N5101ASession(Base);
    readonly List<string> status = new List<string>();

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
        Assert.Equal(160u, session.Register(APPS, Page, 0x1D3));    // PLL integer ratio 400 MHz / 2.5 MHz
        Assert.True(c.isVcoLocked);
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
    public void ImportRestoresAnExport()
    {
        N5102Control c = Control();
        c.ClockRate = 50e6;
        c.NumericFormat = N5102NumericFormat.Offset_binary;
        c.DataSize = 12;
        StringWriter xml = new StringWriter();
        using (XmlWriter w = XmlWriter.Create(xml))
            c.Export(w);

        N5102Control copy = Control(on: false, card: new N5101ASession(Base));
        copy.Import(XmlReader.Create(new StringReader(xml.ToString())));
        Assert.Equal(50e6, copy.ClockRate);
        Assert.Equal(N5102NumericFormat.Offset_binary, copy.NumericFormat);
        Assert.Equal(12u, copy.DataSize);
        Assert.DoesNotContain(status, m => m.StartsWith("Failed"));
    }

    [Fact]
    public void ClockRateOutOfRangeIsClipped()
    {
        N5102Control c = Control();
        c.ClockRate = 1e9;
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
}
