namespace Multiband_OFDM_UWB
{
    using System;
    using System.Collections;
    using Agilent.BasebandStudio.Framework.DSP;
    
    [Serializable]
    public class UwbProjectVersioned
    {
        // Variables that are assigned to the main application project class  
        // when a UWB project file is loaded 

        // VERSION NUMBER of the UWB Project (NOT application)
        public int version;

        // Generation properties
        public string name;
        public string destFilename;
        public bool scaling;
        public float scalingFactor;
        public bool crestFactorMode;
        public float autoCrestFactor;
        public float manualCrestFactor;
        public bool mirrorSpectrum;
        public int frequencyBandSymbolSelection;

        // Arb properties
        public UwbProjectArb arb;

        // PSG properties (Sent to the PSG instrument)
        public UwbProjectPsg psg;

        // Corrections properties
        public UwbProjectCorrections toolkit;

        // Impairments properties
        public UwbProjectImpairments impairments;

        // WfCore project info.
        public WfCoreProject wfCore;

        public UwbProjectVersioned()
        {
            // Current UWB Project version number
            this.version = 1;
            this.name = "";
            this.destFilename = "";

            arb = new UwbProjectArb();
            psg = new UwbProjectPsg();
            toolkit = new UwbProjectCorrections();
            impairments = new UwbProjectImpairments();
            wfCore = new WfCoreProject();
        }

        internal void ToUwbProject()
        {
            UwbProject.name = this.name;
            UwbProject.destFilename = this.destFilename;

            UwbProject.scaling = this.scaling;
            UwbProject.scalingFactor = this.scalingFactor;

            UwbProject.crestFactorMode = this.crestFactorMode;
            UwbProject.autoCrestFactor = this.autoCrestFactor;
            UwbProject.manualCrestFactor = this.manualCrestFactor;

            UwbProject.mirrorSpectrum = this.mirrorSpectrum;

            UwbProject.frequencyBandSymbolSelection = this.frequencyBandSymbolSelection;

            UwbProject.Arb = this.arb;

            // Convert oudated external reconstruction filter control value into new custom filter control value.
            if (this.arb.externalRecontructionFilter != UwbProjectArb.ExternalReconstructionFilterType.NoLongerSupported)
            {
                // Save old reconstruction filter setup as custom filter 
                UwbProject.Arb.extRecontructionFilter = (int)this.arb.externalRecontructionFilter;

                // Mark this filter control value as 'no longer supported'
                this.arb.externalRecontructionFilter = UwbProjectArb.ExternalReconstructionFilterType.NoLongerSupported;
            }

            UwbProject.Psg = this.psg;

            // Don't use pulseModeOn after March 2012.
            // PSG pulse modulation only used in pre-March 2012 versions.
            psg.pulseModeOn = false;

            UwbProject.Toolkit = this.toolkit;
            UwbProject.Impairments = this.impairments;
            UwbProject.WfCore = this.wfCore;

            UwbProject.SetChangedAll();
        }

        public void FromUwbProject() 
        {
            this.name = UwbProject.name;
            this.destFilename = UwbProject.destFilename;

            this.scaling = UwbProject.scaling;
            this.scalingFactor = UwbProject.scalingFactor;

            this.crestFactorMode = UwbProject.crestFactorMode;
            this.autoCrestFactor = UwbProject.autoCrestFactor;
            this.manualCrestFactor = UwbProject.manualCrestFactor;

            this.mirrorSpectrum = UwbProject.mirrorSpectrum;

            this.frequencyBandSymbolSelection = UwbProject.frequencyBandSymbolSelection;

            this.arb = UwbProject.Arb;

            this.psg = UwbProject.Psg;

            this.toolkit = UwbProject.Toolkit;
            this.impairments = UwbProject.Impairments;
            this.wfCore = UwbProject.WfCore;
        }
    }



    [Serializable]
    public class UwbProjectArb
    {
        #region VARIABLE DECLARATIONS

