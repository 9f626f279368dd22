/*
 * Wraps a signal-generation toolkit project so a Windows Forms front end can configure, test and
 * drive an arbitrary waveform generator, an RF signal generator and an optional spectrum analyzer,
 * and supplies type converters that show and parse numbers with unit suffixes. ToolkitProject
 * keeps one SystemInfo registered as "default". Its address setters change that object and clear a
 * flag, so the next hardware call pushes the configuration again. Each waveform or playback action
 * first checks a license against the signal generator, then copies the static UwbProject settings
 * into the toolkit in Update, then runs the toolkit operation. Every failure is shown in a
 * MessageBox and reported as false, not rethrown.
 */
using System;
using System.Windows.Forms;
using System.Net;
using Agilent.SignalStudio.Toolkit;
using Agilent.BasebandStudio.Licensing;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Agilent.BasebandStudio.Runtime;

namespace Multiband_OFDM_UWB
{
    /// <summary>
    /// Owns the toolkit Project and the one SystemInfo that every operation applies under the name
    /// "default". Callers set addresses and PsaEnable first, then call the test, download or play
    /// methods. There is no locking around the shared fields, so calls are expected to come one at
    /// a time from the UI thread.
    /// </summary>
    public class ToolkitProject
    {
        /// <summary>
        /// The toolkit project. Its Player gives the ToolKit that every hardware call goes through.
        /// </summary>
        public Project project;
        /// <summary>
        /// Instrument addresses and options, changed in place by the address setters and passed
        /// again to SetCurrentSystem by name "default".
        /// </summary>
        public SystemInfo systemInfo;
        /// <summary>
        /// Tells whether systemInfo has been applied since it last changed. Each setter that
        /// changes something sets it to false, and SetCurrentSystem sets it back to true after it
        /// applies systemInfo.
        /// </summary>
        public bool currentSystemSet;
        /// <summary>
        /// Holds the same value as systemInfo.UseSpectrumAnalyzer. TestPsaConnection reads it to
        /// decide whether to touch the analyzer at all.
        /// </summary>
        public bool psaEnable;

        /// <summary>
        /// Constructor
        /// </summary>
        public ToolkitProject()
        {
            // Initialize generic project.
            project = new Project();
            // New() must run before SystemConfiguration is used below, so the project starts in a
            // fresh state before the "default" system is added.
            project.New();
    
            // Create systeminfo with no instrumentation.
            systemInfo = new SystemInfo();
            // Starts with baseband IQ inputs, no spectrum analyzer and empty addresses. The flag
            // stays false, so the first hardware call applies the system.
            systemInfo.IQInputs = IqInputs.Baseband;
            psaEnable = false;
            systemInfo.UseSpectrumAnalyzer = false;
            // Registers systemInfo under "default". That is the only name the later
            // SetCurrentSystem calls use.
            project.SystemConfiguration.AddSystemToDatabase("default", systemInfo);
            currentSystemSet = false;
        }

        /// <summary>
        /// Set AWG to be of VXI11 type
        /// </summary>
        public void ArbAddress(System.Net.IPEndPoint ep)
        {
            string newArbGeneratorAddress = "TCPIP0::" + ep.Address.ToString() + "::" + ep.Port.ToString() + "::SOCKET";
            // The stored address is replaced, and the system marked for reapplying, only when the
            // text really differs. Setting the same address again costs no reconfiguration.
            if (!newArbGeneratorAddress.Equals(systemInfo.ArbGeneratorAddress))
            {
                systemInfo.ArbGeneratorAddress = newArbGeneratorAddress;
                currentSystemSet = false;
            }
        }

        /// <summary>
        /// Set AWG to be of socket type.
        /// </summary>
        public void ArbAddress(string hostname)
        {
            // The host name is inserted as given and the port is fixed at 4000. For "awg1" this
            // gives "TCPIP0::awg1::4000::SOCKET".
            string newArbGeneratorAddress = "TCPIP0::" + hostname + "::4000::SOCKET";
            if (!newArbGeneratorAddress.Equals(systemInfo.ArbGeneratorAddress))
            {
                systemInfo.ArbGeneratorAddress = newArbGeneratorAddress;
                currentSystemSet = false;
            }
        }

        /// <summary>
        /// Set AWG to be of GPIB type.
        /// </summary>
        public void ArbAddress(byte gpibBoardNumber, byte gpibAddress)
        {
            // Board and address bytes become a GPIB resource string. Board 0, address 18 gives
            // "GPIB0::18::INSTR".
            string newArbGeneratorAddress = "GPIB" + gpibBoardNumber.ToString() + "::" + gpibAddress.ToString() + "::INSTR";
            if (!newArbGeneratorAddress.Equals(systemInfo.ArbGeneratorAddress))
            {
                systemInfo.ArbGeneratorAddress = newArbGeneratorAddress;
                currentSystemSet = false;
            }
        }

