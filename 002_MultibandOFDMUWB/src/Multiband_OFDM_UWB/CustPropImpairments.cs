/*
 * Exposes three impairment settings (IQ amplitude imbalance, IQ phase skew and frequency error) as
 * properties for a property grid, ordered by PropertyOrder and grouped under one category. Each
 * property reads and writes the shared UwbProject.Impairments object, so edits in the grid change
 * project state directly. Setters report whether the stored value actually changed, and frequency
 * error is also clamped to its allowed range. ToReport writes the current values as a text
 * section.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using CustomPropertyGrid;

namespace Multiband_OFDM_UWB
{
    [DefaultPropertyAttribute("IQAmplitudeImbalance")]
    [System.ComponentModel.TypeConverter(typeof(OrderedPropertyGrid.PropertySorter))]
    public class CustPropImpairments : CustomObject
    {
        //constants
        private const string  ImpairmentsDescription1 = "1. Impairments";

        public CustPropImpairments()
        {
        }

        //properties
        [OrderedPropertyGrid.PropertyOrder(1)]
        [CategoryAttribute(ImpairmentsDescription1)]
        public float IQAmplitudeImbalance
        {
            get { return UwbProject.Impairments.iQAmplitudeImbalance;}
            set 
            {
                // The comparison runs before the assignment because afterwards both sides would
                // match and the change flag would always be false.
                UwbProject.Impairments.SetChanged( UwbProject.Impairments.iQAmplitudeImbalance != value );
                UwbProject.Impairments.iQAmplitudeImbalance = value;
            }
        }

        [OrderedPropertyGrid.PropertyOrder(2)]
        [CategoryAttribute(ImpairmentsDescription1)]
        [TypeConverter(typeof(degreesUnitsConverter))]
        public float IQPhaseSkew
        {
            get {return (UwbProject.Impairments.iQPhaseSkew);}
            set 
            {
                UwbProject.Impairments.SetChanged( UwbProject.Impairments.iQPhaseSkew != value );
                UwbProject.Impairments.iQPhaseSkew = value;
            }
        }

        [OrderedPropertyGrid.PropertyOrder(3)]
        [CategoryAttribute(ImpairmentsDescription1)]        
        [TypeConverter(typeof(ppmUnitsConverter))]
        public float FrequencyError
        {
            get { return (UwbProject.Impairments.frequencyError);}
            set 
            {
                // An unchanged value skips both clamping and SetModified.
                if (UwbProject.Impairments.frequencyError != value)
                {
                    // The old value is kept because clamping can store the same value again: with
                    // the stored value already at FREQUENCYERROR_MAX, any larger input clamps back
                    // to it, so nothing is marked modified.
                    float oldValue = UwbProject.Impairments.frequencyError;

                    if (value < UwbProjectImpairments.FREQUENCYERROR_MIN)
                        UwbProject.Impairments.frequencyError = UwbProjectImpairments.FREQUENCYERROR_MIN;
                    else if (value > UwbProjectImpairments.FREQUENCYERROR_MAX)
                        UwbProject.Impairments.frequencyError = UwbProjectImpairments.FREQUENCYERROR_MAX;
                    else
                        UwbProject.Impairments.frequencyError = value;

                    // Compares against the stored, clamped value rather than the raw input.
                    UwbProject.Impairments.SetModified( oldValue != UwbProject.Impairments.frequencyError );
                }
            }
        }

        //**********************************************************
        //Methods
        //**********************************************************
        public bool ToReport(StreamWriter sr)
        {
            // Any exception while writing returns false, and lines written before it stay in the
            // stream.
            try
            {
                sr.WriteLine(ImpairmentsDescription1);
                sr.WriteLine(GetDisplayName("IQAmplitudeImbalance") + ": " + IQAmplitudeImbalance.ToString());
                sr.WriteLine(GetDisplayName("IQPhaseSkew") + ": " + IQPhaseSkew.ToString() + " deg");
                sr.WriteLine(GetDisplayName("FrequencyError") + ": " + FrequencyError.ToString() + " ppm");
                sr.WriteLine();
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