        // Identifier for the current version of the UWB project save file.    
        public int version = 1; // ProjectSaveUtils utilizes a copy of this value as the default version until all projects are saved as version 1.


        // RUN MODE
        /// <summary>
        /// Arb run mode (Continuous or Triggered) for waveform playback
        /// </summary>
        public enum RunModeType
        {
            /// <summary>
            /// Repeat the waveform file playback without stopping
            /// </summary>
            Continuous, 
            /// <summary>
            /// Play the waveform file through which is then activated by the occurance of an arm and trigger event.
            /// </summary>
            Triggered
        };
        public RunModeType runMode;


        // MAXIMUM AMPLITUDE
        /// <summary>
        /// Sets the maximum jeak amplitude of the Arb current waveform file.
        /// </summary>
        public float maxAmplitude;


        // SAMPLE CLOCK RATE
        /// <summary>
        /// The sample clock rate of the Arb.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This value mostly directly effects the output bandwidth of the software.
        /// </para>
        /// </remarks>
        public double sampleClockRate;


        // SAMPLE CLOCK SOURCE
        /// <summary> 
        /// Determines whether the Arb waveform clock is internal or external.
        /// </summary> 
        /// <remarks> 
        /// <para>
        /// In most cases, this value should be set to Internal.
        /// </para>
        /// <para>
        /// An external sample clock source requires a digital signal to be connected to the
        /// Arb's external clock input connector.
        /// </para>
        /// </remarks> 
        public enum SampleClockSourceType
        {
            /// <summary>
            /// Use the internal sample clock for playback
            /// </summary>
            Internal, 
            /// <summary>
            /// Use an external sample clock source
            /// </summary>
            External
        }
        public SampleClockSourceType sampleClockSource;
        
        
        // EXTERNAL RECONSTRUCTION FILTER
        /// <summary> 
        /// The external reconstruction filter setup for the Arb. 
        /// </summary> 
        /// <remarks> 
        /// <para>
        /// In general, this filter should be match the bandwidth of the generated waveform.
        /// </para>
        /// </remarks> 

        // NOTE Do not change the values in the enum sequence since the values are used directly to set the UI filter selection control.
        public enum ExternalReconstructionFilterType
        {
            None,
            BLP_150,
            BLP_200,
            BLP_250,
            BLP_300,
            BLP_450,
            Custom,
            // The external filter enum member below was deprecated after UWB Application ver. 16.5.6 
            // which is module upgrade compatible with 14460.
            NoLongerSupported
        };

        //DEPRECATED: this constant is no longer supported in the project save file.
        public const int EXTRECONSRUCTIONFILTER_NONE = 0;       
        //DEPRECATED: this constant is no longer supported in the project save file.
        public const int EXTRECONSRUCTIONFILTER_BLP_150 = 1;
        //DEPRECATED: this constant is no longer supported in the project save file.
        public const int EXTRECONSRUCTIONFILTER_BLP_200 = 2;
        //DEPRECATED: this constant is no longer supported in the project save file.
        public const int EXTRECONSRUCTIONFILTER_BLP_250 = 3;
        //DEPRECATED: this constant is no longer supported in the project save file.
        public const int EXTRECONSRUCTIONFILTER_BLP_300 = 4;
        //DEPRECATED: this constant is no longer supported in the project save file.
        public const int EXTRECONSRUCTIONFILTER_BLP_450 = 5;
        //DEPRECATED: this constant is no longer supported in the project save file.
        public const int EXTRECONSRUCTIONFILTER_CUSTOM = 6;

        // This value is converted to a value in the ExternalReconstructionFilterType enum before being used by the application.
        public int extRecontructionFilter;
        // This value stores the type of external reconstruction filter selection made by the user.
        public ExternalReconstructionFilterType externalRecontructionFilter;

        public double customFilterBandwidth;          // Used when extRecontructionFilter = CUSTOM

        // Project data altered flag.
        private bool modified;
        #endregion

