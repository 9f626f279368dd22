// Replacement for the instrument-control toolkit (Agilent.SignalStudio.Toolkit): drives the ARB, signal generator and spectrum analyzer with SCPI over TCP at the addresses in SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Agilent.SignalStudio.Toolkit
{
    public enum IqInputs { Baseband }
    public enum OptimizeMode { Total, Custom, Signal }
    public enum SampleClockSource { External, Internal }
    public enum ExternalFilter { None, Blp150, Blp200, Blp250, Blp300, Blp450, Custom, Off }
    public enum AlcLoopBandwidth { Auto, _100Hz, _1kHz, _10kHz, _100kHz }
    public enum PowerSearchMode { Auto, Manual }
    public enum PowerSearchReference { Level, Power }
    public enum RFDuringPowerSearch { MinimumPower, SameAsCurrent }
    public enum WaveformFileFormat { AgtSG16Bit, Format16Bit }

    /// <summary>The instruments of one system and how to reach them.</summary>
    public class SystemInfo
    {
        internal IqInputs iqInputs;
        internal bool useSpectrumAnalyzer;

        public IqInputs IQInputs { set { iqInputs = value; } }
        public bool UseSpectrumAnalyzer { set { useSpectrumAnalyzer = value; } }
        public string ArbGeneratorAddress { get; set; }
        public string SignalGeneratorAddress { get; set; }
        public string SpectrumAnalyzerAddress { get; set; }
    }

    /// <summary>Named systems and the one the player uses.</summary>
    public class SystemConfiguration
    {
        private readonly Dictionary<string, SystemInfo> systems = new Dictionary<string, SystemInfo>();
        private readonly ToolKit player;

        internal SystemConfiguration(ToolKit player)
        {
            this.player = player;
        }

        public void AddSystemToDatabase(string name, SystemInfo info)
        {
            systems[name] = info;
            if (player.system == null)
            {
                player.system = info;
            }
        }

        public void SetCurrentSystem(string name, SystemInfo info)
        {
            systems[name] = info;
            player.system = info;
            player.Hardware.Close();
        }
    }

    public class Project
    {
        private SystemConfiguration systemConfiguration;
        private ToolKit player;

        public Project()
        {
            New();
        }

        /// <summary>Starts over with a fresh player and an empty system database.</summary>
        public void New()
        {
            if (player != null)
            {
                player.Hardware.Close();
            }
            player = new ToolKit();
            systemConfiguration = new SystemConfiguration(player);
        }

        public SystemConfiguration SystemConfiguration { get { return systemConfiguration; } }
        public ToolKit Player { get { return player; } }
    }

    /// <summary>Plays waveforms on the current system.</summary>
    public class ToolKit
    {
        internal SystemInfo system;
        private readonly Hardware hardware;
        private readonly Waveform waveform = new Waveform();

        internal ToolKit()
        {
            hardware = new Hardware(this);
        }

        public Hardware Hardware { get { return hardware; } }
        public Waveform Waveform { get { return waveform; } }

        /// <summary>True: settings go to the instruments when set; false: they wait for the next download or play.</summary>
        public bool RealTimeUpdate { set { hardware.deferred = !value; if (value) hardware.Flush(); } }

        /// <summary>Sends the waveform settings, the sample data and the markers to the ARB.</summary>
        public void Download()
        {
            hardware.Flush();
            ScpiSession arb = hardware.arb.session;
            Waveform wf = waveform;
            arb.Write(":ARB:SCAL:AUTO " + ScpiSession.OnOff(wf.autoScale));
            arb.Write(":ARB:SCAL " + ScpiSession.Num(wf.scaleFactor));
            arb.Write(":ARB:CFAC:AUTO " + ScpiSession.OnOff(wf.autoCrestFactor));
            arb.Write(":ARB:CFAC " + ScpiSession.Num(wf.crestFactor));
            arb.Write(":ARB:MIRR " + ScpiSession.OnOff(wf.mirror));
            AgtSG16BitFormat source = wf.source;
            byte[] data = File.ReadAllBytes(source.dataFileName);
            if (wf.format == WaveformFileFormat.Format16Bit)
            {
                // little-endian 16-bit samples: the ARB takes them big-endian
                for (int i = 0; i + 1 < data.Length; i += 2)
                {
                    byte b = data[i];
                    data[i] = data[i + 1];
                    data[i + 1] = b;
                }
            }
            arb.WriteBlock(":ARB:DATA \"" + wf.destination + "\",", data);
            if (source.useMarkers)
            {
                arb.WriteBlock(":ARB:MARK \"" + wf.destination + "\",", File.ReadAllBytes(source.markerFileName));
            }
        }

        /// <summary>Selects the downloaded waveform and starts the ARB output.</summary>
        public void Play()
        {
            hardware.Flush();
            ScpiSession arb = hardware.arb.session;
            arb.Write(":ARB:WAV \"" + waveform.destination + "\"");
            arb.Write(":ARB:STAT ON");
        }

        public void Stop()
        {
            hardware.arb.session.Write(":ARB:STAT OFF");
        }

        /// <summary>Measures the signal with the spectrum analyzer and has the ARB build corrections from it.</summary>
        public void GenerateCorrectionData()
        {
            hardware.Flush();
            ScpiSession psa = hardware.Analyzer().session;
            Corrections c = hardware.arb.corrections;
            if (c.disableDisplay)
            {
                psa.Write(":DISP:ENAB OFF");
            }
            psa.Write(":FREQ:CENT " + ScpiSession.Num(hardware.psg.frequency));
            psa.Write(":FREQ:SPAN " + ScpiSession.Num(c.bandwidth));
            uint points = c.optimization == OptimizeMode.Custom ? c.points : c.optimization == OptimizeMode.Total ? 101u : 5u;
            psa.Write(":SWE:POIN " + points.ToString(CultureInfo.InvariantCulture));
            psa.Write(":INIT:IMM");
            if (c.disableDisplay)
            {
                psa.Write(":DISP:ENAB ON");
            }
            hardware.arb.session.Write(":CORR:GEN");
        }

        public void ClearCorrectionDatabase()
        {
            hardware.arb.session.Write(":CORR:CLE");
        }

        /// <summary>Downloads a full-scale tone (8 cycles in 1024 samples) as TESTSIGNAL and plays it.</summary>
        public void DownloadandPlayTestSignal()
        {
            hardware.Flush();
            const int n = 1024;
            byte[] data = new byte[n * 4];
            for (int i = 0; i < n; i++)
            {
                double phase = 2 * Math.PI * 8 * i / n;
                short iv = (short)Math.Round(0.7 * short.MaxValue * Math.Cos(phase));
                short qv = (short)Math.Round(0.7 * short.MaxValue * Math.Sin(phase));
                data[4 * i] = (byte)(iv >> 8);
                data[4 * i + 1] = (byte)iv;
                data[4 * i + 2] = (byte)(qv >> 8);
                data[4 * i + 3] = (byte)qv;
            }
            ScpiSession arb = hardware.arb.session;
            arb.WriteBlock(":ARB:DATA \"TESTSIGNAL\",", data);
            arb.Write(":ARB:WAV \"TESTSIGNAL\"");
            arb.Write(":ARB:STAT ON");
        }
    }

    /// <summary>The instruments of the current system.</summary>
    public class Hardware
    {
        private readonly ToolKit owner;
        internal readonly AWG520 arb;
        internal readonly SignalGenerator psg;
        internal readonly SpectrumAnalyzer psa;
        internal bool deferred;

        internal Hardware(ToolKit owner)
        {
            this.owner = owner;
            arb = new AWG520(new ScpiSession(this, "ARB", () => owner.system == null ? null : owner.system.ArbGeneratorAddress));
            psg = new SignalGenerator(new ScpiSession(this, "signal generator", () => owner.system == null ? null : owner.system.SignalGeneratorAddress));
            psa = new SpectrumAnalyzer(new ScpiSession(this, "spectrum analyzer", () => owner.system == null ? null : owner.system.SpectrumAnalyzerAddress));
        }

        public ArbWaveformGenerator ArbGenerator { get { return arb; } }
        public SignalGenerator SignalGenerator { get { return psg; } }
        public SpectrumAnalyzer SpecAnalyzer { get { return psa; } }

        /// <summary>Runs *TST? on each instrument in use; throws on the first that fails.</summary>
        public void SelfTest()
        {
            arb.session.SelfTest();
            psg.session.SelfTest();
            if (owner.system != null && owner.system.useSpectrumAnalyzer)
            {
                psa.session.SelfTest();
            }
        }

        internal SpectrumAnalyzer Analyzer()
        {
            if (owner.system == null || !owner.system.useSpectrumAnalyzer)
            {
                throw new InvalidOperationException("This needs a spectrum analyzer, and the current system has none.");
            }
            return psa;
        }

        internal void Flush()
        {
            arb.session.Flush();
            psg.session.Flush();
            psa.session.Flush();
        }

        internal void Close()
        {
            arb.session.Close();
            psg.session.Close();
            psa.session.Close();
        }
    }

    public class ArbWaveformGenerator
    {
        internal readonly ScpiSession session;

        internal ArbWaveformGenerator(ScpiSession session)
        {
            this.session = session;
        }

        public void TestIO() { session.TestIO(); }
        public string SCPIQuery(string query) { return session.Query(query); }
        public void SCPICommand(string command) { session.Write(command); }
    }

    public class AWG520 : ArbWaveformGenerator
    {
        internal readonly Corrections corrections;
        private ExternalFilter filter;

        internal AWG520(ScpiSession session) : base(session)
        {
            corrections = new Corrections(session);
        }

        public Corrections Corrections { get { return corrections; } }
        public double SampleClock { set { session.Set(":ARB:CLOC:RATE " + ScpiSession.Num(value)); } }
        public SampleClockSource SampleClockSource { set { session.Set(":ARB:CLOC:SOUR " + (value == SampleClockSource.External ? "EXT" : "INT")); } }
        public double OutputVoltage { set { session.Set(":OUTP:VOLT " + ScpiSession.Num(value)); } }
        public ExternalFilter ExtReconstructionFilter
        {
            get { return filter; }
            set { filter = value; session.Set(":OUTP:FILT " + value.ToString().ToUpperInvariant()); }
        }
        public double CustomFilterBandwidth { set { session.Set(":OUTP:FILT:BAND " + ScpiSession.Num(value)); } }
    }

    /// <summary>How the ARB corrects the signal path; the measurement takes 101 points for Total (accuracy), 5 for Signal (speed), or the given number for Custom.</summary>
    public class Corrections
    {
        private readonly ScpiSession session;
        internal bool disableDisplay;
        internal OptimizeMode optimization;
        internal uint points;
        internal double bandwidth;

        internal Corrections(ScpiSession session)
        {
            this.session = session;
        }

        public bool ApplyOnDownload { set { session.Set(":CORR:APPL " + ScpiSession.OnOff(value)); } }
        public bool AutoGenerateCorrection { set { session.Set(":CORR:AUTO " + ScpiSession.OnOff(value)); } }
        public bool DisableAnalyzerDisplay { set { disableDisplay = value; } }
        public OptimizeMode Optimization { set { optimization = value; session.Set(":CORR:OPT " + value.ToString().ToUpperInvariant()); } }
        public uint NumberofCorrectionPoints { set { points = value; session.Set(":CORR:POIN " + value.ToString(CultureInfo.InvariantCulture)); } }
        public double SignalBandwidth { set { bandwidth = value; session.Set(":CORR:BAND " + ScpiSession.Num(value)); } }
    }

    public class SignalGenerator
    {
        internal readonly ScpiSession session;
        internal double frequency;

        internal SignalGenerator(ScpiSession session)
        {
            this.session = session;
        }

        public void TestIO() { session.TestIO(); }
        public string SCPIQuery(string query) { return session.Query(query); }
        public void SCPICommand(string command) { session.Write(command); }

        /// <summary>Levels the output once with the ALC search.</summary>
        public void PowerSearch()
        {
            session.Flush();
            session.Write(":POW:ALC:SEAR ONCE");
        }

        public double Frequency { set { frequency = value; session.Set(":FREQ " + ScpiSession.Num(value)); } }
        public double FrequencyOffset { set { session.Set(":FREQ:OFFS " + ScpiSession.Num(value)); } }
        public double Amplitude { set { session.Set(":POW " + ScpiSession.Num(value)); } }
        public double AmplitudeOffset { set { session.Set(":POW:OFFS " + ScpiSession.Num(value)); } }
        public bool AlcEnabled { set { session.Set(":POW:ALC " + ScpiSession.OnOff(value)); } }
        public AlcLoopBandwidth AlcLoopBandwidth { set { session.Set(":POW:ALC:BAND " + value.ToString().TrimStart('_').ToUpperInvariant()); } }
        public double AlcLevel { set { session.Set(":POW:ALC:LEV " + ScpiSession.Num(value)); } }
        public bool AttenHoldEnabled { set { session.Set(":POW:ATT:HOLD " + ScpiSession.OnOff(value)); } }
        public double Attenuation { set { session.Set(":POW:ATT " + ScpiSession.Num(value)); } }
        public PowerSearchMode PowerSearchMode { set { session.Set(":POW:ALC:SEAR:MODE " + (value == PowerSearchMode.Auto ? "AUTO" : "MAN")); } }
        public PowerSearchReference PowerSearchReference { set { session.Set(":POW:ALC:SEAR:REF " + (value == PowerSearchReference.Level ? "LEV" : "POW")); } }
        public RFDuringPowerSearch RfDuringPowerSearch { set { session.Set(":POW:ALC:SEAR:RF " + (value == RFDuringPowerSearch.MinimumPower ? "MIN" : "CURR")); } }
        public bool RfOutputEnabled { set { session.Set(":OUTP " + ScpiSession.OnOff(value)); } }
        public bool RfModulationEnabled { set { session.Set(":OUTP:MOD " + ScpiSession.OnOff(value)); } }
        public bool IQEnabled { set { session.Set(":IQ:STAT " + ScpiSession.OnOff(value)); } }
        public bool IqAdjustmentsEnabled { set { session.Set(":IQ:ADJ " + ScpiSession.OnOff(value)); } }
        public double IOffset { set { session.Set(":IQ:ADJ:IOFF " + ScpiSession.Num(value)); } }
        public double QOffset { set { session.Set(":IQ:ADJ:QOFF " + ScpiSession.Num(value)); } }
        public double IQSkew { set { session.Set(":IQ:ADJ:SKEW " + ScpiSession.Num(value)); } }
        public double QuadratureSkew { set { session.Set(":IQ:ADJ:QSK " + ScpiSession.Num(value)); } }
    }

    public class SpectrumAnalyzer
    {
        internal readonly ScpiSession session;

        internal SpectrumAnalyzer(ScpiSession session)
        {
            this.session = session;
        }

        public void TestIO() { session.TestIO(); }
        public string SCPIQuery(string query) { return session.Query(query); }
        public void SCPICommand(string command) { session.Write(command); }
    }

    /// <summary>The waveform to download: its source file, ARB file name and scaling.</summary>
    public class Waveform
    {
        internal WaveformFileFormat format;
        internal AgtSG16BitFormat source = new AgtSG16BitFormat();
        internal string destination;
        internal bool autoScale;
        internal double scaleFactor;
        internal bool autoCrestFactor;
        internal double crestFactor;
        internal bool mirror;

        internal Waveform()
        {
        }

        public void SetCurrentWaveformFormat(WaveformFileFormat format)
        {
            this.format = format;
            source = new AgtSG16BitFormat();
        }

        public object WaveformSource { get { return source; } }
        public string ArbDestinitionFileName { set { destination = value; } }
        public bool AutoScaleEnabled { set { autoScale = value; } }
        public double ScaleFactor { set { scaleFactor = value; } }
        public bool AutoCrestFactorEnabled { set { autoCrestFactor = value; } }
        public double CrestFactor { set { crestFactor = value; } }
        public bool MirrorSpectrum { set { mirror = value; } }
    }

    /// <summary>A waveform held in files of 16-bit I,Q sample pairs, with an optional marker file.</summary>
    public class AgtSG16BitFormat
    {
        internal string dataFileName;
        internal bool useMarkers;
        internal string markerFileName;

        internal AgtSG16BitFormat()
        {
        }

        public string DataFileName { set { dataFileName = value; } }
        public bool UseMarkers { set { useMarkers = value; } }
        public string MarkerFileName { set { markerFileName = value; } }
    }

    /// <summary>One instrument's SCPI connection: newline-terminated text over TCP.</summary>
    internal sealed class ScpiSession
    {
        private const int ConnectTimeout = 3000;
        private const int ReadTimeout = 5000;
        private readonly Hardware hardware;
        private readonly string name;
        private readonly Func<string> address;
        private readonly List<string> pending = new List<string>();
        private TcpClient client;
        private NetworkStream stream;
        private string connectedAddress;

        internal ScpiSession(Hardware hardware, string name, Func<string> address)
        {
            this.hardware = hardware;
            this.name = name;
            this.address = address;
        }

        internal static string Num(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        internal static string OnOff(bool value)
        {
            return value ? "ON" : "OFF";
        }

        /// <summary>Sends a setting now, or keeps it for the next flush while real-time update is off.</summary>
        internal void Set(string command)
        {
            if (hardware.deferred)
            {
                pending.Add(command);
            }
            else
            {
                Write(command);
            }
        }

        internal void Flush()
        {
            while (pending.Count > 0)
            {
                string command = pending[0];
                Write(command);
                pending.RemoveAt(0);
            }
        }

        internal void TestIO()
        {
            if (Query("*IDN?").Length == 0)
            {
                throw new IOException("The " + name + " at " + address() + " gave no identity.");
            }
        }

        internal void SelfTest()
        {
            string result = Query("*TST?").Trim();
            if (result != "0")
            {
                throw new IOException("The " + name + " at " + address() + " failed its self test (" + result + ").");
            }
        }

        internal void Write(string command)
        {
            Send(Encoding.ASCII.GetBytes(command + "\n"));
        }

        /// <summary>Sends header followed by data as a definite-length block: #, digit count, length, bytes.</summary>
        internal void WriteBlock(string header, byte[] data)
        {
            string length = data.Length.ToString(CultureInfo.InvariantCulture);
            byte[] head = Encoding.ASCII.GetBytes(header + "#" + length.Length + length);
            byte[] all = new byte[head.Length + data.Length + 1];
            head.CopyTo(all, 0);
            data.CopyTo(all, head.Length);
            all[all.Length - 1] = (byte)'\n';
            Send(all);
        }

        internal string Query(string query)
        {
            Write(query);
            StringBuilder line = new StringBuilder();
            try
            {
                int b;
                while ((b = stream.ReadByte()) != '\n')
                {
                    if (b < 0)
                    {
                        throw new IOException("The " + name + " at " + connectedAddress + " closed the connection.");
                    }
                    line.Append((char)b);
                }
            }
            catch (IOException e)
            {
                string message = "No answer from the " + name + " at " + connectedAddress + " to " + query + ": " + e.Message;
                Close();
                throw new IOException(message, e);
            }
            return line.ToString().TrimEnd('\r');
        }

        private void Send(byte[] bytes)
        {
            Open();
            try
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            catch (IOException e)
            {
                string at = connectedAddress;
                Close();
                throw new IOException("Sending to the " + name + " at " + at + " failed: " + e.Message, e);
            }
        }

        private void Open()
        {
            string current = address();
            if (client != null && current == connectedAddress)
            {
                return;
            }
            Close();
            if (string.IsNullOrEmpty(current))
            {
                throw new InvalidOperationException("No address is set for the " + name + ".");
            }
            string[] parts = current.Split(new string[] { "::" }, StringSplitOptions.None);
            // VISA also opens GPIB, USB and serial resources. This stub refuses GPIB addresses
            // here and refuses every other address that is not TCPIP below.
            if (parts[0].StartsWith("GPIB", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("The " + name + " address " + current + " is a GPIB address; this machine has no GPIB interface.");
            }
            // TCPIP0::host::port::SOCKET uses its port, TCPIP0::host::INSTR the SCPI port 5025
            int port = 5025;
            // VISA reaches a TCPIP...::INSTR resource over VXI-11, but this opens a raw socket on
            // port 5025 for it. Four-part INSTR addresses that name a device, such as
            // TCPIP0::host::inst0::INSTR or TCPIP0::host::hislip0::INSTR, are refused as not
            // TCPIP.
            bool tcpip = parts[0].StartsWith("TCPIP", StringComparison.OrdinalIgnoreCase);
            bool socket = tcpip && parts.Length == 4 && parts[3].Equals("SOCKET", StringComparison.OrdinalIgnoreCase) && int.TryParse(parts[2], out port);
            bool instr = tcpip && parts.Length == 3 && parts[2].Equals("INSTR", StringComparison.OrdinalIgnoreCase);
            if (!socket && !instr)
            {
                throw new FormatException("The " + name + " address " + current + " is not a TCPIP address.");
            }
            TcpClient c = new TcpClient();
            try
            {
                if (!c.ConnectAsync(parts[1], port).Wait(ConnectTimeout))
                {
                    throw new TimeoutException("timed out");
                }
            }
            catch (Exception e)
            {
                c.Close();
                Exception inner = e is AggregateException ? e.InnerException : e;
                throw new IOException("No instrument answers as the " + name + " at " + current + ": " + inner.Message, inner);
            }
            c.NoDelay = true;
            client = c;
            stream = c.GetStream();
            stream.ReadTimeout = ReadTimeout;
            connectedAddress = current;
        }

        internal void Close()
        {
            if (client != null)
            {
                client.Close();
            }
            client = null;
            stream = null;
            connectedAddress = null;
        }
    }
}
