/*
 * Configures an N5102 through one control, prints its state and settings, writes those settings as
 * indented XML in memory and loads that XML into a second control opened the same way. Each
 * control gets its own newly opened session at the same base address.
 */
using System;
using System.IO;
using System.Xml;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5102;

// Opens a (simulated) N5101A session, drives an N5102 through N5102Control and copies its settings to a second control.
class Program
{
    const ushort BaseAddress = 0x40;

    static N5102Control Open(string name)
    {
        N5101ASession session = new N5101ASession(BaseAddress);
        session.Open();
        N5102Control control = new N5102Control(BaseAddress, "N5101A0");
        // Handlers are attached before the session is assigned, so any events raised by that
        // assignment are printed, tagged with the control's name.
        control.SettingsChanged += p => Console.WriteLine("  [{0}] setting changed: {1}", name, p);
        control.StatusChanged += (s, e) => Console.WriteLine("  [{0}] status: {1}", name, e.EventMsg);
        control.Session = session;
        return control;
    }

    static void Main()
    {
        N5102Control n5102 = Open("first");
        n5102.State = N5102State.On;
        Console.WriteLine("State {0}, connected {1}, VCO locked {2}", n5102.State, n5102.isN5102Connected, n5102.isVcoLocked);

        n5102.ClockRate = 50e6;
        n5102.NumericFormat = N5102NumericFormat.Offset_binary;
        n5102.DataSize = 12;
        n5102.PortConfiguration = N5102PortConfiguration.Parallel;
        Console.WriteLine("ClockRate {0} Hz, NumericFormat {1}, DataSize {2}, PortConfiguration {3}, BreakoutSampleRate {4} Hz",
            n5102.ClockRate, n5102.NumericFormat, n5102.DataSize, n5102.PortConfiguration, n5102.BreakoutSampleRate);

        n5102.ClockRate = 1e9;
        // Printing the value read back shows whether the control kept the 1 GHz request or changed
        // it.
        Console.WriteLine("ClockRate after asking for 1 GHz: {0} Hz", n5102.ClockRate);

        StringWriter xml = new StringWriter();
        // Disposing the writer flushes the XML into the StringWriter before it is printed and
        // reused for import.
        using (XmlWriter w = XmlWriter.Create(xml, new XmlWriterSettings { Indent = true }))
            n5102.Export(w);
        Console.WriteLine(xml);

        N5102Control copy = Open("second");
        copy.Import(XmlReader.Create(new StringReader(xml.ToString())));
        Console.WriteLine("Imported: ClockRate {0} Hz, NumericFormat {1}, DataSize {2}, PortConfiguration {3}",
            copy.ClockRate, copy.NumericFormat, copy.DataSize, copy.PortConfiguration);

        // Only the first control is switched off.
        n5102.State = N5102State.Off;
    }
}