        #region CONSTRUCTORS

        public UwbProjectArb()
        {
            externalRecontructionFilter = UwbProjectArb.ExternalReconstructionFilterType.NoLongerSupported;
        }

        #endregion

        #region METHODS accessible by derived packages

        // Used to set the Arb project data has been altered.
        public void SetChanged()
        {
            this.modified = true;
        }
        // Yet another member function used to setup consistant look to all modalities package member functions.

        public void SetChanged(Boolean updateRequested)
        {
            if (updateRequested)
                this.SetChanged();
        }

        // Used to reset the Arb project data modification.
        public void ResetChanged()
        {
            this.ResetModified();
        }

        // Used to reset the Arb project data modification.
        public void ResetModified()
        {
            this.modified = false;
        }

        // Used to determine if a modification to this set of data has occured.
        public Boolean IsModified()
        {
            return this.modified;
        }
        #endregion


        #region CONVERSION
        public Agilent.SignalStudio.Toolkit.ExternalFilter ConvertToExternalFilter( int sourceValue)
        {
            Agilent.SignalStudio.Toolkit.ExternalFilter operableFilter = Agilent.SignalStudio.Toolkit.ExternalFilter.None;

            switch (sourceValue)
            {
                case UwbProjectArb.EXTRECONSRUCTIONFILTER_NONE:
                    {
                        operableFilter = Agilent.SignalStudio.Toolkit.ExternalFilter.None;
                        break;
                    }
                case UwbProjectArb.EXTRECONSRUCTIONFILTER_BLP_150:
                    {
                        operableFilter = Agilent.SignalStudio.Toolkit.ExternalFilter.Blp150;
                        break;
                    }
                case UwbProjectArb.EXTRECONSRUCTIONFILTER_BLP_200:
                    {
                        operableFilter = Agilent.SignalStudio.Toolkit.ExternalFilter.Blp200;
                        break;
                    }
                case UwbProjectArb.EXTRECONSRUCTIONFILTER_BLP_250:
                    {
                        operableFilter = Agilent.SignalStudio.Toolkit.ExternalFilter.Blp250;
                        break;
                    }
                case UwbProjectArb.EXTRECONSRUCTIONFILTER_BLP_300:
                    {
                        operableFilter = Agilent.SignalStudio.Toolkit.ExternalFilter.Blp300;
                        break;
                    }
                case UwbProjectArb.EXTRECONSRUCTIONFILTER_BLP_450:
                    {
                        operableFilter = Agilent.SignalStudio.Toolkit.ExternalFilter.Blp450;
                        break;
                    }
                case UwbProjectArb.EXTRECONSRUCTIONFILTER_CUSTOM:
                    {
                        operableFilter = Agilent.SignalStudio.Toolkit.ExternalFilter.Custom;
                        break;
                    }
            }

            return operableFilter;
        }


        #endregion
    }


    [Serializable]
    public class UwbProjectCorrections
    {
        #region VARIABLE DECLARATIONS

        public bool corrections;                        // True = use corrections.
        public bool autoGenerateCorrection;             // True = automatically generate a new correction if one is out-of-date.

        
        // PSA Display
        public bool psaDisplayDisable;

        // NOTE Do not change the values in the enum sequence since the values are used directly to set the UI control selection.
        // OPTIMIZE
        /// <summary>
        /// Used to determine the number of points calculated when generating the correction.
        /// </summary>
        public enum OptimizeCorrectionsType
        {
            /// <summary>
            /// 101 point sampling
            /// </summary>
            Accuracy,
            /// <summary>
            /// 5 point sampling
            /// </summary>
            Speed,
            /// <summary>
            /// User supplied number of points
            /// </summary>
            Custom
        }
        public OptimizeCorrectionsType optimizeCorrections;
        public uint customCorrectionPoints;                // Used when OptimizeCorrectionsPoints = CUSTOM

