/*
 * Runs the toolkit's settings push and the player's download, play and stop against two in-process
 * SCPI servers on loopback, then queries them back. The config, project and engine are set up
 * first, and the waveform and marker temp files are written by hand. Update and Download then have
 * data without a calculation. A second test points the toolkit at an address with no listener and
 * at a GPIB address, checking the errors TestIO raises.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using Agilent.SignalStudio.Toolkit;
using InstrumentSim;
using Multiband_OFDM_UWB;
using Xunit;

namespace Uwb.Tests
{
    /// <summary>The program's instrument path, behind the licence check, against the SCPI instrument stand-ins on loopback.</summary>
    public class InstrumentTests
    {
        [Fact]
        public void SettingsPushAndDownloadPlayStopReachTheInstruments()
        {
            // Each server takes an address, a port and an identity string; the using blocks
            // dispose both even when an assertion fails.
            using (ScpiInstrumentServer arb = new ScpiInstrumentServer("127.0.0.1", 4000, "SIM,ARB,0,1"))
            using (ScpiInstrumentServer psg = new ScpiInstrumentServer("127.0.0.2", 5025, "SIM,PSG,0,1"))
            {
                new ConfigData();
                new UwbProject("Instrument test");
                UwbProject.WfCore = new WfCoreProject();   // leave no segment behind for other tests
                // Eight waveform bytes and two marker bytes; the later ARB:DATA? reply must report
                // the same 8 bytes.
                File.WriteAllBytes(ConfigData.appTempPath + ConfigData.wfCoreProjectOutputFilename, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
                File.WriteAllBytes(ConfigData.appTempPath + ConfigData.wfCoreProjectMarkerOutputFilename, new byte[] { 1, 0 });
                ToolkitProject toolkit = new ToolkitProject();
                toolkit.ArbAddress("127.0.0.1");
                toolkit.PsgAddress("127.0.0.2");

                // Update is non-public, so it is found by reflection, and its boxed result is cast
                // to bool.
                Assert.True((bool)typeof(ToolkitProject).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(toolkit, null));
                Hardware hw = toolkit.project.Player.Hardware;
                Assert.Equal("3432000000", hw.SignalGenerator.SCPIQuery(":FREQ?"));
                Assert.Equal("10", hw.SignalGenerator.SCPIQuery(":POW:ATT?"));
                Assert.Equal("OFF", hw.SignalGenerator.SCPIQuery(":PULM:STAT?"));
                Assert.Equal("960000000", hw.ArbGenerator.SCPIQuery(":ARB:CLOC:RATE?"));
                Assert.Equal("ON", hw.ArbGenerator.SCPIQuery(":CORR:APPL?"));

                toolkit.project.Player.Download();
                Assert.Equal("\"MB_OFDM_SpecEx1\",<8 bytes>", hw.ArbGenerator.SCPIQuery(":ARB:DATA?"));
                // The bytes the server received as the ARB:DATA block must equal TempFileMgr's
                // temp file, and the marker block must equal the two marker bytes.
                Assert.Equal(File.ReadAllBytes(TempFileMgr.tempFilename), arb.Block(":ARB:DATA"));
                Assert.Equal(new byte[] { 1, 0 }, arb.Block(":ARB:MARK"));
                // Play switches ARB state on and selects the downloaded waveform by name; Stop
                // switches it off again.
                toolkit.project.Player.Play();
                Assert.Equal("ON", hw.ArbGenerator.SCPIQuery(":ARB:STAT?"));
                Assert.Equal("\"MB_OFDM_SpecEx1\"", hw.ArbGenerator.SCPIQuery(":ARB:WAV?"));
                toolkit.project.Player.Stop();
                Assert.Equal("OFF", hw.ArbGenerator.SCPIQuery(":ARB:STAT?"));
            }
        }

        [Fact]
        public void TestIOFailsWhenNoInstrumentAnswers()
        {
            ToolkitProject toolkit = new ToolkitProject();
            toolkit.ArbAddress(new IPEndPoint(IPAddress.Parse("127.0.0.4"), 4000));
            toolkit.PsgAddress(0, 19);
            toolkit.project.SystemConfiguration.SetCurrentSystem("default", toolkit.systemInfo);
            Hardware hw = toolkit.project.Player.Hardware;
            Assert.Throws<IOException>(() => hw.ArbGenerator.TestIO());
            // The two-number PSG address selects GPIB, and TestIO refuses it with
            // NotSupportedException whose message names GPIB.
            Assert.Contains("GPIB", Assert.Throws<NotSupportedException>(() => hw.SignalGenerator.TestIO()).Message);
        }
    }
}