        /// <summary>
        /// Set PSG to be of VXI11 type
        /// </summary>
        public void PsgAddress(System.Net.IPEndPoint ep)
        {
            // Only the endpoint's address goes into the INSTR resource string. The port of ep is
            // left out.
            string newPsgAddress = "TCPIP0::" + ep.Address.ToString() + "::INSTR";
            if (!newPsgAddress.Equals(systemInfo.SignalGeneratorAddress))
            {
                systemInfo.SignalGeneratorAddress = newPsgAddress;
                currentSystemSet = false;
            }
        }

        /// <summary>
        /// Set PSG to be of VXI11 type
        /// </summary>
        public void PsgAddress(string hostname)
        {
            string newPsgAddress = "TCPIP0::" + hostname + "::INSTR";
            if (!newPsgAddress.Equals(systemInfo.SignalGeneratorAddress))
            {
                systemInfo.SignalGeneratorAddress = newPsgAddress;
                currentSystemSet = false;
            }
        }

        /// <summary>
        /// Set PSG to be of GPIB type
        /// </summary>
        public void PsgAddress(byte gpibBoardNumber, byte gpibAddress)
        {
            // Builds the same GPIB form as the arb setter, but stores it in
            // SignalGeneratorAddress. That is also the path the license check reads.
            string newPsgAddress = "GPIB" + gpibBoardNumber.ToString() + "::" + gpibAddress.ToString() + "::INSTR";
            if (!newPsgAddress.Equals(systemInfo.SignalGeneratorAddress))
            {
                systemInfo.SignalGeneratorAddress = newPsgAddress;
                currentSystemSet = false;
            }
        }

        /// <summary>
        /// Set PSA to be of VXI11 type
        /// </summary>
        public void PsaAddress(System.Net.IPEndPoint ep)
        {
            // Only the address of ep is used, as in the PSG overload.
            string newPsaAddress = "TCPIP0::" + ep.Address.ToString() + "::INSTR";
            if (!newPsaAddress.Equals(systemInfo.SpectrumAnalyzerAddress))
            {
                systemInfo.SpectrumAnalyzerAddress = newPsaAddress;
                currentSystemSet = false;
            }
        }

        /// <summary>
        /// Set PSA to be of VXI11 type
        /// </summary>
        public void PsaAddress(string hostname)
        {
            string newPsaAddress = "TCPIP0::" + hostname + "::INSTR";
            if (!newPsaAddress.Equals(systemInfo.SpectrumAnalyzerAddress))
            {
                systemInfo.SpectrumAnalyzerAddress = newPsaAddress;
                currentSystemSet = false;
            }
        }

        /// <summary>
        /// Set PSA to be of GPIB type
        /// </summary>
        public void PsaAddress(byte gpibBoardNumber, byte gpibAddress)
        {
            // Builds the GPIB form, for example "GPIB1::20::INSTR" from board 1, address 20.
            string newPsaAddress = "GPIB" + gpibBoardNumber.ToString() + "::" + gpibAddress.ToString() + "::INSTR";
            if (!newPsaAddress.Equals(systemInfo.SpectrumAnalyzerAddress))
            {
                systemInfo.SpectrumAnalyzerAddress = newPsaAddress;
                currentSystemSet = false;
            }
        }

        /// <summary>
        /// Indicates whether PSA using is enabled.
        /// </summary>
        public bool PsaEnable
        {
            // Returns the local copy of the flag, not systemInfo.UseSpectrumAnalyzer; the setter
            // keeps the two equal.
            get
            {
                return psaEnable;
            }
            set
            {
                // Any assignment, even of the same value, forces the system to be applied again on
                // the next hardware call.
                currentSystemSet = false;
                psaEnable = value;
                systemInfo.UseSpectrumAnalyzer = value;
            }
        }

