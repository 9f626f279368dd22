/*
 * Presents connection settings for a two-instrument setup, an ARB waveform generator and a signal
 * generator, both marked Enabled, as ordered PropertyGrid rows. The inherited spectrum analyzer
 * object is set to Disabled and has no properties here, so the grid never shows it. Each property
 * passes straight through to the inherited arb or psg object. The ShouldSerialize methods tie the
 * host and IP rows to LAN and the GPIB rows to GPIB.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms.Design;
using System.Text.RegularExpressions;
using OrderedPropertyGrid; 


namespace Multiband_OFDM_UWB
{
	[DefaultProperty("ArbModel"),
	TypeConverter(typeof(PropertySorter))]
	public class TekArb1Psg : Instruments
	{
		// Constructor
		public TekArb1Psg()
		{		
			// Only the ARB gets port 4000 here. The signal generator keeps whatever port its Ep
			// already has, because the IP setters reuse the existing port.
			arb.Model = Instrument.TEKARB;
			arb.ConnectionStatus = Instrument.ConnectionStatusType.Enabled;
			arb.Ep.Port = 4000;

			psg.Model = Instrument.AGILENTPSG;
			psg.ConnectionStatus = Instrument.ConnectionStatusType.Enabled;

			// psa gets no model name here, only a Disabled status, and no row below reads it.
			psa.ConnectionStatus = Instrument.ConnectionStatusType.Disabled;
		}
		#region ARB

		[Category("1. ARB Waveform Generator")]		
		[PropertyOrder(1)]
		public string ArbModel
		{
			get
			{
				return arb.Model;
			}
		}
		
		[Category("1. ARB Waveform Generator")]
		[PropertyOrder(2)]
		public Instrument.ConnectionStatusType ArbConnectionStatus
		{
			get
			{
				return arb.ConnectionStatus;
			}
		}
		
		/// <summary>
		/// Repaint redraws the grid after the type changes, so the LAN and GPIB rows re-evaluate
		/// their ShouldSerialize methods.
		/// </summary>
		[Category("1. ARB Waveform Generator")]
		[PropertyOrder(3)]
		[RefreshProperties(RefreshProperties.Repaint)]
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
		/// The grid calls this by naming convention; ArbHostName counts as set only while the ARB
		/// is on LAN.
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
				// Keeps the text before the first colon of the endpoint, so a.b.c.d:4000 gives
				// a.b.c.d.
				return Regex.Split(arb.Ep.ToString(),":")[0];
			}
			set
			{
				try
				{
					// Only the address part of the input is parsed and the current port is kept.
					// Invalid text is caught and ignored, leaving the old endpoint in place.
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
				// 0 to 8 are stored as given; for example, 20 becomes 8.
				if (value > 8)
				{
					arb.GpibBoardNumber = 8; // default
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
				// 0 to 30 are stored as given; for example, 40 becomes 30.
				if (value > 30)
				{
					arb.GpibAddress = 30; // default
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
		/// The signal generator rows continue the order at 8 and end at 14, as no analyzer rows
		/// follow.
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
					// Same rule as the ARB: text after a colon is ignored, psg's port is kept, and
					// a parse failure leaves psg.Ep unchanged.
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
				if (value > 8)
				{
					// Values above 8 are stored as 8.
					psg.GpibBoardNumber = 8; // default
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
				if (value > 30)
				{
					// Values above 30 are stored as 30.
					psg.GpibAddress = 30; // default
				}
				else
				{
					psg.GpibAddress = value;
				}
			}
		}

		public bool ShouldSerializePsgGpibAddress() 
		{
			// The GPIB rows count as set only while the signal generator uses GPIB.
			return(psg.ConnectionType == Instrument.ConnectionTypeType.GPIB);
		}

		#endregion
	}
}
