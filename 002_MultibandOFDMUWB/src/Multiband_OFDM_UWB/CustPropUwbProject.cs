/*
 * Shows the project-level generation settings in a property grid and writes them into the text
 * report: name, output file, scaling, crest factor and waveform options. Each property goes
 * straight to a static field of UwbProject, and setters pass whether the value changed to
 * UwbProject.SetChanged before storing it. ShouldSerialize methods tie the scaling factor and
 * manual crest factor to their switches, and the grid re-reads all rows when either switch
 * changes.
 */
using System.IO;
using System.ComponentModel;

namespace Multiband_OFDM_UWB
{
	[DefaultProperty("Name"),
	TypeConverter(typeof(OrderedPropertyGrid.PropertySorter))]
	public class CustPropUwbProject : CustomPropertyGrid.CustomObject
	{
		private const string ProjectDescription1 = "1. Project";
		private const string ProjectDescription2 = "2. Waveform Scaling";
		private const string ProjectDescription3 = "3. Waveform Options";

		/// <summary>
		/// Display texts for FrequencyBandSymbolSelection, indexed by the stored int: 0 is All
		/// Bands, 1 is Single Band and 2 is Single Band All Payload.
		/// </summary>
		private static string[] FrequencyBandSymbolSelectionList = {"All Bands","Single Band","Single Band All Payload"};

		/// <summary>
		/// Supplies the same array as the grid's standard values, so adding an entry here changes
		/// both the drop-down and the report text.
		/// </summary>
		private class FrequencyBandSymbolSelectionConverter : IntDropDownListConverter
		{
			public override TypeConverter.StandardValuesCollection GetStandardValues(
				ITypeDescriptorContext context)
			{
				return new TypeConverter.StandardValuesCollection(FrequencyBandSymbolSelectionList);
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(1),
		Category("1. Project")
		]
		public string Name
		{
			get
			{
				return UwbProject.name;
			}
			set
			{
				// string != compares content, so setting the same text again passes false, while
				// null and an empty string count as different.
				UwbProject.SetChanged(UwbProject.name != value);
				UwbProject.name = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(2),
		Category("1. Project")
		]
		public string DestinationFilename
		{
			get
			{
				return UwbProject.destFilename;
			}
			set
			{
				UwbProject.SetChanged(UwbProject.destFilename != value);
				UwbProject.destFilename = value;
			}
		}

		/// <summary>
		/// RefreshProperties.All makes the grid re-read every row after this one changes, so the
		/// ScalingFactor row reflects the new ShouldSerialize result at once.
		/// </summary>
		[
		OrderedPropertyGrid.PropertyOrder(3),
		RefreshProperties(RefreshProperties.All),
		Category("2. Waveform Scaling")
		]
		public bool Scaling
		{
			get
			{
				return UwbProject.scaling;
			}
			set
			{
				UwbProject.SetChanged(UwbProject.scaling != value);
				UwbProject.scaling = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(4),
		Category("2. Waveform Scaling")
		]
		public float ScalingFactor
		{
			get
			{
				return UwbProject.scalingFactor;
			}
			set
			{
				UwbProject.SetChanged(UwbProject.scalingFactor != value);
				UwbProject.scalingFactor = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(5),
		RefreshProperties(RefreshProperties.All),
		Category("2. Waveform Scaling")
		]
		public bool AutoCrestFactor
		{
			// AutoCrestFactor edits crestFactorMode, not the autoCrestFactor field; that field is
			// shown read-only by CalculatedCrestFactor.
			get
			{
				return UwbProject.crestFactorMode;
			}
			set
			{
				UwbProject.SetChanged(UwbProject.crestFactorMode != value);
				UwbProject.crestFactorMode = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(6),
		TypeConverter(typeof(dBUnitsConverter)),
		Category("2. Waveform Scaling")
		]
		public float ManualCrestFactor
		{
			get
			{
				return UwbProject.manualCrestFactor;
			}
			set
			{
				UwbProject.SetChanged(UwbProject.manualCrestFactor != value);
				UwbProject.manualCrestFactor = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(7),
		TypeConverter(typeof(dBUnitsConverter)),
		Category("2. Waveform Scaling")
		]
		public float CalculatedCrestFactor
		{
			// Getter only, so the calculated value can be seen but not edited in the grid.
			get
			{
				return UwbProject.autoCrestFactor;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(8),
		Category("3. Waveform Options")
		]
		public bool MirrorSpectrum
		{
			get
			{
				return UwbProject.mirrorSpectrum;
			}
			set
			{
				UwbProject.SetChanged(UwbProject.mirrorSpectrum != value);
				UwbProject.mirrorSpectrum = value;
			}
		}

		[
		OrderedPropertyGrid.PropertyOrder(9),
		TypeConverter(typeof(FrequencyBandSymbolSelectionConverter)),
		Category("3. Waveform Options")
		]
		public int FrequencyBandSymbolSelection
		{
			get
			{
				return UwbProject.frequencyBandSymbolSelection;
			}
			set
			{
				// Any int is accepted here, but ToReport indexes FrequencyBandSymbolSelectionList
				// with it, so only 0 to 2 report cleanly.
				UwbProject.SetChanged(UwbProject.frequencyBandSymbolSelection != value);
				UwbProject.frequencyBandSymbolSelection = value;
			}
		}

		#region SeriaizeProperty

		/// <summary>
		/// The grid shows a property in bold and enables Reset when its ShouldSerialize method
		/// returns true; ScalingFactor counts as non-default only while scaling is off, and
		/// ManualCrestFactor below only while crestFactorMode is off.
		/// </summary>
		public bool ShouldSerializeScalingFactor()
		{
			return !UwbProject.scaling;
		}

		public bool ShouldSerializeManualCrestFactor()
		{
			return !UwbProject.crestFactorMode;
		}

		#endregion

		#region "Report"
		public bool ToReport(StreamWriter sr)
		{
			try
			{
				sr.WriteLine(ProjectDescription1);
				sr.WriteLine(GetDisplayName("Name")+": "+Name);
				sr.WriteLine(GetDisplayName("DestinationFilename")+": "+DestinationFilename);
				sr.WriteLine();

				sr.WriteLine(ProjectDescription2);
				sr.WriteLine(GetDisplayName("Scaling")+": "+Scaling.ToString());
				sr.WriteLine(GetDisplayName("ScalingFactor")+": "+ScalingFactor.ToString());
				sr.WriteLine(GetDisplayName("AutoCrestFactor")+": "+AutoCrestFactor.ToString());
				sr.WriteLine(GetDisplayName("ManualCrestFactor")+": "+ManualCrestFactor.ToString()+" dB");
				sr.WriteLine(GetDisplayName("CalculatedCrestFactor")+": "+CalculatedCrestFactor.ToString()+" dB");
				sr.WriteLine();

				sr.WriteLine(ProjectDescription3);
				sr.WriteLine(GetDisplayName("MirrorSpectrum")+": "+MirrorSpectrum.ToString());
				// A stored 1 prints Single Band; a value such as 3 throws IndexOutOfRangeException
				// here, and the catch returns false after the first two groups were already
				// written.
				sr.WriteLine(GetDisplayName("FrequencyBandSymbolSelection")+": "+FrequencyBandSymbolSelectionList[FrequencyBandSymbolSelection]);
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