        /// <summary>
        /// Test the ARB connection
        /// </summary>
        /// <returns>true if test passes</returns>
        public bool TestArbConnection()
        {
            // The configuration must be applied before the hardware objects are read from the
            // Player, so that TestIO talks to the address set most recently. On failure
            // SetCurrentSystem has already shown the error.
            if (!SetCurrentSystem("default", systemInfo))
            {
                return false;
            }
            try
            {
                ToolKit tk = project.Player;
                Agilent.SignalStudio.Toolkit.ArbWaveformGenerator awg;
                awg = tk.Hardware.ArbGenerator;
                // TestIO does the actual I/O check. Any exception it throws becomes a MessageBox
                // and a false result.
                awg.TestIO();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Test the PSG Connection
        /// </summary>
        /// <returns></returns>
        public bool TestPsgConnection()
        {
            if (!SetCurrentSystem("default", systemInfo))
            {
                return false;
            }
            try
            {
                ToolKit tk = project.Player;
                Agilent.SignalStudio.Toolkit.SignalGenerator sg;
                sg = tk.Hardware.SignalGenerator;
                // Same sequence as the arb test, but run against the RF signal generator.
                sg.TestIO();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Test the PSA Connection
        /// </summary>
        /// <returns></returns>
        public bool TestPsaConnection()
        {
            // With the analyzer disabled, the method returns false at once. It does not apply the
            // system and shows no message, so a caller cannot tell this case from a failed test.
            if (psaEnable)
            {
                if (!SetCurrentSystem("default", systemInfo))
                {
                    return false;
                }
                try
                {
                    ToolKit tk = project.Player;
                    Agilent.SignalStudio.Toolkit.SpectrumAnalyzer psa;
                    psa = tk.Hardware.SpecAnalyzer;
                    // The analyzer object comes from Hardware.SpecAnalyzer, which only makes sense
                    // once UseSpectrumAnalyzer has been applied through systemInfo.
                    psa.TestIO();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message.ToString());
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Run the instrumentation self tests.
        /// </summary>
        /// <returns></returns>
        public bool RunSelfTests()
        {
            if (!SetCurrentSystem("default", systemInfo))
            {
                return false;
            }
            try
            {
                ToolKit tk = project.Player;
                // One SelfTest call covers the instruments in the applied system. One exception
                // aborts the whole run and returns false.
                tk.Hardware.SelfTest();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks the toolkit to build correction data after a license check and a full settings
        /// push. Temporary files are removed first so that generation starts from a clean set.
        /// </summary>
        public bool GenerateCorrection()
        {
            try
            {
                // this function is not available unless the N7619A - 113 license has been obtained and installed 
                // on the instrument.

                ValidateSignalStudioLicense validateLicense = new ValidateSignalStudioLicense(systemInfo.SignalGeneratorAddress);

                if (validateLicense.validated)
                {
                    ToolKit tk = project.Player;
                    // Setup Toolkit using UI selections.

                    if (!Update())
                    {
                        return false;
                    }
                    // Remove any previous temp files before creating new versions.
                    TempFileMgr.CleanUp();
                    tk.GenerateCorrectionData();
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same guard and setup order as GenerateCorrection, but it empties the toolkit's
        /// correction database instead.
        /// </summary>
        public bool ClearCorrectionsDatabase()
        {
            try
            {
                // this function is not available unless the N7619A - 113 license has been obtained and installed 
                // on the instrument.

                ValidateSignalStudioLicense validateLicense = new ValidateSignalStudioLicense(systemInfo.SignalGeneratorAddress);

                if (validateLicense.validated)
                {
                    ToolKit tk = project.Player;
                    // Setup Toolkit using UI selections.

                    if (!Update())
                    {
                        return false;
                    }
                    // Remove any previous temp files before creating new versions.
                    TempFileMgr.CleanUp();
                    tk.ClearCorrectionDatabase();
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Plays the toolkit's built-in test signal. The Player is read only after Update and the
        /// temp file cleanup.
        /// </summary>
        public bool DownloadAndPlayTestSignal()
        {
            try
            {
                // this function is not available unless the N7619A - 113 license has been obtained and installed 
                // on the instrument.
        
                ValidateSignalStudioLicense validateLicense = new ValidateSignalStudioLicense(systemInfo.SignalGeneratorAddress);

                if (validateLicense.validated)
                {
                    // Setup Toolkit using UI selections.

                    if (!Update())
                    {
                        return false;
                    }
                    // Remove any previous temp files before creating new versions.
                    TempFileMgr.CleanUp();
                    ToolKit tk = project.Player;
                    tk.DownloadandPlayTestSignal();
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs a power search on the signal generator with whatever settings it already holds.
        /// Update is not called first, so a Download or Play should have pushed the settings
        /// beforehand. Without a license the method falls through to the final return false.
        /// </summary>
        public bool DoPowerSearch()
        {
            try
            {
                // this function is not available unless the N7619A - 113 license has been obtained and installed 
                // on the instrument.

                ValidateSignalStudioLicense validateLicense = new ValidateSignalStudioLicense(systemInfo.SignalGeneratorAddress);

                if (validateLicense.validated)
                {
                    ToolKit tk = project.Player;
                    tk.Hardware.SignalGenerator.PowerSearch();
                    return true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message.ToString());
                return false;
            }
            return false;
        }

        /// <summary>
        /// Downloading Waveform and settup PSG configuration
        /// </summary>
        public bool Download()
        {
            try
            {
                // this function is not available unless the N7619A - 113 license has been obtained and installed 
                // on the instrument.
                ValidateSignalStudioLicense validateLicense = new ValidateSignalStudioLicense(systemInfo.SignalGeneratorAddress);

                if (validateLicense.validated)
                {
                    ToolKit tk = project.Player;
                    // Setup Toolkit using UI selections.

                    if (!Update())
                    {
                        return false;
                    }
                    tk.Download();
                    // Sends the SCPI power and attenuation commands only when automatic duty cycle
                    // is on. Otherwise nothing is sent here.
                    UpdateForPacketDutyCycle();
                    // Temp files are removed only after the download has read them. Update points
                    // the waveform source at these files.
                    TempFileMgr.CleanUp();
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Download and Play signal
        /// </summary>
        public bool DownloadAndPlay()
        {
            try
            {
                // this function is not available unless the N7619A - 113 license has been obtained and installed 
                // on the instrument.

                ValidateSignalStudioLicense validateLicense = new ValidateSignalStudioLicense(systemInfo.SignalGeneratorAddress);

                if (validateLicense.validated)
                {
                    ToolKit tk = project.Player;
                    // Setup Toolkit using UI selections.

                    if (!Update())
                    {
                        return false;
                    }
                    tk.Download();
                    TempFileMgr.CleanUp();
                    UpdateForPacketDutyCycle();
                    tk.Play();
                    // Applies "default" again directly on the project after playback starts,
                    // without going through the flag in SetCurrentSystem.
                    project.SystemConfiguration.SetCurrentSystem("default", systemInfo);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Play current file (without downloading)
        /// </summary>
        /// <returns></returns>
        public bool Play()
        {
            try
            {
                // this function is not available unless the N7619A - 113 license has been obtained and installed 
                // on the instrument.

                ValidateSignalStudioLicense validateLicense = new ValidateSignalStudioLicense(systemInfo.SignalGeneratorAddress);
        
                // With no else branch, a failed license check here ends at the final return true.
                // Only the validator's own message shows that the check failed.
                if (validateLicense.validated)
                {
                    ToolKit tk = project.Player;
                    // Setup Toolkit using UI selections.

                    if (!Update())
                    {
                        return false;
                    }
                    UpdateForPacketDutyCycle();
                    tk.Play();
                    TempFileMgr.CleanUp();
                    project.SystemConfiguration.SetCurrentSystem("default", systemInfo);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stop playing file.
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            try
            {
                // this function is not available unless the N7619A - 113 license has been obtained and installed 
                // on the instrument.
                ValidateSignalStudioLicense validateLicense = new ValidateSignalStudioLicense(systemInfo.SignalGeneratorAddress);

                if (validateLicense.validated)
                {
                    ToolKit tk = project.Player;
                    // Setup Toolkit using UI selections.

                    if (!Update())
                    {
                        return false;
                    }

                    TempFileMgr.CleanUp();
                    tk.Stop();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Update the waveform file.
        /// </summary>
        private bool Update()
        {
            try
            {            
                if (!SetCurrentSystem("default", systemInfo))
                {
                    return false;
                }
                // RealTimeUpdate is turned on before any property is set, so the signal generator
                // properties assigned below are pushed to the instrument as they are set.
                ToolKit tk = project.Player;

                // Turn on realtime SG updating. 
                tk.RealTimeUpdate = true;
                Waveform wf = tk.Waveform;
                // The format must be chosen before WaveformSource is read, because the cast to
                // AgtSG16BitFormat just below needs that source type.
                wf.SetCurrentWaveformFormat(WaveformFileFormat.AgtSG16Bit);
                AgtSG16BitFormat wfFormat = wf.WaveformSource as AgtSG16BitFormat;

                // Need the following two files to read into AGT format from the SW Core.
                TempFileMgr.Create(ConfigData.appTempPath + ConfigData.wfCoreProjectOutputFilename);
                wfFormat.DataFileName = TempFileMgr.tempFilename;
                wfFormat.UseMarkers = true;
                wfFormat.MarkerFileName = ConfigData.appTempPath + ConfigData.wfCoreProjectMarkerOutputFilename;

                // A null or empty destination name falls back to "UwbDefault" on the arb.
                if (UwbProject.destFilename == null || UwbProject.destFilename == "")
                {
                    wf.ArbDestinitionFileName = "UwbDefault";
                }
                else
                {
                    wf.ArbDestinitionFileName = UwbProject.destFilename;
                }
                wf.AutoScaleEnabled = UwbProject.scaling;
                wf.ScaleFactor = UwbProject.scalingFactor;
                // Automatic crest factor in the toolkit is always off. The crest factor is chosen
                // here from the auto or manual UwbProject value, depending on crestFactorMode.
                wf.AutoCrestFactorEnabled = false;
                if (UwbProject.crestFactorMode)
                {
                    wf.CrestFactor = UwbProject.autoCrestFactor;
                }
                else
                {
                    wf.CrestFactor = UwbProject.manualCrestFactor;
                }
                wf.MirrorSpectrum = UwbProject.mirrorSpectrum;
                // The arb generator is cast to AWG520. With any other generator type the cast
                // throws, which ends in the catch below and a false result.
                Agilent.SignalStudio.Toolkit.AWG520 awg = (Agilent.SignalStudio.Toolkit.AWG520)tk.Hardware.ArbGenerator;
                awg.Corrections.ApplyOnDownload = UwbProject.Toolkit.corrections;
                // AutoGenerateCorrection is only written when corrections are applied on download.
                // Otherwise it keeps its previous value.
                if (UwbProject.Toolkit.corrections)
                {
                     awg.Corrections.AutoGenerateCorrection = UwbProject.Toolkit.autoGenerateCorrection;
                }
                awg.Corrections.DisableAnalyzerDisplay = UwbProject.Toolkit.psaDisplayDisable;
                // Accuracy maps to OptimizeMode.Total and Custom to OptimizeMode.Custom. Every
                // other value falls through to OptimizeMode.Signal.
                if (UwbProject.Toolkit.optimizeCorrections == UwbProjectCorrections.OptimizeCorrectionsType.Accuracy)
                {
                    awg.Corrections.Optimization = OptimizeMode.Total;
                }
                else if (UwbProject.Toolkit.optimizeCorrections == UwbProjectCorrections.OptimizeCorrectionsType.Custom)
                {
                    awg.Corrections.Optimization = OptimizeMode.Custom;
                }
                else
                {
                    awg.Corrections.Optimization = OptimizeMode.Signal;
                }
                awg.Corrections.NumberofCorrectionPoints = UwbProject.Toolkit.customCorrectionPoints;
                // UwbProject bandwidths and rates are held in MHz and scaled to Hz here. For
                // example 528 becomes 528e6.
                awg.Corrections.SignalBandwidth = UwbProject.Toolkit.signalBandwidth * 1e6;
                // The sample clock is skewed by frequencyError, which the division by 1e6 treats
                // as parts per million. At 1000 MHz and 10 ppm the result is 1e9 × 1.00001 =
                // 1.00001e9 Hz.
                awg.SampleClock = UwbProject.Arb.sampleClockRate * 1e6 * (1f + UwbProject.Impairments.frequencyError / 1e6f);
                if (UwbProject.Arb.sampleClockSource == UwbProjectArb.SampleClockSourceType.External)
                {
                    awg.SampleClockSource = SampleClockSource.External;
                }
                else
                {
                    awg.SampleClockSource = SampleClockSource.Internal;
                }
                awg.OutputVoltage = UwbProject.Arb.maxAmplitude;
                awg.ExtReconstructionFilter = UwbProject.Arb.ConvertToExternalFilter(UwbProject.Arb.extRecontructionFilter);
                // The custom filter bandwidth is only sent when an external reconstruction filter
                // is selected.
                if (awg.ExtReconstructionFilter != ExternalFilter.Off)
                {
                    awg.CustomFilterBandwidth = UwbProject.Arb.customFilterBandwidth*1e6;
                }
                SignalGenerator psg = tk.Hardware.SignalGenerator;
                // The carrier gets the same parts-per-million error as the sample clock. For
                // example 4000 MHz with −5 ppm gives 3999.98e6 Hz.
                psg.Frequency = UwbProject.Psg.carrierFrequency * 1e6 * (1f + UwbProject.Impairments.frequencyError / 1e6f);
                psg.FrequencyOffset = UwbProject.Psg.carrierFrequencyOffset;
                psg.Amplitude = UwbProject.Psg.powerLevel;
                psg.AmplitudeOffset = UwbProject.Psg.powerLevelOffset;
                psg.AlcEnabled = UwbProject.Psg.alcOn;
                psg.AlcLoopBandwidth = UwbProject.Psg.ConvertToAlcLoopBandwidth(UwbProject.Psg.alcBandwidth);
                psg.AttenHoldEnabled = UwbProject.Psg.attenuationHold;
                psg.Attenuation = UwbProject.Psg.attenuation;
                psg.AlcLevel = UwbProject.Psg.alcLevel;
                // Auto maps to PowerSearchMode.Auto and every other mode to Manual. Likewise Fixed
                // maps to a Level reference and anything else to Power.
                if (UwbProject.Psg.powerSearchMode == UwbProjectPsg.PowerSearchModeType.Auto)
                {
                    psg.PowerSearchMode = PowerSearchMode.Auto;
                }
                else 
                {
                    psg.PowerSearchMode = PowerSearchMode.Manual;
                }
                if (UwbProject.Psg.powerSearchReference == UwbProjectPsg.PowerSearchReferenceType.Fixed)
                {
                    psg.PowerSearchReference = PowerSearchReference.Level;
                }
                else
                {
                    psg.PowerSearchReference = PowerSearchReference.Power;
                }
                if (UwbProject.Psg.powerSearchRfDuring == UwbProjectPsg.PowerSearchRfDuringType.Minimum)
                {
                    psg.RfDuringPowerSearch = RFDuringPowerSearch.MinimumPower;
                }
                else
                {
                    psg.RfDuringPowerSearch = RFDuringPowerSearch.SameAsCurrent;
                }
                psg.RfOutputEnabled = UwbProject.Psg.outputRfOn;
                psg.RfModulationEnabled = UwbProject.Psg.outputModOn;
                psg.IQEnabled = UwbProject.Psg.iqEnable;
                psg.IqAdjustmentsEnabled = UwbProject.Psg.iqAdjustmentEnable;
                psg.IOffset = UwbProject.Psg.iOffset;
                psg.QOffset = UwbProject.Psg.qOffset;
                psg.IQSkew = UwbProject.Psg.iqSkew;
                // Quadrature skew is always forced to zero, whatever UwbProject holds. Only IQSkew
                // is taken from the settings.
                psg.QuadratureSkew = 0.0;
                // Pulse modulation is set with raw SCPI. When on, it is enabled and its source set
                // to external; when off, only the state command is sent.
                if (UwbProject.Psg.pulseModeOn)
                {
                    psg.SCPICommand(":PULM:STAT ON");
                    psg.SCPICommand(":PULM:SOUR EXT");
                }
                else
                {
                    psg.SCPICommand(":PULM:STAT OFF");
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// When automatic duty cycle is on, it raises the output power by packetDutyCycle and sets
        /// a matching attenuation, both as raw SCPI. Callers run it after the toolkit has set
        /// power, so these commands take effect last.
        /// </summary>
        private void UpdateForPacketDutyCycle()
        {
            ToolKit tk = project.Player;
            Agilent.SignalStudio.Toolkit.SignalGenerator psg = tk.Hardware.SignalGenerator;
            if (UwbProject.Psg.autoDutyCycle)
            {
                // For example, powerLevel −10 and packetDutyCycle 3 give a desired level of −7
                // dBm.
                float desiredPowerLevel = UwbProject.Psg.powerLevel + UwbProject.Psg.packetDutyCycle;
                // This works out to −0.5 − powerLevel, because the duty cycle term cancels. With
                // powerLevel −10 it is 9.5.
                float desiredAttenuation = UwbProject.Psg.packetDutyCycle - 0.5f - desiredPowerLevel;
                // Rounds down to a multiple of 5. For example 9.5 becomes 5 and −2 becomes −5. The
                // commands then read ":POW:ATT 5 DB" and ":POW -7 DBM".
                desiredAttenuation = (float)Math.Floor(desiredAttenuation / 5) * 5;
                psg.SCPICommand(":POW:ATT " + desiredAttenuation.ToString() + " DB");
                psg.SCPICommand(":POW " + desiredPowerLevel.ToString() + " DBM");
            }
        }

        /// <summary>
        /// Applies systemInfo under "default" only when the flag shows a pending change, so
        /// repeated operations skip reconfiguring. The name argument is not read; "default" is
        /// passed directly.
        /// </summary>
        private bool SetCurrentSystem(string name, SystemInfo systemInfo)
        {
            if (!currentSystemSet)
            {
                try
                {
                    project.SystemConfiguration.SetCurrentSystem("default", systemInfo);
                    // The flag is set only after a successful apply. After an exception it stays
                    // false, so the next call tries again.
                    currentSystemSet = true;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message.ToString());
                    currentSystemSet = false;
                }
            }
            return currentSystemSet;
        }

        /// <summary>
        /// Indicates whether or not the Agilent IO Libraries (I/O Lib 14.0 or later) are installed.
        /// </summary>
        /// <remarks>Uses Windows 32 Bit Registry API to check whether Agilent's I/O Lib v14.0 or
        /// later is installed.  This is required to communicate with the Signal Generators.  There
        /// is no actual dependency between the Toolkit assembly and I/O Libs, but an understanding of
        /// this limitation is fundamental to the proper usage of the assembly.
        /// </remarks>
        public bool IsAgilentIOLibInstalled()
        {
            // Starts as true and becomes false only when the registry key is missing or reading it
            // throws.
            Boolean returnValue = true;

            try
            {
                Microsoft.Win32.RegistryKey localMachine = Microsoft.Win32.Registry.LocalMachine;

                // Only the presence of the CurrentVersion key is checked. Its values, including
                // any version number, are not read.
                using (Microsoft.Win32.RegistryKey ioLibraries = localMachine.OpenSubKey(@"SOFTWARE\Agilent\IO Libraries\CurrentVersion"))
                {
                    if (ioLibraries == null)
                    {
                        MessageBox.Show("The Agilent IO Libraries (IO Libraries Suite 14.0 or later) is required to interface with the instruments.\n\nPlease install before attempting to connect to the instruments.");

                        returnValue = false;
                    }
                }
            }
            catch
            {
                // Any registry exception returns false without a message, unlike the missing-key
                // case.
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Class for validating Signal Studio licenses.
        /// </summary>
        [LicenseProvider(typeof(AgtSgLicenseProvider))]
        [LicensedFeature("N7619A-113", "1.0")]
        internal class ValidateSignalStudioLicense
        {
            /// <summary>
            /// Set once in the constructor: true only when LicenseManager.Validate returned without
            /// throwing.
            /// </summary>
            public bool validated;
            public ValidateSignalStudioLicense(String psgAddress)
            {
                validated = false;
                try
                {
                    // The static LicensePath is pointed at the signal generator address before
                    // validation. The provider named in the class attributes is then checked
                    // against that instrument, and the setting stays for later validations.
                    AgtSgLicenseProvider.LicensePath = psgAddress;
                    // Validate throws when the feature in the LicensedFeature attribute is not
                    // licensed. The catch below turns that into a message and validated = false.
                    LicenseManager.Validate(GetType(), this);
                    validated = true;
                }
                catch (System.Exception e)
                {
                    validated = false;
                    MessageBox.Show(e.Message.ToString());
                }
            }

        }
    }

    /// <summary>
    /// Extended TreeNode class.  Needed to add panelTopRight.
    /// </summary>
    public class TreeNodeEntry : TreeNode
    {
        public Panel panelMain2TopRight;

        public TreeNodeEntry() 
        {        
        }

        public TreeNodeEntry(string name, Panel topRightPanel) : base(name) 
        {            
            panelMain2TopRight = topRightPanel;
        }
    }  

    /// <summary>
    /// Converter for values shown in MHz units.
    /// </summary>
    class MHzUnitsConverter : DoubleConverter
    {
        /// <summary>
        /// Values are stored in MHz and shown with the largest fitting unit. 2500 gives "2.5 GHz",
        /// 528 gives "528 MHz", 0.5 gives "500 kHz" and 0.0005 gives "500 Hz". Negative values all
        /// fall to the Hz branch, so −1 gives "-1000000 Hz".
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
                                         System.Globalization.CultureInfo culture,
                                         object value,
                                         Type destType)
        {
            if (destType == typeof(System.String) && value is double)
            {
                if ((double)value >= 1000.0)
                {
                    return ((double)value / 1000.0).ToString() + " GHz";
                }
                else if ((double)value >= 1.0)
                {
                    return ((double)value).ToString() + " MHz";
                }
                else if ((double)value >= 0.001)
                {
                    return ((double)value * 1000.0).ToString() + " kHz";
                }
                return ((double)value * 1000000.0).ToString() + " Hz";
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        /// <summary>
        /// Parses text back into MHz. The unit found picks the scale, for example "1.5 GHz" becomes
        /// 1500 and "250 kHz" becomes 0.25. Text with no unit is read as MHz as it stands.
        /// </summary>
        public override Object ConvertFrom(ITypeDescriptorContext context,
                                           System.Globalization.CultureInfo culture,
                                           Object value)
        {
            if (value is string)
            {
                string instr = (string)value;

                // GHz, MHz and kHz have to be tested before plain "Hz", since "Hz" is also found
                // inside them. "5 MHz" checked for "Hz" first would cut at the H and leave "5 M",
                // which does not parse.
                Match matchGhz = Regex.Match(instr, "GHz", RegexOptions.IgnoreCase);
                if (matchGhz.Index > 0)
                {
                    instr = instr.Substring(0, matchGhz.Index);
                    return Convert.ToDouble(instr) * 1000.0;
                }

                Match matchMhz = Regex.Match(instr, "MHz", RegexOptions.IgnoreCase);
                if (matchMhz.Index > 0)
                {
                    instr = instr.Substring(0, matchMhz.Index);
                    return Convert.ToDouble(instr);
                }

                Match matchKhz = Regex.Match(instr, "kHz", RegexOptions.IgnoreCase);
                if (matchKhz.Index > 0)
                {
                    instr = instr.Substring(0, matchKhz.Index);
                    return Convert.ToDouble(instr) / 1000.0;
                }

                Match matchHz = Regex.Match(instr, "Hz", RegexOptions.IgnoreCase);
                if (matchHz.Index > 0)
                {
                    instr = instr.Substring(0, matchHz.Index);
                    return Convert.ToDouble(instr) / 1000000.0;
                }

                // No unit was found, so the whole string is parsed with the current culture and
                // taken as MHz.
                return Convert.ToDouble(value);
            }

            return base.ConvertFrom(context, culture, value);
        }        
    }

    /// <summary>
    /// Converter for values shown in Hz units.
    /// </summary>
    class HzUnitsConverter : DoubleConverter
    {
        /// <summary>
        /// Values are stored in Hz. 2.4e9 gives "2.4 GHz", 1.5e6 gives "1.5 MHz" and 999 gives "999
        /// Hz".
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
                                         System.Globalization.CultureInfo culture,
                                         object value,
                                         Type destType)
        {
            if (destType == typeof(System.String) && value is double)
            {
                if ((double)value >= 1000000000.0)
                {
                    return ((double)value / 1000000000.0).ToString() + " GHz";
                }
                else if ((double)value >= 1000000.0)
                {
                    return ((double)value / 1000000.0).ToString() + " MHz";
                }
                else if ((double)value >= 1000.0)
                {
                    return ((double)value / 1000.0).ToString() + " kHz";
                }
                return ((double)value).ToString() + " Hz";
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        /// <summary>
        /// Same matching order and index rule as the MHz converter, but the result is in Hz, so "2
        /// kHz" becomes 2000 and "3 GHz" becomes 3e9.
        /// </summary>
        public override Object ConvertFrom(ITypeDescriptorContext context,
                                           System.Globalization.CultureInfo culture,
                                           Object value)
        {
            if (value is string)
            {
                string instr = (string)value;
                
                Match matchGhz = Regex.Match(instr, "GHz", RegexOptions.IgnoreCase);
                if (matchGhz.Index > 0)
                {
                    instr = instr.Substring(0, matchGhz.Index);
                    return Convert.ToDouble(instr) * 1000000000.0;
                }

                Match matchMhz = Regex.Match(instr, "MHz", RegexOptions.IgnoreCase);
                if (matchMhz.Index > 0)
                {
                    instr = instr.Substring(0, matchMhz.Index);
                    return Convert.ToDouble(instr) * 1000000.0;
                }

                Match matchKhz = Regex.Match(instr, "kHz", RegexOptions.IgnoreCase);
                if (matchKhz.Index > 0)
                {
                    instr = instr.Substring(0, matchKhz.Index);
                    return Convert.ToDouble(instr) * 1000.0;
                }

                Match matchHz = Regex.Match(instr, "Hz", RegexOptions.IgnoreCase);
                if (matchHz.Index > 0)
                {
                    instr = instr.Substring(0, matchHz.Index);
                    return Convert.ToDouble(instr);
                }

                return Convert.ToDouble(value);
            }

            return base.ConvertFrom(context, culture, value);
        }        
    }

    /// <summary>
    /// Converter for values shown in dB units.
    /// </summary>
    class dBUnitsConverter : SingleConverter
    {
        /// <summary>
        /// Appends " dB" to a float, so 3.5f shows as "3.5 dB". Other types and targets go to
        /// SingleConverter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
                                         System.Globalization.CultureInfo culture,
                                         object value,
                                         Type destType)
        {
            if (destType == typeof(System.String) && value is float)
            {
                return ((float)value).ToString() + " dB";
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override Object ConvertFrom(ITypeDescriptorContext context,
                                           System.Globalization.CultureInfo culture,
                                           Object value)
        {
            if (value is string)
            {
                string instr = (string)value;

                // Everything from the first "dB" on is dropped, so "3 dB" and "3 dBm" both parse
                // to 3.
                Match matchDb = Regex.Match(instr, "dB", RegexOptions.IgnoreCase);
                if (matchDb.Index > 0)
                {
                    instr = instr.Substring(0, matchDb.Index);
                    return Convert.ToSingle(instr);
                }

                return Convert.ToSingle(value);
            }

            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Converter for values shown in dBm units.
    /// </summary>
    class dBmUnitsConverter : SingleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context,
                                         System.Globalization.CultureInfo culture,
                                         object value,
                                         Type destType)
        {
            if (destType == typeof(System.String) && value is float)
            {
                return ((float)value).ToString() + " dBm";
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override Object ConvertFrom(ITypeDescriptorContext context,
                                           System.Globalization.CultureInfo culture,
                                           Object value)
        {
            if (value is string)
            {
                string instr = (string)value;

                // "dBm" must follow at least one character, as in the other converters. "-10 dBm"
                // gives −10, while "-10 dB" has no "dBm" and goes to Convert.ToSingle, which
                // throws on the trailing letters.
                Match matchDb = Regex.Match(instr, "dBm", RegexOptions.IgnoreCase);
                if (matchDb.Index > 0)
                {
                    instr = instr.Substring(0, matchDb.Index);
                    return Convert.ToSingle(instr);
                }

                return Convert.ToSingle(value);
            }

            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Converter for values shown in ppm units.
    /// </summary>
    class ppmUnitsConverter : SingleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context,
                                         System.Globalization.CultureInfo culture,
                                         object value,
                                         Type destType)
        {
            if (destType == typeof(System.String) && value is float)
            {
                return ((float)value).ToString() + " ppm";
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override Object ConvertFrom(ITypeDescriptorContext context,
                                           System.Globalization.CultureInfo culture,
                                           Object value)
        {
            if (value is string)
            {
                string instr = (string)value;

                // Strips a trailing "ppm", so "2.5 ppm" becomes 2.5. A bare number is parsed
                // directly as ppm.
                Match matchDb = Regex.Match(instr, "ppm", RegexOptions.IgnoreCase);
                if (matchDb.Index > 0)
                {
                    instr = instr.Substring(0, matchDb.Index);
                    return Convert.ToSingle(instr);
                }

                return Convert.ToSingle(value);
            }

            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Converter for values shown in degree units.
    /// </summary>
    class degreesUnitsConverter : SingleConverter
    {
        /// <summary>
        /// Appends " deg" on display, so 90f shows as "90 deg".
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
                                         System.Globalization.CultureInfo culture,
                                         object value,
                                         Type destType)
        {
            if (destType == typeof(System.String) && value is float)
            {
                return ((float)value).ToString() + " deg";
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override Object ConvertFrom(ITypeDescriptorContext context,
                                           System.Globalization.CultureInfo culture,
                                           Object value)
        {
            if (value is string)
            {
                string instr = (string)value;

                // Accepts the "deg" suffix and, failing that, a degree sign. "45 deg" and "45°"
                // both give 45, and a bare number is taken as degrees.
                Match matchDeg = Regex.Match(instr, "deg", RegexOptions.IgnoreCase);
                if (matchDeg.Index > 0)
                {
                    instr = instr.Substring(0, matchDeg.Index);
                    return Convert.ToSingle(instr);
                }

                Match matchRad = Regex.Match(instr, "°", RegexOptions.IgnoreCase);
                if (matchRad.Index > 0)
                {
                    instr = instr.Substring(0, matchRad.Index);
                    return Convert.ToSingle(instr);
                }

                return Convert.ToSingle(value);
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