        // Variables to determine correction validity
        public double signalBandwidth;

        // Project data altered flag.
        private bool modified;
        #endregion

        #region CONSTRUCTORS

        public UwbProjectCorrections()
        {
        }
        #endregion

        #region METHODS accessible by derived packages
        
        // Used to set the UWB Project data has been altered.
        public void SetChanged()
        {
            this.modified = true;
        }
        // Yet another member function used to setup consistant look to all modalities package member functions.

        public void SetChanged( Boolean updateRequested)
        {
            if (updateRequested)
                this.SetChanged();
        }

        // Used to reset the UWB Project data modification.
        public void ResetChanged()
        {
            this.ResetModified();
        }

        // Used to reset the UWB Project data modification.
        public void ResetModified()
        {
            this.modified = false;
        }

        // Used to determine if a modification to this set of data has occured.
        public Boolean IsModified()
        {
            return this.modified;
        }
        #endregion
    }

    [Serializable]
    public class UwbProjectImpairments
    {
        #region VARIABLE DECLARATIONS

        public float iQAmplitudeImbalance;                          // Add I/Q Amplitude Imbalance to waveform
        public const float IQPHASESKEW_MIN = -180f;                 // Minimum allowed I/Q Phase Skew limits.
        public const float IQPHASESKEW_MAX = 180f;
        public float iQPhaseSkew;                                   // Add I/Q Phase Skew to waveform

        public const float FREQUENCYERROR_MIN = -0.090e-3f;           // Valid frequency offset range in ppm (for firmware version <= 1.07)
        public const float FREQUENCYERROR_MAX =  10000f;           // Limits frequency to UWB range and above
        public float frequencyError;                                // Fractional frequency Error in ppm (parts per million)

        // Project data altered flag.
        private Boolean modified;
        private Boolean calculated;

        #endregion

        #region CONSTRUCTORS

        public UwbProjectImpairments()
        {
            // NOTE: The functionality of this class is intentionally missing here because 
            // once these parameters have been initialized once they should never be
            // initialized to non-user-specified values.
        }
        #endregion

        #region METHODS accessible by derived packages

        // Used to set the Impairment project data has been altered.
        public void SetChanged()
        {
            this.SetModified();
            this.ResetCalculated();
        }
        // Yet another member function used to setup consistant look to all modalities package member functions.

        public void SetChanged(Boolean updateRequested)
        {
            if (updateRequested)
                this.SetChanged();
        }

        // Used to reset the Impairment project data modification.
        public void ResetChanged()
        {
            this.ResetModified();
            this.SetCalculated();
        }

        /// <summary>
        /// Used to mark the impairment data as modified.
        /// </summary>
        public void SetModified()
        {
            this.modified = true;
        }

        /// <summary>
        /// Used to mark the impairment data as modified if the condition is true.
        /// </summary>
        /// <param name="updateRequested">Bool c: If true, set to modified.</param>
        public void SetModified(Boolean updateRequested)
        {
            if (updateRequested)
                this.SetModified();
        }

        /// <summary>
        /// Used to reset the impairment data as unmodified.
        /// </summary>
        public void ResetModified()
        {
            this.modified = false;
        }

        /// <summary>
        /// Used to mark the impairment data as having been calculated.
        /// </summary>
        public void SetCalculated()
        {
            this.calculated = true;
        }

        /// <summary>
        /// Used to mark the impairment data as NOT having been calculated.
        /// </summary>
        public void ResetCalculated()
        {
            this.calculated = false;
        }

        /// <summary>
        /// Used to determine if a modification to this set of data has occured.
        /// </summary>
        /// <returns>Bool c: True if modified.</returns>
        public Boolean IsModified()
        {
            return this.modified;
        }
        
        /// <summary>
        /// Used to determine if the impairment data has been calculated.
        /// </summary>
        /// <returns>Bool c: True if calculated.</returns>
        public Boolean IsCalculated()
        {
            return this.calculated;
        }
        #endregion
    }

