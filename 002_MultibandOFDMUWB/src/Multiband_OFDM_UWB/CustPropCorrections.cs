/*
 * Exposes correction settings in a property grid by mapping each property straight onto fields of
 * UwbProject.Toolkit, so this object stores nothing and every read shows the current toolkit
 * values. Boolean toolkit flags appear as two-value enums. Each setter first passes SetChanged
 * whether the new value differs from the stored one, then stores it. Picking a speed or accuracy
 * optimisation overwrites the correction point count, and the count itself can only be edited in
 * Custom mode. ToReport writes the same values as labelled text lines.
 */
using System.IO;

using OrderedPropertyGrid;
using CustomPropertyGrid;
using System.ComponentModel;

namespace Multiband_OFDM_UWB
{
    /// <summary>
    /// Corrections is the property the grid selects first; the PropertyOrder numbers below are read
    /// through the PropertySorter converter.
    /// </summary>
    [DefaultProperty("Corrections")]
    [TypeConverter(typeof(PropertySorter))]
    public class CustPropCorrections : CustomObject
    {
        // Constants for summary
        private const string CorrectionsDescription1 = "1. Correction Parameters";

        #region Constructor
        // Constructor
        public CustPropCorrections()
        {        }      
        #endregion

       
        #region Enums
        public enum CorrectionsType
        {
            On,
            Off
        }

        public enum AutoGenerateCorrectionType
        {
            On,
            Off
        }

        /// <summary>
        /// Inverted relative to the toolkit flag: psaDisplayDisable true is shown as Disabled and
        /// false as Enabled.
        /// </summary>
        public enum PsaDisplayDisableType
        {
            Enabled,
            Disabled
        }
        #endregion

        #region Properties

        [PropertyOrder(1)]
        [Category("1. Correction Parameters")]
        public CorrectionsType Corrections
        {
            get
            {
                if (UwbProject.Toolkit.corrections == false)
                    return CorrectionsType.Off;
                else
                    return CorrectionsType.On;
            }
            set
            {
                // The difference is computed before the assignment below, because after it the
                // comparison would always be false and SetChanged would never see a change.
                UwbProject.Toolkit.SetChanged(UwbProject.Toolkit.corrections != (value == CorrectionsType.On));
                UwbProject.Toolkit.corrections = (value == CorrectionsType.On);
            }
        }

        [PropertyOrder(2)]
        [Category("1. Correction Parameters")]
        public AutoGenerateCorrectionType AutoGenerateCorrection
        {
            get
            {
                if (UwbProject.Toolkit.autoGenerateCorrection == false)
                    return AutoGenerateCorrectionType.Off;
                else
                    return AutoGenerateCorrectionType.On;
            }
            set
            {
                UwbProject.Toolkit.SetChanged(UwbProject.Toolkit.autoGenerateCorrection != (value == AutoGenerateCorrectionType.On));
                UwbProject.Toolkit.autoGenerateCorrection = (value == AutoGenerateCorrectionType.On);
            }
        }

        [PropertyOrder(3)]
        [Category("1. Correction Parameters")]
        public PsaDisplayDisableType PsaDisplayDisable
        {
            get
            {
                if (UwbProject.Toolkit.psaDisplayDisable == false)
                    return PsaDisplayDisableType.Enabled;
                else
                    return PsaDisplayDisableType.Disabled;
            }
            set
            {
                // Disabled maps to true here, so choosing Disabled while the flag is already true
                // passes false to SetChanged.
                UwbProject.Toolkit.SetChanged(UwbProject.Toolkit.psaDisplayDisable != (value == PsaDisplayDisableType.Disabled));
                UwbProject.Toolkit.psaDisplayDisable = (value == PsaDisplayDisableType.Disabled);
            }
        }

        /// <summary>
        /// RefreshProperties.All makes the grid re-read every property after this one changes, so
        /// CustomCorrectionPoints shows the count the setter just wrote.
        /// </summary>
        [PropertyOrder(4)]
        [Category("1. Correction Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public UwbProjectCorrections.OptimizeCorrectionsType OptimizeCorrections
        {
            get
            {
                return UwbProject.Toolkit.optimizeCorrections;
            }
            set
            {
                UwbProject.Toolkit.SetChanged(UwbProject.Toolkit.optimizeCorrections != value);
                // The count is reset only on a real change of mode. Speed sets 50 and Accuracy
                // sets 200. Any other mode, such as Custom, keeps the current count, so switching
                // from Speed to Custom leaves 50 to edit.
                if (UwbProject.Toolkit.optimizeCorrections != value)
                {
                    if (value == UwbProjectCorrections.OptimizeCorrectionsType.Speed)
                        UwbProject.Toolkit.customCorrectionPoints = 50;
                    else if (value == UwbProjectCorrections.OptimizeCorrectionsType.Accuracy)
                        UwbProject.Toolkit.customCorrectionPoints = 200;
                }
                UwbProject.Toolkit.optimizeCorrections = value;
            }
        }

        [PropertyOrder(5)]
        [Category("1. Correction Parameters")]
        public uint CustomCorrectionPoints
        {
            get
            {
                return UwbProject.Toolkit.customCorrectionPoints;
            }
            set
            {
                // Outside Custom mode an assigned count is dropped and SetChanged is not called,
                // so the count stays as the selected mode set it.
                if (UwbProject.Toolkit.optimizeCorrections == UwbProjectCorrections.OptimizeCorrectionsType.Custom)
                {
                    UwbProject.Toolkit.SetChanged(UwbProject.Toolkit.customCorrectionPoints != value);
                    UwbProject.Toolkit.customCorrectionPoints = value;
                }
            }
        }

        /// <summary>
        /// Uses the ShouldSerialize&lt;Property&gt; name pattern that component serialization looks
        /// up; outside Custom mode it returns false, so the count is treated as not set by the
        /// user.
        /// </summary>
        public bool ShouldSerializeCustomCorrectionPoints()
        {
            return (UwbProject.Toolkit.optimizeCorrections == UwbProjectCorrections.OptimizeCorrectionsType.Custom);
        }

        [PropertyOrder(6)]
        [Category("1. Correction Parameters")]
        [TypeConverter(typeof(MHzUnitsConverter))]
        public double SignalBandwidth
        {
            get
            {
                return UwbProject.Toolkit.signalBandwidth;
            }
            set
            {
                UwbProject.Toolkit.SetChanged(UwbProject.Toolkit.signalBandwidth != value);
                UwbProject.Toolkit.signalBandwidth = value;
            }
        }

        #endregion

        #region Report to File

        /// <summary>
        /// Writes the heading, one "display name: value" line per property in PropertyOrder
        /// sequence, then a blank line. It returns false if any write throws, and lines already
        /// written stay in the stream.
        /// </summary>
        public bool ToReport(StreamWriter sr)
        {
            try
            {
                sr.WriteLine(CorrectionsDescription1);
                sr.WriteLine(GetDisplayName("Corrections") + ": " + Corrections.ToString());
                sr.WriteLine(GetDisplayName("AutoGenerateCorrection") + ": " + AutoGenerateCorrection.ToString());
                sr.WriteLine(GetDisplayName("PsaDisplayDisable") + ": " + PsaDisplayDisable.ToString());
                sr.WriteLine(GetDisplayName("OptimizeCorrections") + ": " + OptimizeCorrections.ToString());
                sr.WriteLine(GetDisplayName("CustomCorrectionPoints") + ": " + CustomCorrectionPoints.ToString());
                sr.WriteLine(GetDisplayName("SignalBandwidth") + ": " + SignalBandwidth.ToString() + " MHz");
                sr.WriteLine();
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion

    }
}
