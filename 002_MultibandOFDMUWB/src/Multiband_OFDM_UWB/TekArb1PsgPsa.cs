/*
 * Presents connection settings for a three-instrument setup of ARB waveform generator, signal
 * generator and spectrum analyzer, all marked Enabled, as ordered PropertyGrid rows. Every
 * property reads or writes straight through to the inherited arb, psg or psa object, so edits in
 * the grid land directly on those objects. Numbered categories group the rows, and PropertySorter
 * orders them by PropertyOrder 1 to 21. The ShouldSerialize methods tie each instrument's host and
 * IP rows to LAN and its GPIB rows to GPIB.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms.Design;
using System.Text.RegularExpressions;
using OrderedPropertyGrid;


namespace Multiband_OFDM_UWB 
{
	/// <summary>
	/// DefaultProperty selects ArbModel first. PropertySorter is what makes the PropertyOrder
	/// numbers control row order.
	/// </summary>
	[DefaultProperty("ArbModel"),
	TypeConverter(typeof(PropertySorter))]
	public class TekArb1PsgPsa : Instruments
	{
		// Constructor
		public TekArb1PsgPsa()
		{		
			arb.Model = Instrument.TEKARB;
			arb.ConnectionStatus = Instrument.ConnectionStatusType.Enabled;
			// The ARB is the only instrument given a port here. Later IP edits reuse each
			// endpoint's existing port, so this value carries through them.
			arb.Ep.Port = 4000;

			psg.Model = Instrument.AGILENTPSG;
			psg.ConnectionStatus = Instrument.ConnectionStatusType.Enabled;

			psa.Model = Instrument.AGILENTPSA;
			// All three statuses are Enabled, and none of the status rows has a setter to change
			// them.
			psa.ConnectionStatus = Instrument.ConnectionStatusType.Enabled;
		}

		#region ARB

		[Category("1. ARB Waveform Generator")]		
		[PropertyOrder(1)]
		public string ArbModel
		{
			// Read-only row: the model name is fixed by the constructor.
			get
			{
				return arb.Model;
			}
		}
		
		[Category("1. ARB Waveform Generator")]
		[PropertyOrder(2)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Instrument.ConnectionStatusType ArbConnectionStatus
		{
			get
			{
				return arb.ConnectionStatus;
			}
		}

		[Category("1. ARB Waveform Generator")]
		[PropertyOrder(3)]
		public Instrument.ConnectionTypeType ArbConnectionType
		{
			get
			{
				return arb.ConnectionType;
			}
			set
			{
				arb.ConnectionType = value;
			}
		}
	
		[Category("1. ARB Waveform Generator")]
		[PropertyOrder(4)]
		public string ArbHostName
		{
			get
			{
				return arb.HostName;
			}
			set
			{
				arb.HostName = value;
			}
		}

		/// <summary>
		/// By the ShouldSerialize naming convention the grid treats ArbHostName as set only while
		/// the ARB is on LAN.
		/// </summary>
		public bool ShouldSerializeArbHostName() 
		{
			return(arb.ConnectionType == Instrument.ConnectionTypeType.LAN);
		}

		[Category("1. ARB Waveform Generator")]
		[PropertyOrder(5)]
		public string ArbIPAddress
		{
			get
			{
				// Splits the endpoint text at the colon and keeps the address, so a.b.c.d:4000
				// shows as a.b.c.d.
				return Regex.Split(arb.Ep.ToString(),":")[0];
			}
			set
			{
				try
				{
					// Any port typed after a colon is ignored in favour of the current one, so
					// a.b.c.d:5000 keeps port 4000. A parse failure is caught and the old endpoint
					// stays.
					arb.Ep = new IPEndPoint(IPAddress.Parse(Regex.Split(value, ":")[0]), arb.Ep.Port);
				}
				catch (Exception ex)
				{
					// Trap the format exception
				}
			}
		}

		public bool ShouldSerializeArbIPAddress() 
		{
			return(arb.ConnectionType == Instrument.ConnectionTypeType.LAN);
		}

		[Category("1. ARB Waveform Generator")]
		[PropertyOrder(6)]
		public byte ArbGpibBoardNumber
		{
			get
			{
				return arb.GpibBoardNumber;
			}
			set
			{
				// A byte has no negative values, so only the top is bounded: 9 and above become 8.
				if (value > 8)
				{
					arb.GpibBoardNumber = 8; // Default value
				}
				else
				{
					arb.GpibBoardNumber = value;
				}
			}
		}

		public bool ShouldSerializeArbGpibBoardNumber() 
		{
			return(arb.ConnectionType == Instrument.ConnectionTypeType.GPIB);
		}

		[Category("1. ARB Waveform Generator")]
		[PropertyOrder(7)]
		public byte ArbGpibAddress
		{
			get
			{
				return arb.GpibAddress;
			}
			set
			{
				// 31 and above are stored as 30; 0 to 30 pass unchanged.
				if (value > 30)
				{
					arb.GpibAddress = 30; // Default value
				}
				else
				{
					arb.GpibAddress = value;
				}
			}
		}

		public bool ShouldSerializeArbGpibAddress() 
		{
			return(arb.ConnectionType == Instrument.ConnectionTypeType.GPIB);
		}
		
		#endregion 

		#region PSG


		/// <summary>
		/// The signal generator rows mirror the ARB rows against psg, in rows 8 to 14.
		/// </summary>
		[Category("2. Signal Generator")]		
		[PropertyOrder(8)]
		public string PsgModel
		{
			get
			{
				return psg.Model;
			}
		}

		[Category("2. Signal Generator")]
		[PropertyOrder(9)]
		public Instrument.ConnectionStatusType PsgConnectionStatus
		{
			get
			{
				return psg.ConnectionStatus;
			}
		}

		/// <summary>
		/// Repaint makes the grid re-check the psg ShouldSerialize methods after the type changes.
		/// </summary>
		[Category("2. Signal Generator")]
		[PropertyOrder(10)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Instrument.ConnectionTypeType PsgConnectionType
		{
			get
			{
				return psg.ConnectionType;
			}
			set
			{
				psg.ConnectionType = value;
			}
		}

		[Category("2. Signal Generator")]
		[PropertyOrder(11)]
		public string PsgHostName
		{
			get
			{
				return psg.HostName;
			}
			set
			{
				psg.HostName = value;
			}
		}

		public bool ShouldSerializePsgHostName() 
		{
			return(psg.ConnectionType == Instrument.ConnectionTypeType.LAN);
		}

		[Category("2. Signal Generator")]
		[PropertyOrder(12)]
		public string PsgIPAddress
		{
			get
			{
				return Regex.Split(psg.Ep.ToString(),":")[0];
			}
			set
			{
				try
				{
					// Only the address part is parsed, psg's current port is kept, and invalid
					// text leaves psg.Ep unchanged.
					psg.Ep = new IPEndPoint(IPAddress.Parse(Regex.Split(value, ":")[0]), psg.Ep.Port);
				}
				catch (Exception ex)
				{
					// Trap the format exception
				}
			}
		}

		public bool ShouldSerializePsgIPAddress() 
		{
			return(psg.ConnectionType == Instrument.ConnectionTypeType.LAN);
		}

		[Category("2. Signal Generator")]
		[PropertyOrder(13)]
		public byte PsgGpibBoardNumber
		{
			get
			{
				return psg.GpibBoardNumber;
			}
			set
			{
				// Values above 8 are stored as 8.
				if (value > 8)
				{
					psg.GpibBoardNumber = 8; // Default value
				}
				else
				{
					psg.GpibBoardNumber = value;
				}
			}
		}

		public bool ShouldSerializePsgGpibBoardNumber() 
		{
			return(psg.ConnectionType == Instrument.ConnectionTypeType.GPIB);
		}

		[Category("2. Signal Generator")]
		[PropertyOrder(14)]
		public byte PsgGpibAddress
		{
			get
			{
				return psg.GpibAddress;
			}
			set
			{
				// Values above 30 are stored as 30.
				if (value > 30)
				{
					psg.GpibAddress = 30; // Default value
				}
				else
				{
					psg.GpibAddress = value;
				}
			}
		}

		public bool ShouldSerializePsgGpibAddress() 
		{
			return(psg.ConnectionType == Instrument.ConnectionTypeType.GPIB);
		}
		
		#endregion


		#region PSA


		/// <summary>
		/// The spectrum analyzer rows apply the same pattern to psa, in rows 15 to 21.
		/// </summary>
		[Category("3. Spectrum Analyzer")]
		[PropertyOrder(15)]
		public string PsaModel
		{
			get
			{
				return psa.Model;
			}
		}
		
		[Category("3. Spectrum Analyzer")]
		[PropertyOrder(16)]
		public Instrument.ConnectionStatusType PsaConnectionStatus
		{
			get
			{
				return psa.ConnectionStatus;
			}
		}
		
		/// <summary>
		/// Repaint makes the grid re-check the psa LAN and GPIB rows after the type changes.
		/// </summary>
		[Category("3. Spectrum Analyzer")]
		[PropertyOrder(17)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Instrument.ConnectionTypeType PsaConnectionType
		{
			get
			{
				return psa.ConnectionType;
			}
			set
			{
				psa.ConnectionType = value;
			}
		}
		
		[Category("3. Spectrum Analyzer")]
		[PropertyOrder(18)]
		public string PsaHostName
		{
			get
			{
				return psa.HostName;
			}
			set
			{
				psa.HostName = value;
			}
		}

		public bool ShouldSerializePsaHostName() 
		{
			return(psa.ConnectionType == Instrument.ConnectionTypeType.LAN);
		}

		[Category("3. Spectrum Analyzer")]
		[PropertyOrder(19)]
		public string PsaIPAddress
		{
			get
			{
				return Regex.Split(psa.Ep.ToString(),":")[0];
			}
			set
			{
				try
				{
					// The port comes from the existing psa endpoint, and a failed parse is
					// swallowed, leaving it as it was.
					psa.Ep = new IPEndPoint(IPAddress.Parse(Regex.Split(value, ":")[0]), psa.Ep.Port);
				}
				catch (Exception ex)
				{
					// Trap the format exception
				}
			}
		}

		public bool ShouldSerializePsaIPAddress() 
		{
			return(psa.ConnectionType == Instrument.ConnectionTypeType.LAN);
		}


		[Category("3. Spectrum Analyzer")]
		[PropertyOrder(20)]
		public byte PsaGpibBoardNumber
		{
			get
			{
				return psa.GpibBoardNumber;
			}
			set
			{
				// Values above 8 are stored as 8.
				if (value > 8)
				{
					psa.GpibBoardNumber = 8; // default
				}
				else
				{
					psa.GpibBoardNumber = value;
				}
			}
		}

		public bool ShouldSerializePsaGpibBoardNumber() 
		{
			return(psa.ConnectionType == Instrument.ConnectionTypeType.GPIB);
		}

		[Category("3. Spectrum Analyzer")]
		[PropertyOrder(21)]
		public byte PsaGpibAddress
		{
			get
			{
				return psa.GpibAddress;
			}
			set
			{
				// Values above 30 are stored as 30.
				if (value > 30)
				{
					psa.GpibAddress = 30; // Default value
				}
				else
				{
					psa.GpibAddress = value;
				}
			}
		}

		public bool ShouldSerializePsaGpibAddress() 
		{
			// The GPIB rows count as set only while the spectrum analyzer uses GPIB.
			return(psa.ConnectionType == Instrument.ConnectionTypeType.GPIB);
		}
		
		#endregion


	}
}