    [Serializable]
    public class UwbProjectPsg
    {
        #region VARIABLE DECLARATIONS

        // Identification of the PSG saved values version current at the time of save file creation.
        // NOTE: (PLEASE MAKE SURE THAT) The Project save loading routine converts legacy settings into 
        // what is expected by the next version of the save file.
        public int version = 1;                 // Identifier for the current version of the UWB project save file.

        public const float MAXPOWERLEVEL = 20f;              // The maximum power level that will be forced without user override (in dBm)

        // Carrier Frequency Properties
        public double carrierFrequency;         // Carrier frequency in Hz
        public double carrierFrequencyOffset;   // Carrier offset in Hz

        // Amplitude Properties
        public float powerLevel;                // Power level
        public float powerLevelOffset;          // Power level offset in dB

        // ALC - Automatic Level Control Settings
        public bool alcOn;

        // NOTE DO NOT CHANGE THE ORDER OF THE ENUM MEMBERS SINCE THEY MUST CORRESPOND SPECIFIC CONTROL VALUES IN PSG whose bearing manifest themselves in the application UI.
        public enum AlcBandwidthType
        {
            Auto,
            BW_100_Hz,
            BW_1_kHz,
            BW_10_kHz,
            BW_100_kHz
        }
        public AlcBandwidthType alcBandwidth;   // Alc Bandwidth             // Corresponds to granularity of options in the External Generator Control User Interface.

        // Amplitude Level Settings to determine how attenuation should be applied in the PSG instrument.
        public bool attenuationHold;            // Attenuation Hold      // Disabled/Enabled toggle for granular control of Atteuation in PSG.
        public float attenuation;               // Attenuation           // Attenuation value to set in PSG.
        public float alcLevel;                  // ALC level            // Automatic Level Control Attenuation value in PSG. 

        // Pulse Modulation
        public bool pulseModeOn;

        // Duty Cycle settings
        public bool autoDutyCycle;              //  Auto-duty cycle      //  Auto DC boolean toggle
        public float packetDutyCycle;           //  Packet Duty Cycle    //  Duty cycle percentage coeficient.

        // Power Search Settings (Used to manually dictate the duration of the transmitter on-time as a portion of thwe transitter duty cycle.)
        // NOTE DO NOT CHANGE THE ORDER OF THE ENUM MEMBERS SINCE THEY MUST CORRESPOND SPECIFIC CONTROL VALUES IN PSG whose bearing manifest themselves in the application UI.
        public enum PowerSearchModeType
        {
            Auto,
            Manual
        }
        public PowerSearchModeType powerSearchMode;

        // NOTE DO NOT CHANGE THE ORDER OF THE ENUM MEMBERS SINCE THEY MUST CORRESPOND SPECIFIC CONTROL VALUES IN PSG whose bearing manifest themselves in the application UI.
        public enum PowerSearchReferenceType
        {
            Fixed,
            Mod
        }       
        public PowerSearchReferenceType powerSearchReference;

        // NOTE DO NOT CHANGE THE ORDER OF THE ENUM MEMBERS SINCE THEY MUST CORRESPOND SPECIFIC CONTROL VALUES IN PSG whose bearing manifest themselves in the application UI.
        public enum PowerSearchRfDuringType
        {
            Normal,
            Minimum
        }
        public PowerSearchRfDuringType powerSearchRfDuring;

        // Output properties
        public bool outputRfOn;                 // True = Carrier output enable.
        public bool outputModOn;                // True = Modulation output enable.

        // IQ Properties
        public bool iqEnable;                   // Inphase and Quadrature Enable.
        // NOTE DO NOT CHANGE THE ORDER OF THE ENUM MEMBERS SINCE THEY MUST CORRESPOND SPECIFIC CONTROL VALUES IN PSG whose bearing manifest themselves in the application UI.
        public enum IqInputsType
        {
            External_Wideband = 0
        }
        public IqInputsType iqInputs;

