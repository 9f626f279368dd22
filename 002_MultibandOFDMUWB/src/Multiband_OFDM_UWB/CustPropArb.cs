/*
 * Exposes the ARB waveform generator settings held in UwbProject.Arb to a property grid, grouped
 * into two numbered categories. Each setter passes whether the value differs to
 * UwbProject.Arb.SetChanged before storing it. Choosing a preset reconstruction filter also sets
 * the filter bandwidth. The bandwidth itself can only be edited while the custom filter is
 * selected. ToReport writes the same values as text, using the grid's display names.
 */
using System.IO;
using System.ComponentModel;

namespace Multiband_OFDM_UWB
{
	[DefaultProperty("SampleClockRate"),
	TypeConverter(typeof(OrderedPropertyGrid.PropertySorter))]
	public class CustPropArb : CustomPropertyGrid.CustomObject
	{
		private const string ArbDescription1 = "1. ARB Waveform Generator Control Parameters";
        private const string ArbDescription2 = "2. ARB Waveform Generator External Reconstruction Filter";
        
		/// <summary>
		/// The stored filter int is a position in this list, both for the drop-down converter and
		/// in ToReport, e.g. 3 shows as "BLP-250".
		/// </summary>
		private static string[] ExternalReconstructionFilterList = {"None","BLP-150","BLP-200","BLP-250","BLP-300","BLP-450","Custom"};

        private class ExternalReconstructionFilterConverter : IntDropDownListConverter
        {
            public override TypeConverter.StandardValuesCollection GetStandardValues(
                ITypeDescriptorContext context)
            {                
				return new TypeConverter.StandardValuesCollection(ExternalReconstructionFilterList);
            }
        }

        /// <summary>
        /// No setter is defined, so the grid shows the sample clock rate as read-only.
        /// </summary>
        [
		OrderedPropertyGrid.PropertyOrder(2),
        TypeConverter(typeof(MHzUnitsConverter)),
        Category("1. ARB Waveform Generator Control Parameters")
        ]
        public double SampleClockRate
        {
			get
			{				
				return UwbProject.Arb.sampleClockRate;
			}
        }

        [
		OrderedPropertyGrid.PropertyOrder(3),
        Category("1. ARB Waveform Generator Control Parameters")
        ]
        public UwbProjectArb.SampleClockSourceType SampleClockSource
        {
        	get
        	{
				return UwbProject.Arb.sampleClockSource;
        	}
        	set
        	{
				UwbProject.Arb.SetChanged(UwbProject.Arb.sampleClockSource	!= value);

				UwbProject.Arb.sampleClockSource = value;
        	}
        }

        [
		OrderedPropertyGrid.PropertyOrder(4),
        TypeConverter(typeof(voltsUnitsConverter)),
        Category("1. ARB Waveform Generator Control Parameters")
        ]
        public float MaxAmplitude
        {
        	get
        	{
				return UwbProject.Arb.maxAmplitude;
        	}
        	set
        	{
				UwbProject.Arb.SetChanged(UwbProject.Arb.maxAmplitude != value);
				
				UwbProject.Arb.maxAmplitude = value;        		
        	}
        }

        [
		OrderedPropertyGrid.PropertyOrder(6),
        TypeConverter(typeof(ExternalReconstructionFilterConverter)),
        RefreshProperties(RefreshProperties.All),
        Category("2. ARB Waveform Generator External Reconstruction Filter")
        ]
        public int ExternalRecontructionFilter
        {
        	get
        	{
				return UwbProject.Arb.extRecontructionFilter;
        	}
        	set
        	{
				// The change flag is computed before the bandwidth is adjusted; picking the filter
				// that is already selected neither flags a change nor alters the bandwidth.
				UwbProject.Arb.SetChanged(UwbProject.Arb.extRecontructionFilter != value);
        				
				if(UwbProject.Arb.extRecontructionFilter	!= value)
				{
					// Each preset fixes the bandwidth in MHz, e.g. choosing BLP-300 sets 300. Any
					// other value, such as Custom, keeps the current bandwidth.
					// RefreshProperties.All makes the grid re-read CustomFilterBandwidth after
					// this.
					switch(value)
					{
						case UwbProjectArb.EXTRECONSRUCTIONFILTER_NONE:
							UwbProject.Arb.customFilterBandwidth = 0.0;
							break;
						case UwbProjectArb.EXTRECONSRUCTIONFILTER_BLP_150:
							UwbProject.Arb.customFilterBandwidth = 150.00;
							break;
						case UwbProjectArb.EXTRECONSRUCTIONFILTER_BLP_200:
							UwbProject.Arb.customFilterBandwidth = 200.00;
							break;
						case UwbProjectArb.EXTRECONSRUCTIONFILTER_BLP_250:
							UwbProject.Arb.customFilterBandwidth = 250.00;
							break;
						case UwbProjectArb.EXTRECONSRUCTIONFILTER_BLP_300:
							UwbProject.Arb.customFilterBandwidth = 300.00;
							break;
						case UwbProjectArb.EXTRECONSRUCTIONFILTER_BLP_450:
							UwbProject.Arb.customFilterBandwidth = 450.00;
							break;
						default:
							break;
					}
				}
				
				UwbProject.Arb.extRecontructionFilter = value;
        	}
        }

        [
        TypeConverter(typeof(MHzUnitsConverter)),
        Category("2. ARB Waveform Generator External Reconstruction Filter"),
		OrderedPropertyGrid.PropertyOrder(7)
        ]
        public double CustomFilterBandwidth
        {
			get
			{
				return UwbProject.Arb.customFilterBandwidth;
			}
			set
			{
				// Edits are silently ignored unless the custom filter is selected, so preset
				// bandwidths cannot be overwritten from the grid.
				if(UwbProject.Arb.extRecontructionFilter == UwbProjectArb.EXTRECONSRUCTIONFILTER_CUSTOM)
				{
					UwbProject.Arb.SetChanged(UwbProject.Arb.customFilterBandwidth != value);
					UwbProject.Arb.customFilterBandwidth = value;
				}
			}
        }
        
        #region SeriaizeProperty

		/// <summary>
		/// Found by name by the reflected property descriptor; returning false outside the custom
		/// filter makes the grid show the bandwidth as a default, non-bold value.
		/// </summary>
		public bool ShouldSerializeCustomFilterBandwidth()
		{
			return UwbProject.Arb.extRecontructionFilter == UwbProjectArb.EXTRECONSRUCTIONFILTER_CUSTOM;
		}
		
		#endregion
		
		 #region "Report"
		/// <summary>
		/// Writes both sections in grid order with units appended. Any exception, such as a filter
		/// index outside the list, returns false and leaves whatever lines were already written.
		/// </summary>
		public bool ToReport(StreamWriter sr)
		{
			try
			{
				sr.WriteLine(ArbDescription1);
				sr.WriteLine(GetDisplayName("SampleClockRate")+": "+SampleClockRate.ToString()+" MHz");
				sr.WriteLine(GetDisplayName("SampleClockSource")+": "+SampleClockSource.ToString());
				sr.WriteLine(GetDisplayName("MaxAmplitude")+": "+MaxAmplitude.ToString()+" Volts");
				sr.WriteLine();
				
				sr.WriteLine(ArbDescription2);
				sr.WriteLine(GetDisplayName("ExternalRecontructionFilter")+": "+(ExternalReconstructionFilterList[UwbProject.Arb.extRecontructionFilter]).ToString());
				sr.WriteLine(GetDisplayName("CustomFilterBandwidth")+": "+CustomFilterBandwidth.ToString()+" MHz");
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