        // Inphase and Quadrature Adjustment Properties
        public bool iqAdjustmentEnable;                         // True = I and Q Adjustments performed by Inphase and Quadrature.
        public float iOffset;                                   // Inphase offset coeficient (in percent of full-scale voltage).
        public float qOffset;                                   // Quadrature offset coeficient (in percent of full-scale voltage).
        public int iqSkew;                                      // True = gain imbalance of in-phase to quadrature signals.

        // Project data altered flag.
        private bool modified;                                  // Flag to indicate a setting has been modified.
        #endregion


        #region CONSTRUCTORS

        public UwbProjectPsg()
        {
        }

        #endregion


        #region METHODS accessible by derived packages

        // Used to set the UWB Project data has been altered.
        public void SetChanged()
        {
            this.modified = true;
        }

        // Yet another member function used to setup consistant look to all modalities package member functions.
        public void SetChanged(Boolean updateRequested)
        {
            if (updateRequested)
                this.SetChanged();
        }

        // Used to reset the UWB Project data modification.
        public void ResetChanged()
        {
            this.ResetModified();
        }

        // Used to reset the UWB Project data modification.
        public void ResetModified()
        {
            this.modified = false;
        }

        // Used to determine if a modification to this set of data has occured.
        public Boolean IsModified()
        {
            return this.modified;
        }

        #endregion

        #region CONVERSION
        public Agilent.SignalStudio.Toolkit.AlcLoopBandwidth ConvertToAlcLoopBandwidth(UwbProjectPsg.AlcBandwidthType sourceValue)
        {
            Agilent.SignalStudio.Toolkit.AlcLoopBandwidth operableBandwidth = Agilent.SignalStudio.Toolkit.AlcLoopBandwidth.Auto;

            switch (sourceValue)
            {
                case UwbProjectPsg.AlcBandwidthType.Auto:
                    {
                        operableBandwidth = Agilent.SignalStudio.Toolkit.AlcLoopBandwidth.Auto;
                        break;
                    }
                case UwbProjectPsg.AlcBandwidthType.BW_100_Hz:
                    {
                        operableBandwidth = Agilent.SignalStudio.Toolkit.AlcLoopBandwidth._100Hz;
                        break;
                    }
                case UwbProjectPsg.AlcBandwidthType.BW_1_kHz:
                    {
                        operableBandwidth = Agilent.SignalStudio.Toolkit.AlcLoopBandwidth._1kHz;
                        break;
                    }
                case UwbProjectPsg.AlcBandwidthType.BW_10_kHz:
                    {
                        operableBandwidth = Agilent.SignalStudio.Toolkit.AlcLoopBandwidth._10kHz;
                        break;
                    }
                case UwbProjectPsg.AlcBandwidthType.BW_100_kHz:
                    {
                        operableBandwidth = Agilent.SignalStudio.Toolkit.AlcLoopBandwidth._100kHz;
                        break;
                    }
            }

            return operableBandwidth;
        }

        #endregion

    }

    [Serializable]
    public class WfCoreProject
    {
        #region VARIABLE DECLARATIONS
        public const string DEFAULT_VERSION = "0.001";
        public const int DEFAULT_PROJECT = 0;

        public String version;
        public int project;
        public String output_filename;
        public String marker_output_filename;
        public String response_filename;

        public uint fft_order;
        public uint upsample_factor;
        public uint downsample_factor;
        public uint dead_time_before_1st_seq;   // time in ns
        public uint dead_time_after_last_seq;   // time in ns
        public uint dead_time_between_seqs;     // time in ns

        public float iq_phase_scew;
        public float iq_amplitude_imbalance;

        public ArrayList sequences = new ArrayList(4);
        private bool modified;                  // set by SetChanged, so a deleted last sequence still counts
        #endregion



        #region CONSTRUCTORS
        public WfCoreProject()
        {
        }
        #endregion //CONSTRUCTORS



        #region SET FLAGS
        public void SetChanged()
        {
            modified = true;
            foreach(Sequence sequence in sequences)
            {
                sequence.SetChanged();
            }
        }

        public void ResetChanged()
        {
            ResetModified();
            SetCalculated();
        }

        public void ResetModified()
        {
            modified = false;
            foreach (Sequence sequence in sequences)
            {
                sequence.ResetModified();
            }
        }

        public void SetCalculated()
        {
            foreach (Sequence sequence in sequences)
            {
                sequence.SetCalculated();
            }
        }


        public bool IsModified()
        {
            bool modified = this.modified;
            foreach (Sequence sequence in sequences)
            {
                modified = modified || sequence.IsModified();
            }
            return modified;
        }


        public bool IsCalculated()
        {
            bool calculated = true;
            foreach (Sequence sequence in sequences)
            {
                calculated = calculated && sequence.IsCalculated();
            }
            return calculated;
        }
        #endregion //SET FLAGS


        #region SEQUENCES
        public Sequence FindSequence(string name)
        {
            foreach (Sequence sequence in sequences)
            {
                if (sequence.name == name)
                {
                    return sequence;
                }
            }
            return null;
        }


        public bool AddSequence(string name, bool type, string comment)
        {
            if (FindSequence(name) != null)
            {
                return false;
            }
            Sequence sequence = new Sequence(name, type, comment);
            sequences.Add(sequence);
            SetChanged();
            return true;
        }

        public bool AddSequence(Sequence newseq)
        {
            if (FindSequence(newseq.name) != null)
            {
                return false;
            }
            sequences.Add(newseq);
            SetChanged();
            return true;
        }


        public bool CloneSequence(string name, string newname)
        {
            Sequence sequence = FindSequence(name);
            if (sequence == null)
            {
                return false;
            }
            Sequence newsequence = sequence.Clone();
            newsequence.name = newname;
            newsequence.comment = "";
            if (AddSequence(newsequence))
            {
                return true;
            }
            return false;
        }

        
        public bool DeleteSequence(string name)
        {
            Sequence sequence = FindSequence(name);
            if (sequence == null)
            {
                return false;
            }
            sequences.Remove(sequence);
            SetChanged();
            return true;
        }
         #endregion //SEQUENCES CO

        #region WRITE
        public bool Write()
        {
            try
            {                
                using (System.IO.StreamWriter sWriter = new System.IO.StreamWriter(ConfigData.appTempPath + ConfigData.wfCoreProjectFilename))
                {
                    sWriter.WriteLine("version=" + version);
                    sWriter.WriteLine("project=" + project.ToString());
                    sWriter.WriteLine("output_filename=" + output_filename);
                    sWriter.WriteLine("marker_output_filename=" + marker_output_filename);
                    sWriter.WriteLine("response_filename=" + response_filename);
                    sWriter.WriteLine("fft_order=" + fft_order.ToString());
                    sWriter.WriteLine("upsample_factor=" + upsample_factor.ToString());
                    sWriter.WriteLine("downsample_factor=" + downsample_factor.ToString());
                    sWriter.WriteLine("dead_time_before_1st_seq=" + dead_time_before_1st_seq.ToString());
                    sWriter.WriteLine("dead_time_after_last_seq=" + dead_time_after_last_seq.ToString());
                    sWriter.WriteLine("dead_time_between_seqs=" + dead_time_between_seqs.ToString());
                    sWriter.WriteLine("iq_phase_scew=" + iq_phase_scew.ToString());
                    sWriter.WriteLine("iq_amplitude_imbalance=" + iq_amplitude_imbalance.ToString());
                    sWriter.WriteLine("number_of_sequences=" + sequences.Count.ToString());

                    foreach (Sequence sequence in sequences)
                    {
                        sequence.writeWfCoreText(sWriter);
                    }
                }
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Error Writing File.");
                return false;
            }
            return true;
        }
        #endregion
    }
}
