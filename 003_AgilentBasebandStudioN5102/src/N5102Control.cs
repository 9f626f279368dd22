/*
 * Holds every setting of a digital bus breakout device in private fields and pushes changes to an
 * orchestration object that wraps a bus driver. Most public property setters store and often clamp
 * their value, call a matching do_ method, then raise SettingsChanged. The do_ methods write to
 * hardware only while m_isOn is true: they recompute derived values such as clocks per sample,
 * wrap register writes between blankStatus(true) and blankStatus(false), and call the low-level
 * set methods in a fixed order. Turning State on runs a full setup that asks the driver to load
 * FPGAs, then starts a timer that polls status registers. Errors and clipped values are reported
 * through StatusChanged.
 */
namespace Agilent.BasebandStudio.N5102
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Xml.Serialization;
	using System.ComponentModel;
	using System.Reflection;
	using System.Xml;

		using Agilent.BasebandStudio.N5101A;
	

	/// <summary>
	/// This is the interface to the N5102 DSIM Breakout Module.
	/// </summary>
	public partial class N5102Control
	{
		#region Events And Handlers

		/// <summary>
		/// Raised after a setter has stored its value and tried to apply it; the argument names the
		/// property that changed.
		/// </summary>
		public event N5102SettingsChangeEventHandler SettingsChanged;

		/// <summary>
		/// Raised with a sample swath width when ParallelSignalMapping changes: 2 for
		/// Real_IF_to_Real_IF, 4 for any other mapping.
		/// </summary>
		public event N5102SampleSizeChangeEventHandler SampleSizeChanged;

		/// <summary>
		/// Carries clipping and range errors, import/export failures and the not-connected report,
		/// and, once polling has started, whatever the driver sends through PollingStatusEvent.
		/// </summary>
		public event N5102StatusEventHandler StatusChanged;

		private void mOnDsimSettingChange(N5102Properites Setting)
		{
			// Does nothing when no handler is attached, so setters can always call it.
			if (SettingsChanged != null)
			{
				SettingsChanged(Setting);
			}
		}

		private void mOnSampSizeChanged(int sampSize)
		{
			// Sizes of zero or less are dropped, so handlers only see a positive width.
			if (sampSize > 0 && SampleSizeChanged != null)
			{
				SampleSizeChanged(sampSize);
			}
		}

		/// <summary>
		/// Used directly by this class and also subscribed to the driver's PollingStatusEvent in
		/// StartPolling; the sender passed on is always this control.
		/// </summary>
		private void mOnStatusChange(N5102StatusEventArgs e)
		{
			if (StatusChanged != null)
			{
				StatusChanged(this, e);
            
			}
		}

		#endregion  // Events And Handlers

		#region Member variables used to emulate the behavior of the device driver.
		/// <summary>
		/// Orchestration layer through which almost every hardware write goes; each do_ and set
		/// method asserts when it is null.
		/// </summary>
		private N5102_Orch		m_orch;
		/// <summary>
		/// Bus driver built from the base address; it holds the session and does the connection
		/// check, FPGA loading, status blanking and status register flushing and polling.
		/// </summary>
		private N5102_DigBus_Device		m_Driver;

		/// <summary>
		/// Gate for hardware access: do_ methods write registers only while it is true,
		/// do_fullSetup clears it when the driver reports no connection, and pollProcess stops its
		/// timer once it is false.
		/// </summary>
		private bool				m_isOn;
		private ErrorSystem				m_errorSystem;
		private N5102BitOrder				m_bitOrder;
		/// <summary>
		/// Phase in degrees as cast from ClockPhaseEnum; setClockPhase adds 180 modulo 360 when the
		/// polarity is not Positive.
		/// </summary>
		private uint				m_clockPhase;
		private N5102Polarity						m_clockPolarity;
		/// <summary>
		/// Bus clock in Hz; BreakoutSampleRate divides it by clocks per sample.
		/// </summary>
		private Double				m_clockRate;
		/// <summary>
		/// Skew in seconds, snapped by limitClockSkew to steps of 1 / (256 × clock rate) within
		/// just under half a clock period.
		/// </summary>
		private Double				m_clockSkew;
		private N5102ClockSource			m_clockSource;
		/// <summary>
		/// Starts at 1; getClocksPerSample replaces it before most hardware writes, so a value set
		/// through ClocksPerSample survives only for parallel input ports.
		/// </summary>
		private uint				m_clocksPerSample = 1;
		private N5102DataDirection		m_dataDirection;
		private N5102NumericFormat		m_dataFormat;
		private N5102Polarity						m_dataIqPolarity;
		private bool				m_dataIqSwap;
		/// <summary>
		/// Bits per sample, kept in 4..16 by the DataSize setter.
		/// </summary>
		private uint				m_dataSize;
		private N5102Polarity						m_framePolarity;
		/// <summary>
		/// Clamped by do_setFrameDelay to 0..15 for serial IQ_to_IQ and 0..31 otherwise.
		/// </summary>
		private int					m_frameDelay;
		/// <summary>
		/// Rate at which the host supplies samples; while the resampler is bypassed the
		/// BreakoutSampleRate setter keeps it equal to clock / clocks per sample.
		/// </summary>
		private Double				m_hostClockRate;
		private N5102DataIfFormat			m_ifFormat;
		/// <summary>
		/// Gains, offsets and scale are stored in percent, 100 times the public property value, and
		/// converted back to fractions by setGain, setOffset and setScale.
		/// </summary>
		private Double				m_iGain;
		private bool				m_iNegation;
		private Double				m_iOffset;
		private N5102LogicType				m_logicType;
		private N5102PortConfiguration		m_portConfiguration;
		private Double				m_qGain;
		private bool				m_qNegation;
		private Double				m_qOffset;
		private N5102ReferenceSource		m_referenceSource;
		private Double				m_referenceFrequency;
		/// <summary>
		/// Rotation in degrees, clamped to 0..360 and applied together with scale.
		/// </summary>
		private Double				m_rotation;
		private Double				m_scale;
		private N5102DataSignalType			m_signalType;
		private N5102ParallelSignalMapping	m_parallelSignalMapping;
		private N5102SerialSignalMapping	m_serialSignalMapping;
		private N5102BitOrder				m_wordAlignment;
		private N5102LoopbackTestType		m_testType;
		/// <summary>
		/// True when one of the two FPGA text files was present at initialization; it selects
		/// LoadFPGAsManual instead of LoadFPGAs in fullSetupGuts.
		/// </summary>
		private bool				m_isManualLoading;
		/// <summary>
		/// True means the resampler is bypassed; Resampler reports the inverse of this flag.
		/// </summary>
		private bool m_bypassOverride;
		#endregion

		#region Mirroring constructors for the transparent proxy.

		/// <summary>
		/// Copies the settings from another N5102Control object.
		/// </summary>
		/// <param name="state">N5102Control object to copy from.</param>
		private void Copy( N5102Control state )
		{
			// State is assigned first, so each later setter already sees the new on/off flag: when
			// on, it writes its value to hardware at once; when off, it only stores and clamps.
			// Every assignment also raises SettingsChanged.
			State = state.State;
			BitOrder = state.BitOrder;
			// ClockRate is assigned right after and sets m_clockRate again before re-deriving
			// BreakoutSampleRate, so the copied ClockRate decides the final clock.
			BreakoutSampleRate = state.BreakoutSampleRate;
			ClockPhase = state.ClockPhase;
			ClockPolarity = state.ClockPolarity;
			ClockRate = state.ClockRate;
			ClockSkew = state.ClockSkew;
			ClockSource = state.ClockSource;
			ClocksPerSample = state.ClocksPerSample;
			DataDirection = state.DataDirection;
			DataIqPolarity = state.DataIqPolarity;
			DataIqSwap = state.DataIqSwap;
			DataSize = state.DataSize;
			FramePolarity = state.FramePolarity;
			HostClockRate = state.HostClockRate;
			IGain = state.IGain;
			QGain = state.QGain;
			IOffset = state.IOffset;
			QOffset = state.QOffset;
			INegation = state.INegation;
			QNegation = state.QNegation;
			LogicType = state.LogicType;
			NumericFormat = state.NumericFormat;
			ParallelSignalMapping = state.ParallelSignalMapping;
			SerialSignalMapping = state.SerialSignalMapping;
			FrameDelay = state.FrameDelay;
			PortConfiguration = state.PortConfiguration;
			ReferenceFrequency = state.ReferenceFrequency;
			ReferenceSource = state.ReferenceSource;
			// The Resampler setter runs do_fullSetup, which re-applies every setting copied so far
			// in one pass when the device is on.
			Resampler = state.Resampler;
			Rotation = state.Rotation;
			Scale = state.Scale;
			WordAlignment = state.WordAlignment;
			TestType = state.TestType;
            
        }

		/// <summary>
		/// Default constructor.
		/// </summary>
		public N5102Control()
		{
			// Setup the driver
			
			m_Driver = new N5102_DigBus_Device(0);
			// Builds the driver at address 0 and does not call initializeControl, so fields keep
			// their type defaults; this parameterless constructor is the one XmlSerializer uses
			// when Import deserializes.
			m_orch = new N5102_Orch( m_Driver );
            m_errorSystem = new ErrorSystem();
		}

		/// <summary>
		/// Constructor used by the client side.
		/// </summary>
		/// <param name="baseAddress">Base VXIBus address for the N5102.</param>
		/// <param name="list">CSV List of N5101A LIDs.</param>
		public N5102Control( UInt16 baseAddress, String list )
		{
			// Setup the driver
			m_Driver = new N5102_DigBus_Device( baseAddress );
			// The orchestration must exist before initializeControl runs, because the setters it
			// calls reach do_ methods that assert m_orch is not null.
			m_orch = new N5102_Orch( m_Driver );
            m_errorSystem = new ErrorSystem();
            
            // Runs with m_isOn false, so the defaults are stored and clamped without touching
            // hardware until State is turned on.
            initializeControl();

        }

		/// <summary>
		/// Only disposes the poll timer; the driver and orchestration objects are not touched here.
		/// </summary>
		~N5102Control()
		{
			if (m_pollTimer != null)
			{
				m_pollTimer.Dispose();
			}
		}
		/// <summary>
		/// For LLF, import from XML.
		/// </summary>
		public void Import( XmlReader r )
		{
			// Deserializes into a temporary control, which the serializer builds with the
			// parameterless constructor and fills through the public XmlElement setters against
			// its own address-0 driver; Copy then pushes those values into this instance. Any
			// exception, such as a malformed document, becomes an ERROR status event instead of
			// propagating.
			try
			{
				XmlSerializer xs = new XmlSerializer( this.GetType() );
				N5102Control n5102 = (N5102Control)xs.Deserialize( r );
				Copy( n5102 );
			}
			catch ( Exception e )
			{
				mOnStatusChange(new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR, "Failed to import N5102 data: " + e.Message));
			}
		}

		/// <summary>
		/// For LLF, export to XML.
		/// </summary>
		public void Export( XmlWriter w )
		{
			// Writes the public read/write properties; members marked XmlIgnore, such as Session
			// and TestType, are left out. Failures are reported as ERROR status events rather than
			// thrown.
			try
			{
				XmlSerializer xs = new XmlSerializer( this.GetType() );
				XmlSerializerNamespaces ns;
				// add empty namespace
				XmlQualifiedName[] q = new XmlQualifiedName[1];
				// A single empty qualified name passed as the namespace set stops XmlSerializer
				// from adding its default xsi and xsd namespace declarations to the root element.
				q[0] = new XmlQualifiedName();
				ns = new XmlSerializerNamespaces( q );
				xs.Serialize( w, this, ns );
			}
			catch ( Exception e )
			{
				mOnStatusChange(new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR, "Failed to export N5102 data: " + e.Message));
			}
		}

		/// <summary>
		/// Sets every default through its property setter, except a few fields assigned directly,
		/// which skip their setter's limits and do_ calls.
		/// </summary>
		private void initializeControl()
		{
		
			// The file check happens only here, so adding or removing the files later has no
			// effect on an existing control.
			m_isManualLoading= this.ExternalBitFileLoad();
			// Cleared before any setter runs so none of them programs hardware during
			// initialization.
			m_isOn = false;
			// Starts with the resampler bypassed.
			m_bypassOverride = true;
			LogicType = N5102LogicType.CMOS33;
			PortConfiguration = N5102PortConfiguration.Parallel;
			// The setter also sets BreakoutSampleRate, which, with the resampler bypassed, writes
			// m_hostClockRate as clock / clocks per sample before the next line sets it to 1e8
			// directly.
			ClockRate = 1e8;
			m_hostClockRate = 1e8;
			m_clocksPerSample = 1;
			ClockSource = N5102ClockSource.Internal;
			// Assigned to the field, so limitClockPhase and do_setClockPhase are not run for the
			// default.
			m_clockPhase = 0;
			ClockSkew = 0.0;
			ClockPolarity = N5102Polarity.Positive;
			ReferenceSource = N5102ReferenceSource.Internal;
			ReferenceFrequency = 10e6;
			DataDirection = N5102DataDirection.Output;
			DataSize = 16;
			NumericFormat = N5102NumericFormat.Twos_Complement;
			// Assigned directly because SignalType has no setter; getSignalType recomputes it
			// during setup.
			m_signalType = N5102DataSignalType.IQ;
			BitOrder = N5102BitOrder.LSB;
			INegation = N5102State.Off;
			QNegation = N5102State.Off;
			DataIqPolarity = N5102Polarity.Positive;
			FramePolarity = N5102Polarity.Positive;
			IGain = 1;
			QGain = 1;
			IOffset = 0;
			QOffset = 0;
			Scale = 1;
			Rotation = 0;
			DataIqSwap = N5102State.Off;
			WordAlignment = N5102BitOrder.LSB;
			// Only stored; TestType has no hardware effect in this class.
			TestType = N5102LoopbackTestType.Device;
		}
		#endregion  // Mirroring constructors for the transparent proxy.

		#region Properites

        [XmlIgnore]
		public N5101ASession Session
		{
			get
			{
				// Throws instead of returning a null or closed session, so callers can use the
				// result without checking.
				if ( m_Driver.Session == null || m_Driver.Session.IsOpen == false )
				{
					throw new ApplicationException( "N5101A session is not open." );
				}
				return this.m_Driver.Session;
			}
			set
			{
				// The new session is not checked here; the open test happens only when it is read.
				m_Driver.Session	= value;

            mOnDsimSettingChange(N5102Properites.Session);
			}
		}

		private bool ExternalBitFileLoad()
		{
			// Both paths are relative, so the result depends on the process's current directory.
			return File.Exists("apps_fpga_out.txt") || File.Exists("apps_fpga_in.txt");
		}


		[XmlElement]
		public N5102State Resampler
		{
			get
			{
				// Bool to 0/1 to enum: a bypassed resampler reads as the value 0, an active one as
				// 1.
				return (N5102State) Convert.ToInt16( !m_bypassOverride );
			}
			set
			{
				// Any nonzero enum value enables the resampler, clearing the bypass flag.
				m_bypassOverride = !(Convert.ToBoolean(value));

				// With the device off, do_fullSetup does no setup, so the rate limits are
				// re-applied here for the new resampler state; when on, fullSetupGuts applies them
				// itself.
				if (N5102State.Off == this.State)
				{
					limitClockRate();
					limitHostRate();
				}

				// When the device is off or disconnected this only calls m_orch.disable().
				do_fullSetup();
				mOnDsimSettingChange(N5102Properites.Resampler);
			}
		}

		[XmlElement]
		public N5102State State
		{
			get
			{
				// Returns the enum value 1 when on and 0 when off.
				return (N5102State) Convert.ToInt16( m_isOn );
			}
			set
			{
				// Any nonzero value turns the device on; do_fullSetup can set the flag back to
				// false if the driver reports no connection.
				m_isOn = Convert.ToBoolean( value );

				// Switching on runs fullSetupGuts and starts polling; switching off disables the
				// orchestration.
				do_fullSetup();
				mOnDsimSettingChange(N5102Properites.State);
			}
		}

		[XmlElement]
		public N5102LogicType LogicType
		{
			get
			{
				return m_logicType;
			}
			set
			{
				m_logicType = value;
				// With the device on, do_setPhysicalInterface re-runs fullSetupGuts, so a logic
				// type change reloads the FPGAs and rewrites every setting.
				do_setPhysicalInterface();
				mOnDsimSettingChange(N5102Properites.LogicType);
			}
		}

		[XmlElement]
		public N5102PortConfiguration PortConfiguration
		{
			get
			{
				return m_portConfiguration;
			}
			set
			{
				m_portConfiguration = value;
				// For LVDS this runs the full setup; for other logic types it rewrites the
				// port-related registers in order.
				do_setPortConfiguration();
				mOnDsimSettingChange(N5102Properites.PortConfiguration);
			}
		}

		[XmlElement]
		[TypeConverter(typeof(FrequencyConverter))]
		public double HostClockRate
		{
			get
			{
				return m_hostClockRate;
			}
			set
			{
				// Stored before do_fullSetup so a running device is reprogrammed with the new host
				// rate.
				m_hostClockRate = value;

				do_fullSetup();

 			    // In bypass mode the BreakoutSampleRate setter turns the host rate into a clock:
 			    // host 50e6 with 2 clocks per sample gives a clock of 100e6, and the host rate is
 			    // then written back as 100e6 / 2 = 50e6.
 			    if (Resampler == N5102State.Off)
				{
					// The Breakout Sample Rate has to be set in order to call limitHostRate()....
					this.BreakoutSampleRate = value;
				}
			    mOnDsimSettingChange(N5102Properites.HostClockRate);
			}
		}

		[XmlElement]
		public N5102BitOrder BitOrder
		{
			get
			{
				return m_bitOrder;
			}
			set
			{
				m_bitOrder = value;
				// Word alignment is recomputed too, since on serial input ports it follows bit
				// order.
				do_setBitOrder();
				mOnDsimSettingChange(N5102Properites.Bitorder);
			}
		}

		[XmlElement]
		[TypeConverter(typeof(SampleRateConverter))]
		public double ClockRate
		{
			get
			{
				return m_clockRate;
			}
			set
			{
				m_clockRate = value;
				// Keeps clock and sample rate consistent: a 100e6 clock with 4 clocks per sample
				// sets BreakoutSampleRate to 25e6, whose setter multiplies back to 100e6 and
				// limits it; do_setSystemClock then writes the clock again.
				this.BreakoutSampleRate = m_clockRate / getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );
				do_setSystemClock();
				mOnDsimSettingChange(N5102Properites.ClockRate);
            }
		}

		[XmlElement]
		public double BreakoutSampleRate
		{
			get
			{
				// getClocksPerSample can write the hardware divider as a side effect, even from
				// this getter.
				uint cps = getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );

				// Parallel Real_IF_to_Real_IF uses a divisor of 1, so the sample rate equals the
				// clock. In serial mode the divisor is the data size, so a 200e6 clock with 16-bit
				// IQ_to_IQ data reads as 12.5e6.
				if (m_portConfiguration == N5102PortConfiguration.Parallel && ParallelSignalMapping == N5102ParallelSignalMapping.Real_IF_to_Real_IF)
				{
					cps = 1;
				}
				return ClockRate / cps;
			}
			set
			{
				uint cps = getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );
				// The requested sample rate becomes a clock rate by multiplying by clocks per
				// sample: 25e6 × 4 = 100e6, which limitClockRate may then clamp.
				m_clockRate = value * cps;
				limitClockRate();

                // With the device on, the clock and skew are written at once, and the resampler is
                // either programmed from the host rate to clock / clocks per sample or bypassed.
                if (m_isOn)
                {
                    setSystemClock(m_clockRate, m_clockSource, m_referenceFrequency, m_referenceSource, m_dataDirection, m_clocksPerSample);
                    setClockSkew(m_clockSkew, m_clockRate);


                    if (Resampler == N5102State.On)
                    {
                        m_orch.bypassResampler(false /* not bypass */);
                        double clockRate = m_clockRate / m_clocksPerSample;
                        m_orch.setupResampler(m_hostClockRate, clockRate);
                    }
                    else
                    {
                        m_orch.bypassResampler(true /* bypass */);
                        if (0 == m_dataDirection)
                        {
                            m_orch.resetInputFifos();
                        }
                    }
                }
                // In bypass mode the host rate follows the clock, using the divisor computed at
                // the top of this setter.
                if (Resampler == N5102State.Off)
				{
					m_hostClockRate = m_clockRate / cps;
				}
				limitHostRate();

                mOnDsimSettingChange(N5102Properites.BreakoutSampleRate);
			}
		}

		[XmlElement]
		public ClockPhaseEnum ClockPhase
		{
			get
			{
				return (ClockPhaseEnum)m_clockPhase;
			}
			set
			{
				// Stored as degrees; do_setClockPhase may lower 90 or 270 by 90 when the clock is
				// outside 10–200 MHz.
				m_clockPhase = (uint) value;
				do_setClockPhase();
				mOnDsimSettingChange(N5102Properites.ClockPhase);
			}
		}
		
		[XmlElement]
		public N5102Polarity ClockPolarity
		{
			get
			{
				return m_clockPolarity;
			}
			set
			{
				m_clockPolarity = value;
				// Polarity is applied through the phase register, so this reuses do_setClockPhase.
				do_setClockPhase();
				mOnDsimSettingChange(N5102Properites.ClockPolarity);
			}
		}

		[XmlElement]
		[TypeConverter(typeof(ClockSkewConverter))]
		public double ClockSkew
		{
			get
			{
				return m_clockSkew;
			}
			set
			{
				m_clockSkew = value;
				// do_setClockSkew snaps the value to the skew step and range before writing it.
				do_setClockSkew();
				mOnDsimSettingChange(N5102Properites.ClockSkew);
			}
		}

		[XmlElement]
		public N5102ClockSource ClockSource
		{
			get
			{
				return m_clockSource;
			}
			set
			{
				m_clockSource = value;
				// A clock source change rewrites the whole clock chain: system clock, skew and
				// resampler.
				do_setSystemClock();
				mOnDsimSettingChange(N5102Properites.ClockSource);
			}
		}
    
		[XmlElement]
		public ClocksPerSampleEnum ClocksPerSample
		{
			get
			{
				return (ClocksPerSampleEnum)m_clocksPerSample;
			}
			set
			{
				// When the device is on, do_setClocksPerSample recomputes the value, so serial
				// ports and parallel output ports replace whatever was set here.
				m_clocksPerSample = (uint) value;
				do_setClocksPerSample();
				mOnDsimSettingChange(N5102Properites.ClocksPerSample);
			}
		}
    
		[XmlElement]
		public N5102DataDirection DataDirection
		{
			get
			{
				return m_dataDirection;
			}
			set
			{
				m_dataDirection = value;
				// With the device on, a direction change re-runs fullSetupGuts, because the FPGA
				// selection, physical interface and limits depend on direction.
				do_setDataDirection();
				mOnDsimSettingChange(N5102Properites.DataDirection);
			}
		}

		public N5102DataSignalType SignalType
		{
			get
			{
				// Derived state: getSignalType sets it, to IF only for a parallel port with
				// IQ_to_Complex_IF mapping.
				return m_signalType;
			}
		}

		[XmlElement]
		public N5102NumericFormat NumericFormat
		{
			get
			{
				return m_dataFormat;
			}
			set
			{
			    m_dataFormat = value;
				do_setNumericFormat();
				mOnDsimSettingChange(N5102Properites.NumericFormat);
			}
		}

		[XmlElement]
		public N5102Polarity DataIqPolarity
		{
			get
			{
				return m_dataIqPolarity;
			}
			set
			{
				m_dataIqPolarity = value;
				do_setDataIqPolarity();
                     mOnDsimSettingChange(N5102Properites.IQPolarity);
            }
		}

		[XmlElement]
		public N5102State DataIqSwap
		{
			get
			{
				return (N5102State) Convert.ToInt16( m_dataIqSwap );
			}
			set
			{
				m_dataIqSwap = Convert.ToBoolean( value );
				do_setDataIqSwap();
				mOnDsimSettingChange(N5102Properites.IQSwap);
			}
		}

		[XmlElement]
		public uint DataSize
		{
			get
			{
				return m_dataSize;
			}
			set
			{
				// Clamped without a status event, unlike the percent properties: 20 becomes 16 and
				// 2 becomes 4.
				m_dataSize = Math.Min(16, value);
				m_dataSize = Math.Max(4, m_dataSize);

				do_setDataSize();
				mOnDsimSettingChange(N5102Properites.DataSize);
			}
		}

		[XmlElement]
		public N5102Polarity FramePolarity
		{
			get
			{
				return m_framePolarity;
			}
			set
			{
				m_framePolarity = value;
				do_setFramePolarity();
				mOnDsimSettingChange(N5102Properites.FramePolarity);
			}
		}

		[XmlElement]
		public int FrameDelay
		{
			get
			{
				return m_frameDelay;
			}
			set
			{
				// Stored unclamped; do_setFrameDelay limits it before writing.
				m_frameDelay = value;
				do_setFrameDelay();
				mOnDsimSettingChange(N5102Properites.FrameDelay);
			}
		}

		[XmlIgnore]
		public N5102DataIfFormat IF_Format
		{
			get
			{
				return m_ifFormat;
			}
		}

		[XmlElement]
		[TypeConverter(typeof(PercentTypeConverter))]
		public double IGain
		{
			// The public value is a fraction: 1.0 means 100 %.
			get
			{
				return m_iGain / 100.0;
			}
			set
			{
				m_iGain = 100.0 * value;
				// Clamped to 87.5–112.5 %: setting 1.2 stores 112.5, reports a clip to the upper
				// bound, and IGain then reads 1.125.
				m_iGain = limit(112.5, 87.5, m_iGain);
				do_setGain();
				mOnDsimSettingChange(N5102Properites.IGain);
			}
		}

		[XmlElement]
		public N5102State INegation
		{
			get
			{
				return (N5102State)Convert.ToInt16( m_iNegation );
			}
			set
			{
				// Any nonzero enum value means negate.
				m_iNegation = Convert.ToBoolean( value );
				do_setDataNegation();
				mOnDsimSettingChange(N5102Properites.INegation);
			}
		}

		[XmlElement]
		[TypeConverter(typeof(PercentTypeConverter))]
		public double IOffset
		{
			get
			{
				return m_iOffset / 100.0;
			}
			set
			{
				m_iOffset = 100.0 * value;
				// Clamped to ±100 %, so the public value lies in -1.0..1.0.
				m_iOffset = limit(100.0, -100.0, m_iOffset);
				do_setOffset();
				mOnDsimSettingChange(N5102Properites.IOffset);
			}
		}

		[XmlElement]
		[TypeConverter(typeof(PercentTypeConverter))]
		public double QGain
		{
			get
			{
				return m_qGain / 100.0;
			}
			set
			{
				m_qGain = 100.0 * value;
				// Same 87.5–112.5 % window as IGain.
				m_qGain = limit(112.5, 87.5, m_qGain);
				do_setGain();
				mOnDsimSettingChange(N5102Properites.QGain);
            }
		}

		[XmlElement]
		public N5102State QNegation
		{
			get
			{
				return (N5102State) Convert.ToInt16 (m_qNegation );
			}
			set
			{
				m_qNegation = Convert.ToBoolean( value );
				do_setDataNegation();
				mOnDsimSettingChange(N5102Properites.QNegation);
            }
		}

		[XmlElement]
		[TypeConverter(typeof(PercentTypeConverter))]
		public double QOffset
		{
			get
			{
				return m_qOffset / 100.0;
			}
			set
			{
				m_qOffset = 100.0 * value;
				// Same ±100 % window as IOffset.
				m_qOffset = limit(100.0, -100.0, m_qOffset);;
				do_setOffset();
				mOnDsimSettingChange(N5102Properites.QOffset);
            }
		}

		[XmlElement]
		public N5102ReferenceSource ReferenceSource
		{
			get
			{
				return m_referenceSource;
			}
			set
			{
			    m_referenceSource = value;
				do_setSystemClock();
				mOnDsimSettingChange(N5102Properites.ReferenceSource);
			}
		}

		[XmlElement]
		[TypeConverter(typeof(FrequencyConverter))]
		public double ReferenceFrequency
		{
			get
			{
				return m_referenceFrequency;
			}
			set
			{
				m_referenceFrequency = value;
				// Clamped to 1–100 MHz with a clipping status when outside.
				m_referenceFrequency = limit( 100e6, 1.0e6, m_referenceFrequency );
				do_setSystemClock();
				mOnDsimSettingChange(N5102Properites.ReferenceFrequency);
            }
		}

		[XmlElement]
		public double Rotation
		{
			get
			{
				return m_rotation;
			}
			set
			{
				m_rotation = value;
				// Degrees, clamped to 0..360; setScale combines it with Scale into one complex
				// factor.
				m_rotation = limit( 360, 0, m_rotation);
				do_setScale();
				mOnDsimSettingChange(N5102Properites.Rotation);
            }
		}

		[XmlElement]
		[TypeConverter(typeof(PercentTypeConverter))]
		public double Scale
		{
			get
			{
				return m_scale / 100.0;
			}
			set
			{
				m_scale = 100.0 * value;
				// Negative scale is allowed down to -100 %, which inverts the signal.
				m_scale = limit(100.0, -100.0, m_scale);
				do_setScale();
				mOnDsimSettingChange(N5102Properites.Scale);
			}
		}

		[XmlElement]
		public N5102ParallelSignalMapping ParallelSignalMapping
		{
			get
			{
				return m_parallelSignalMapping;
			}
			set
			{
				m_parallelSignalMapping = value;
				// Changes the signal type and clocks per sample; for LVDS the full setup runs
				// instead.
				do_setDataSignalType();
				mOnDsimSettingChange(N5102Properites.ParallelSignalMapping );

				// The swath width is reported after SettingsChanged: 2 for Real_IF_to_Real_IF, 4
				// otherwise.
				int swathWitdh = 4;
				if (N5102ParallelSignalMapping.Real_IF_to_Real_IF == m_parallelSignalMapping)
				{
					swathWitdh = 2;
				}
				mOnSampSizeChanged(swathWitdh);

			}
		}

		[XmlElement]
		public N5102SerialSignalMapping SerialSignalMapping
		{
			get
			{
				return m_serialSignalMapping;
			}
			set
			{
				m_serialSignalMapping = value;
				// Frame delay is re-limited first because its allowed range depends on whether the
				// mapping is IQ_to_IQ.
				do_setFrameDelay();
				do_setDataSignalType();
				mOnDsimSettingChange(N5102Properites.SerialSignalMapping);
            }
		}

		[XmlElement]
		public N5102BitOrder WordAlignment
		{
			get
			{
				return m_wordAlignment;
			}
			set
			{
				m_wordAlignment = value;
				// getWordAlignment may replace the value on serial ports before it reaches
				// hardware.
				do_setWordAlignment();
				mOnDsimSettingChange(N5102Properites.WordAlignment);
            }
		}

		[XmlIgnore]
		public N5102LoopbackTestType TestType
		{
			get
			{
				return m_testType;
			}
			set
			{
				m_testType = value;
                mOnDsimSettingChange(N5102Properites.TestType);
			}
		}

		[XmlIgnore]
		public bool isVcoLocked
		{
			get
			{
				// Asks the orchestration on each read; nothing is cached.
				return m_orch.isVcoLocked();
			}
		}

		[XmlIgnore]
		public bool isN5102Connected
		{
			get
			{
				// Short-circuits, so IsConnected is only called when both objects exist.
				return m_orch != null && m_Driver != null && m_Driver.IsConnected(true);
			}
		}
        #endregion // Properites

        #region ctor and Start() and Stop() which toggle m_Driver.PollingStatusEvent handler
        internal void ASSERT(Boolean b)
        {
            // Throws a plain Exception whenever the condition is false, in every build
            // configuration, so a caller's statements after ASSERT(false) do not run.
            if (!b)
                throw new Exception("ASSERT called in N5102 Control object.");
        }

        private void StartPolling()
        {
            // Removing before adding keeps one subscription even though each successful full setup
            // calls this method.
            m_Driver.PollingStatusEvent -= new N5102PollingStatusEventHandler(  mOnStatusChange);
            m_Driver.PollingStatusEvent += new N5102PollingStatusEventHandler(  mOnStatusChange);
            // The timer is created only once: status registers are flushed first, the first tick
            // comes after 3 s, and later ticks every 1 s.
            if (m_pollTimer == null)
            {
                m_Driver.flushStatusRegisters();
                m_pollDelagate = new System.Threading.TimerCallback(pollProcess);
                m_pollTimer = new System.Threading.Timer(m_pollDelagate,null,3000,1000);
                m_pollCount = 0;
            }
        }
        /// <summary>
        /// Counts the first five ticks, which flush the status registers instead of polling them.
        /// </summary>
        private int m_pollCount;
        private System.Threading.Timer m_pollTimer;
        private System.Threading.TimerCallback m_pollDelagate;
        /// <summary>
        /// Runs on a thread-pool thread. While on, the timer is stopped during the register access
        /// so ticks cannot overlap, then restarted at 1 s. Once m_isOn is false, the timer disposes
        /// itself and clears the field so StartPolling can create a new one.
        /// </summary>
        private void pollProcess(Object stateInfo)
          {
            if (m_isOn && m_pollTimer != null)
            {
                m_pollTimer.Change(System.Threading.Timeout.Infinite , System.Threading.Timeout.Infinite);
                if (m_pollCount < 5)
                {
                    m_Driver.flushStatusRegisters();
                    m_pollCount++;
                }
                else
                    m_Driver.pollStatusRegisters();
                m_pollTimer.Change(1000,1000);
                return;
            }
            if (m_pollTimer != null)
            {
                m_pollTimer.Dispose();
            }
            m_pollTimer = null;
        }

        internal bool do_fullSetup()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk			= true;
			bool isConnected	= m_Driver.IsConnected( true );

			// A missing connection is reported and forces m_isOn false, so State cannot stay On
			// while disconnected.
			if (!isConnected)
			{
				N5102StatusEventArgs o = new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR, N5102StatusEventArgs.N5102OffOrNotConnected);
				mOnStatusChange(o);
			}
			m_isOn &= isConnected;
			if ( m_isOn )
			{
				isOk = fullSetupGuts();
                // Polling starts only after the setup guts have run.
                StartPolling();
			}
			else
			{
				// Turn the IoBuffer FPGA clock off
				m_orch.disable();
			}

			return isOk;
		}  //  F: do_fullSetup()


		internal bool fullSetupGuts()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			// Limits run first, because the derived values and every register write below read the
			// limited fields.
			limitClockRate();
			limitHostRate();
			limitClockPhase();
			limitClockSkew();

			// Derived values follow the limits: signal type, then clocks per sample, which depends
			// on it, then word alignment.
			m_signalType		= getSignalType( m_portConfiguration, m_logicType, m_dataDirection );
			m_clocksPerSample	= getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );
			m_wordAlignment		= getWordAlignment( m_wordAlignment, m_bitOrder, m_portConfiguration, m_dataDirection );

            // Status reporting is blanked for the whole setup; each failure path below unblanks it
            // before asserting.
            m_Driver.blankStatus(true);

			// The FPGA selection uses the mapping of whichever port is active, cast to int.
			int mapType =0;
			if (m_portConfiguration == N5102PortConfiguration.Parallel)
			{
				mapType = (int)this.m_parallelSignalMapping;
			}
			else
			{
				mapType = (int)this.m_serialSignalMapping;
			}


			// Manual loading is chosen when the FPGA text files were found at initialization.
			if (!m_isManualLoading)
			{
				if( !m_Driver.LoadFPGAs(
					convert(m_dataDirection),
					m_logicType.ToString(),
					m_portConfiguration.ToString(),mapType) )
				{
					m_Driver.blankStatus(false);
					ASSERT( false );
					return false;
				}
			}
            else
                if( !m_Driver.LoadFPGAsManual(
					this.convert(m_dataDirection),
					m_logicType.ToString(),
					m_portConfiguration.ToString(),mapType))
				{
                    m_Driver.blankStatus(false);
                    ASSERT(false);
                    return false;
                }
            

            

			// The physical interface is set after the FPGAs load and before the complete reset.
			setPhysicalInterface( m_portConfiguration, m_signalType, m_logicType, m_dataDirection );
            
			// Complete Reset
			m_orch.reset();

			// Frame delay and direction are written before the clock chain.
			setFrameDelay( m_frameDelay );
			setDataDirection( m_dataDirection );
			setSystemClock( m_clockRate, m_clockSource, m_referenceFrequency, m_referenceSource, m_dataDirection, m_clocksPerSample );
			setClockPhase( m_clockPhase, m_clockPolarity ); // <--- After SystemClock() to fix 90/270 transitions
			setClockSkew( m_clockSkew, m_clockRate );
			setPortConfiguration( m_portConfiguration, m_parallelSignalMapping, m_serialSignalMapping );
			setClocksPerSample( m_clocksPerSample ); // <--- After Port configuration to fix Serial 4-bit settings
			// With the resampler bypassed, setupResampler assigns BreakoutSampleRate, whose setter
			// writes the clock, skew and bypass again and raises a settings change.
			setupResampler( m_clocksPerSample, m_hostClockRate, m_clockRate, m_dataDirection, m_iGain, m_qGain, m_iOffset, m_qOffset, m_scale, m_rotation);
			setDataSignalType( m_signalType, m_ifFormat );
			setDataIqSwap( m_dataIqSwap );
			setNumericFormat( m_dataFormat );

			setDataSize( m_dataSize );
			setBitOrder( m_bitOrder );
			setWordAlignment( m_wordAlignment);

			setDataNegation(m_iNegation, m_qNegation);
			setDataIqPolarity( m_dataIqPolarity, m_dataIqPolarity );
			setFramePolarity( m_framePolarity );

			// Gain, offset and scale come last, after the data format and bit layout are set.
			setGain( m_iGain, m_qGain );
			setOffset( m_iOffset, m_qOffset );
			setScale( m_scale, m_rotation );

            m_Driver.blankStatus( false );
    

			return true;
		} // fullSetupGuts()

        /// <summary>
        /// Lighter recovery than a full setup: re-applies skew, then reprograms the resampler for
        /// output or resets the input FIFOs, without reloading FPGAs. Returns true, doing nothing,
        /// while off.
        /// </summary>
        internal bool do_resetAfterError()
        {
            if (m_orch == null)
            {
                ASSERT(false);
                return false;
            }
            if (m_isOn)
            {
                 m_clocksPerSample = getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );
                m_Driver.blankStatus(true);
               setClockSkew(m_clockSkew, m_clockRate);
                if (m_dataDirection == N5102DataDirection.Output)
                    setupResampler(m_clocksPerSample, m_hostClockRate, m_clockRate, m_dataDirection, m_iGain, m_qGain, m_iOffset, m_qOffset, m_scale, m_rotation);
                else
                    m_orch.resetInputFifos();
                m_Driver.blankStatus(false);
            }
            return true;
        }
		internal bool do_setSystemClock()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;

			limitClockRate();
			// The phase is rewritten only when limiting changed it; a plain clock change leaves
			// the stored phase valid.
			bool phaseLimited = limitClockPhase();
			limitClockSkew();

			if ( m_isOn )
			{
				m_clocksPerSample = getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );
                m_Driver.blankStatus(true);
				isOk = setSystemClock( m_clockRate, m_clockSource, m_referenceFrequency, m_referenceSource, m_dataDirection, m_clocksPerSample );

				if ( phaseLimited )
				{
					if ( isOk )
						isOk = setClockPhase( m_clockPhase, m_clockPolarity );
				}

				// Each step runs only if the previous one returned true, so the first failure
				// skips the rest.
				if ( isOk )
					isOk = setClockSkew( m_clockSkew, m_clockRate );

				if ( isOk )
					isOk = setupResampler( m_clocksPerSample, m_hostClockRate, m_clockRate, m_dataDirection, m_iGain, m_qGain, m_iOffset, m_qOffset, m_scale, m_rotation );
                m_Driver.blankStatus(false);
                // Status registers are flushed after the clock change, so polling starts from
                // fresh values.
                m_Driver.flushStatusRegisters();

			}

			return isOk;
		}  // do_setSystemClock()


		internal bool do_setClocksPerSample()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk		= true;
			// Phase and skew are re-limited only when the clock rate itself had to be clamped.
			bool rateLimited = limitClockRate();
			bool phaseLimited = false;

			if (rateLimited)
			{
				phaseLimited = limitClockPhase();
				limitClockSkew();
			}


			if ( m_isOn )
			{
				m_clocksPerSample = getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );
                m_Driver.blankStatus(true);
				// The divider is written before the system clock, which uses it.
				isOk = setClocksPerSample( m_clocksPerSample );

				if ( isOk )
					isOk = setSystemClock( m_clockRate, m_clockSource, m_referenceFrequency, m_referenceSource, m_dataDirection, m_clocksPerSample );

				if ( phaseLimited )
				{
					if ( isOk )
						isOk = setClockPhase( m_clockPhase, m_clockPolarity );
				}

				if ( isOk )
					isOk = setClockSkew( m_clockSkew, m_clockRate );

				if ( isOk )
					isOk = setupResampler( m_clocksPerSample, m_hostClockRate, m_clockRate, m_dataDirection, m_iGain, m_qGain, m_iOffset, m_qOffset, m_scale, m_rotation );
                m_Driver.blankStatus(false);
			}

			return isOk;
		}  // do_setClocksPerSample()


		internal bool do_setClockPhase()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;
			// Limiting runs even while off, so the stored phase is adjusted before the device is
			// turned on.
			limitClockPhase();

			if ( m_isOn )
			{
                m_Driver.blankStatus(true);
				isOk = setClockPhase( m_clockPhase, m_clockPolarity );
                m_Driver.blankStatus(false);
			}

			return isOk;
		}  // do_setClockPhase()


		internal bool do_setClockSkew()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;
			limitClockSkew();

			if ( m_isOn )
			{
				// A skew change also resynchronizes the data path: the resampler is reprogrammed
				// for output, and the input FIFOs are reset otherwise.
				m_clocksPerSample = getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );
                m_Driver.blankStatus(true);
				isOk = setClockSkew( m_clockSkew, m_clockRate );
                if (m_dataDirection == N5102DataDirection.Output)
                {
                    setupResampler(m_clocksPerSample, m_hostClockRate, m_clockRate, m_dataDirection, m_iGain, m_qGain, m_iOffset, m_qOffset, m_scale, m_rotation);
                }
                else
                {
                    m_orch.resetInputFifos();
                }
                m_Driver.blankStatus(false);
			}

			return isOk;
		}  // do_setClockSkew()


		internal bool do_setDataDirection()
		{
			// No m_orch check here; fullSetupGuts asserts it when the device is on.
			bool rateLimited = limitClockRate();
			if (rateLimited)
			{
				limitClockPhase();
				limitClockSkew();
			}
			bool isOk = true;

			if ( m_isOn )
			{
				isOk = fullSetupGuts();
			}

			return isOk;
		}  // do_setDataDirection()


		internal bool do_setNumericFormat()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;

			if ( m_isOn )
			{
                m_Driver.blankStatus(true);
				isOk = this.setNumericFormat( m_dataFormat );
                m_Driver.blankStatus(false);
			}

			return isOk;
            
		}  // do_setNumericFormat()


		internal bool do_setDataSize()
		{  
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;
			// On serial ports clocks per sample equals the data size, so a size change rewrites
			// the divider, clock, skew and resampler in turn.
			bool rateLimited = limitClockRate();
			bool phaseLimited = false;

			if (rateLimited)
			{
				phaseLimited = limitClockPhase();
				limitClockSkew();
			}


			if ( m_isOn )
			{	
				m_clocksPerSample = getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );     
				m_Driver.blankStatus(true);
				isOk = setDataSize( m_dataSize );

				if ( isOk )
					isOk = setClocksPerSample( m_clocksPerSample );
					

				if ( isOk )
					isOk = setSystemClock( m_clockRate, m_clockSource, m_referenceFrequency, m_referenceSource, m_dataDirection, m_clocksPerSample );

				if ( phaseLimited )
				{
					if ( isOk )
						isOk = setClockPhase( m_clockPhase, m_clockPolarity );
				}

				if ( isOk )
					isOk = setClockSkew( m_clockSkew, m_clockRate );

				if ( isOk )
					isOk = setupResampler( m_clocksPerSample, m_hostClockRate, m_clockRate, m_dataDirection, m_iGain, m_qGain, m_iOffset, m_qOffset, m_scale, m_rotation );
				m_Driver.blankStatus(false);
			}

			return isOk;
		}  // do_setDataSize()

		internal bool do_setDataSignalType()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;
			bool rateLimited = limitClockRate();
			bool phaseLimited = false;

			if (rateLimited)
			{
				phaseLimited = limitClockPhase();
				limitClockSkew();
			}


			if ( m_isOn )
			{
				// Signal type and divider are recomputed from the current mappings before any
				// write.
				m_signalType		= getSignalType( m_portConfiguration, m_logicType, m_dataDirection );
				m_clocksPerSample	= getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );
                m_Driver.blankStatus(true);

				// When LVDS is selected, the AMCC driver does not support setting the Signal Type separately from
				// the Port Configuration.
				if( m_logicType == N5102LogicType.LVDS )
				{
					do_setPhysicalInterface();
				}
				else
				{
					isOk = setDataSignalType( m_signalType, m_ifFormat );

					if ( isOk )
						isOk = setClocksPerSample( m_clocksPerSample );

					if ( isOk )
						isOk = setSystemClock( m_clockRate, m_clockSource, m_referenceFrequency, m_referenceSource, m_dataDirection, m_clocksPerSample );

					if ( phaseLimited )
					{
						if ( isOk )
							isOk = setClockPhase( m_clockPhase, m_clockPolarity );
					}

					if ( isOk )
						isOk = setClockSkew( m_clockSkew, m_clockRate );

					if ( isOk )
						isOk = setupResampler( m_clocksPerSample, m_hostClockRate, m_clockRate, m_dataDirection, m_iGain, m_qGain, m_iOffset, m_qOffset, m_scale, m_rotation );
	
					// The port configuration is rewritten last, after the signal type and clocks
					// are in place.
					if ( isOk )
						setPortConfiguration( m_portConfiguration, m_parallelSignalMapping, m_serialSignalMapping );
				}
                m_Driver.blankStatus(false);
			}

			return isOk;
         
        }  // do_setDataSignalType()


		internal bool do_setBitOrder()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;

			if ( m_isOn )
			{
				// For serial input, word alignment is the opposite of bit order, so both are
				// written together.
				m_wordAlignment = getWordAlignment( m_wordAlignment, m_bitOrder, m_portConfiguration, m_dataDirection  );
                m_Driver.blankStatus(true);
				isOk = setBitOrder( m_bitOrder );

				if ( isOk )
					isOk = setWordAlignment( m_wordAlignment );
				m_Driver.blankStatus(false);
			}

			return isOk;
		}  // do_setBitOrder()


		internal bool do_setWordAlignment()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;

			if ( m_isOn )
			{
				m_wordAlignment = getWordAlignment( m_wordAlignment, m_bitOrder, m_portConfiguration, m_dataDirection  );
                m_Driver.blankStatus(true);
				isOk = setWordAlignment( m_wordAlignment );
                m_Driver.blankStatus(false);
			}

			return isOk;
		}   // do_setWordAlignment()


		internal bool do_setDataIqPolarity()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;

			if ( m_isOn )
			{
				m_Driver.blankStatus(true);
				isOk = setDataIqPolarity( m_dataIqPolarity, m_dataIqPolarity );
                m_Driver.blankStatus(false);
			}
            return isOk;
		}  // do_setDataIqPolarity()


		internal bool do_setDataNegation()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;

			if ( m_isOn )
			{
				m_Driver.blankStatus(true);
				isOk = setDataNegation(m_iNegation, m_qNegation);
                m_Driver.blankStatus(false);
			}

			return isOk;
		}  // do_setDataNegation()

		internal bool do_setDataIqSwap()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;

			if ( m_isOn )
			{
				m_Driver.blankStatus(true);
				isOk = setDataIqSwap( m_dataIqSwap );
                m_Driver.blankStatus(false);
			}

			return isOk;
		}  // do_setDataIqSwap()



		internal bool do_setFramePolarity()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;

			if ( m_isOn )
			{
				m_Driver.blankStatus(true);
				isOk = setFramePolarity( m_framePolarity );
                m_Driver.blankStatus(false);
			}

			return isOk;
		}  // do_setFramePolarity()


		internal bool do_setFrameDelay()
		{
            // Limits run before the m_orch check, so the stored delay is clamped even with no
            // orchestration: 20 with IQ_to_IQ becomes 15 and reports a clip to the upper bound.
            if (m_serialSignalMapping == N5102SerialSignalMapping.IQ_to_IQ)
                m_frameDelay = limit(15, 0, m_frameDelay);
            else
                m_frameDelay = limit(31, 0, m_frameDelay);
			
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;

			if ( m_isOn )
			{
				m_Driver.blankStatus(true);
				isOk = setFrameDelay( m_frameDelay );
                m_Driver.blankStatus(false);
			}

			return isOk;
		}  // do_setFrameDelay()

        
		internal bool do_setPortConfiguration()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;

			bool rateLimited = limitClockRate();
			bool phaseLimited = false;

			if (rateLimited)
			{
				phaseLimited = limitClockPhase();
				limitClockSkew();
			}


			if ( m_isOn )
			{
				// All three derived values depend on the port, so they are refreshed before
				// writing.
				m_signalType		= getSignalType( m_portConfiguration, m_logicType, m_dataDirection );
				m_clocksPerSample	= getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );
				m_wordAlignment		= getWordAlignment( m_wordAlignment, m_bitOrder, m_portConfiguration, m_dataDirection );
                m_Driver.blankStatus(true);

				// When LVDS is selected, the AMCC driver does not support setting the Signal Type separately from
				// the Port Configuration.
				if( m_logicType == N5102LogicType.LVDS )
				{
					isOk = fullSetupGuts();
				}
				else
				{
					// Non-LVDS order: port, clock, phase if limited, skew, signal type, divider,
					// resampler, word alignment, and frame delay only for serial ports.
					setPortConfiguration( m_portConfiguration, m_parallelSignalMapping, m_serialSignalMapping );

					if ( isOk )
						isOk = setSystemClock( m_clockRate, m_clockSource, m_referenceFrequency, m_referenceSource, m_dataDirection, m_clocksPerSample );

					if ( phaseLimited )
					{
						if ( isOk )
							isOk = setClockPhase( m_clockPhase, m_clockPolarity );
					}

					if ( isOk )
						isOk = setClockSkew( m_clockSkew, m_clockRate );

					if ( isOk )
						isOk = setDataSignalType( m_signalType, m_ifFormat );

					if ( isOk )
						isOk = setClocksPerSample( m_clocksPerSample );

					if ( isOk )
						isOk = setupResampler( m_clocksPerSample, m_hostClockRate, m_clockRate, m_dataDirection, m_iGain, m_qGain, m_iOffset, m_qOffset, m_scale, m_rotation );

					if ( isOk )
						isOk = setWordAlignment( m_wordAlignment);

					if ( isOk )
						if (m_portConfiguration == N5102PortConfiguration.Serial)
							isOk = setFrameDelay( m_frameDelay );
				}
                m_Driver.blankStatus(false);
			}

			return true;
		}  // do_setPortConfiguration()


		internal bool do_setPhysicalInterface()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;

			// Clamping runs even while off, so stored values match the new interface's limits.
			bool rateLimited = limitClockRate();
			if (rateLimited)
			{
				limitClockPhase();
				limitClockSkew();
			}

			if ( m_isOn )
			{
				isOk = fullSetupGuts();
			}

			return isOk;
		}  // do_setPhysicalInterface()


		internal bool do_setGain()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;

			if ( m_isOn )
			{
				m_clocksPerSample = getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );
                m_Driver.blankStatus(true);
				// The resampler is reprogrammed with the new gains as well; only setGain's result
				// is returned.
				isOk = setGain( m_iGain, m_qGain );
				setupResampler( m_clocksPerSample, m_hostClockRate, m_clockRate, m_dataDirection, m_iGain, m_qGain, m_iOffset, m_qOffset, m_scale, m_rotation );
                m_Driver.blankStatus(false);
			}

			return isOk;
		}  // do_setGain()


		internal bool do_setOffset()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;

			if ( m_isOn )
			{
				m_clocksPerSample = getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );
                m_Driver.blankStatus(true);
				// Only setOffset's result is returned; the resampler call's result is not checked.
				isOk = setOffset( m_iOffset, m_qOffset );
				setupResampler( m_clocksPerSample, m_hostClockRate, m_clockRate, m_dataDirection, m_iGain, m_qGain, m_iOffset, m_qOffset, m_scale, m_rotation );
                m_Driver.blankStatus(false);
			}

			return isOk;
		}  // do_setOffset()


        internal bool do_setScale()
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			bool isOk = true;

			if ( m_isOn )
			{
				m_clocksPerSample = getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );
                m_Driver.blankStatus(true);
				// Only setScale's result is returned; the resampler call's result is not checked.
				isOk = setScale( m_scale, m_rotation );
				setupResampler( m_clocksPerSample, m_hostClockRate, m_clockRate, m_dataDirection, m_iGain, m_qGain, m_iOffset, m_qOffset, m_scale, m_rotation );
                m_Driver.blankStatus(false);
			}

			return isOk;
		}  // do_setScale()


		internal bool do_passThroughPreset()
		{
			// Returns true without doing anything.
			return true;
		}  // do_passThroughPreset()

        #endregion // ctor and Start() and Stop()
        #region getXXXX
        internal N5102DataSignalType getSignalType( N5102PortConfiguration port_config, N5102LogicType logic_type, N5102DataDirection direction )
		{
			// Only a parallel port with IQ_to_Complex_IF mapping counts as IF; logic type and
			// direction do not change the result.
			N5102DataSignalType type = N5102DataSignalType.IQ;
			if ( port_config == N5102PortConfiguration.Parallel && m_parallelSignalMapping == N5102ParallelSignalMapping.IQ_to_Complex_IF)
				type = N5102DataSignalType.IF;
			return type;
		} // getSignalType()


		internal uint getClocksPerSample( uint cps, N5102PortConfiguration port_config, N5102LogicType logic_type, uint data_size, N5102DataDirection direction )
		{
			uint oldVal = cps;

			// Side effect: overwrites m_signalType, so callers get a refreshed signal type too.
			m_signalType = getSignalType( port_config, logic_type, direction );

			if ( port_config == N5102PortConfiguration.Serial )
			{
				// Serial clocks per sample equals the data size, doubled unless the mapping is
				// IQ_to_IQ: 12-bit data gives 12, or 24 for other mappings. Parallel output is 1;
				// parallel input keeps the value passed in.
				cps = Convert.ToUInt32( Math.Ceiling( data_size / 1.0 ) );
				if (  SerialSignalMapping != N5102SerialSignalMapping.IQ_to_IQ )
					cps *= 2;
			}
			else if ( direction == N5102DataDirection.Output )
				cps = 1;

			int intCps = Convert.ToInt32( cps );

			// IF returns 1 but programs 4 into hardware; parallel Real_IF_to_Real_IF returns 1 and
			// programs 2.
			if ( m_signalType == N5102DataSignalType.IF )
			{
				cps = 1;
				intCps = 4;
			}
			else if (port_config == N5102PortConfiguration.Parallel && ParallelSignalMapping == N5102ParallelSignalMapping.Real_IF_to_Real_IF)
			{
				intCps = 2;
				cps = 1;
			}

            // Writes the hardware divider when the result differs from the input or from the value
            // programmed; this runs even while the device is off. Example: IF with input 1 returns
            // 1 and writes 4; serial 16-bit IQ_to_IQ with input 1 returns 16 and writes 16.
            if (oldVal != cps || cps != (uint)intCps)
            {
                m_orch.setClocksPerSample(intCps);
            }
			return cps;
		}  // getClocksPerSample()

        internal bool setSystemClock(Double rate, N5102ClockSource clk_source, Double ref_frequency,
			N5102ReferenceSource ref_source, N5102DataDirection direction, uint cps )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			// Writes only while on. The reference source is cast to N5102ClockSource and must land
			// on one of the values convert accepts, or ASSERT throws.
			if ( m_isOn )
			{
				m_orch.setSystemClock( rate, convert(clk_source), ref_frequency, convert((N5102ClockSource)ref_source) );
			}

			return true;
		} // setSystemClock()


		internal bool getBypassMode(uint cps, Double host_rate, double clock_rate, N5102DataDirection direction,
			Double i_gain, double q_gain, double i_offset, double q_offset, double scale, double rotation )
		{
			// True for any input direction, or for output when every correction is neutral (gains
			// 100, offsets 0, scale 100, rotation 0) and the host rate equals clock / divider at
			// no more than 100 MHz. Example: clock 200e6, divider 2, host 100e6 gives true. The
			// comparisons are exact.
			return( direction == N5102DataDirection.Input
				|| ( i_gain == 100.0 && q_gain == 100.0 && i_offset == 0.0 && q_offset == 0.0
				&& scale == 100.0 && rotation == 0.0 && host_rate == clock_rate / cps && host_rate <= 100e6 ) );
		}  // getBypassMode()


		internal N5102BitOrder getWordAlignment(N5102BitOrder word_alignment, N5102BitOrder bit_order, N5102PortConfiguration port_config, N5102DataDirection direction )
		{
			// Parallel ports keep the caller's alignment. Serial output is always LSB; serial
			// input is the opposite of bit order: LSB order gives MSB alignment, anything else
			// gives LSB.
			if ( port_config == N5102PortConfiguration.Serial )
			{
				if ( direction == N5102DataDirection.Output )
					return N5102BitOrder.LSB;

				if ( bit_order != N5102BitOrder.LSB )
					return N5102BitOrder.LSB;

				return N5102BitOrder.MSB;
			}

			return( word_alignment );
		}  // getWordAlignment()
        #endregion // getXXX
        #region setXXXX function

        internal bool setupResampler( uint cps, Double host_rate, double clock_rate, N5102DataDirection direction,
			Double i_gain, double q_gain, double i_offset, double q_offset, double scale, double rotation )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			if (N5102State.On == Resampler)
			{
				m_orch.bypassResampler( false /* not bypass */ );
				// The resampler converts from the host rate to clock / divider; for example, host
				// 25e6 to 100e6 / 2 = 50e6.
				double clockRate = clock_rate / cps;
					m_orch.setupResampler( host_rate, clockRate );
			}
			else
			{
				// In bypass mode the breakout rate is forced to the host rate through its setter,
				// which re-derives the clock and, while on, writes clock, skew and bypass itself.
				BreakoutSampleRate = host_rate;
				m_orch.bypassResampler( true /* bypass */ );
				if ( N5102DataDirection.Input == direction )
				{
					m_orch.resetInputFifos();
				}
			}

			return true;
		}  // setupResampler()


		internal bool setClocksPerSample( uint cps )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}
			m_orch.setClocksPerSample( Convert.ToInt32( cps ) );

			return true;
		} // setClocksPerSample()


		internal bool setClockPhase( uint phase, N5102Polarity polarity )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			// Negative polarity shifts by 180 degrees modulo 360: 270 becomes 90, 90 becomes 270.
			if ( N5102Polarity.Positive == polarity )
				m_orch.setClockPhase( phase );
			else
				m_orch.setClockPhase( ( ( phase + 180 ) % 360 ) );
			return true;

		} // setClockPhase()


		internal bool setClockSkew( Double skew, Double clock_rate )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}
			m_orch.setClockSkew( skew, clock_rate );
			return true;
		} // setClockSkew()


		internal bool setDataDirection( N5102DataDirection direction )
		{
			bool isOk = true;

			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			// The orchestration takes a bool that is true for input.
			m_orch.setDataDirection( N5102DataDirection.Input == direction );

			return isOk;
		}  // setDataDirection()


		internal bool setDataSize( uint size )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			m_orch.setDataSize( size);

			return true;
		}  // setDataSize()


		internal bool setNumericFormat( N5102NumericFormat format )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			m_orch.setNumericFormat( convert( format ) );

			return true;
		}  // setNumericFormat()

		/// <summary>
		/// Public, and unlike the do_ methods it writes even while the device is off.
		/// </summary>
		public bool setDisableNotEnable(bool b)
		{
			if (m_orch == null)
			{
				ASSERT(false);
				return false;
			}
			m_orch.DisableNotEnable = b;
			return true;
		}
		internal bool setDataSignalType( N5102DataSignalType signal_type, N5102DataIfFormat format )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			// IQ passes true; IF passes false together with the IF format.
			m_orch.setDataSignalType( N5102DataSignalType.IQ == signal_type, convert( format ) );

			return true;
		}  // setDataSignalType()


		internal bool setPortConfiguration( N5102PortConfiguration port_config, N5102ParallelSignalMapping par_map,  N5102SerialSignalMapping ser_map )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			m_orch.setPortConfiguration( convert( port_config ), par_map, ser_map );

			return true;
		}  // setPortConfiguration()


		internal bool setPhysicalInterface( N5102PortConfiguration port_config, N5102DataSignalType signal_type, N5102LogicType logic_type, N5102DataDirection direction )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			// Output LVDS uses a dedicated buffer type for IF signals or serial ports; every other
			// combination maps through convert(logic, direction).
			if ( N5102DataDirection.Output == direction && N5102LogicType.LVDS == logic_type && N5102DataSignalType.IF == signal_type )
			{
				m_orch.setPhysicalInterface( N5102IoBufferFpgaType.DigBusIF_OUT );
			}
			else  if ( N5102DataDirection.Output == direction && N5102LogicType.LVDS == logic_type && port_config == N5102PortConfiguration.Serial )
			{
				m_orch.setPhysicalInterface( N5102IoBufferFpgaType.DigBusSER_OUT );
			}
			else
			{
				m_orch.setPhysicalInterface( convert( logic_type, direction) );
			}

			return true;
		}  // setPhysicalInterface()


		internal bool setBitOrder( N5102BitOrder bit_order )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			// MSB is passed as true, LSB as false.
			m_orch.setBitOrder( N5102BitOrder.MSB == bit_order );

			return true;
		}  // setBitOrder()


		internal bool setWordAlignment( N5102BitOrder alignment )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			m_orch.setWordAlignment( N5102BitOrder.MSB == alignment );

			return true;
		}  // setWordAlignment()


		internal bool setDataIqPolarity( N5102Polarity i_polarity, N5102Polarity q_polarity )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			// Positive is passed as true for each channel.
			m_orch.setDataIqPolarity( N5102Polarity.Positive == i_polarity, N5102Polarity.Positive == q_polarity );

			return true;
		}  // setDataIqPolarity()


		internal bool setDataNegation(bool i_negative, bool q_negative )
		{
			bool checkTrue = true;
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			m_orch.setDataNegation( i_negative==checkTrue, q_negative == checkTrue );

			return true;
		}  // setDataNegation()

		internal bool setFramePolarity( N5102Polarity polarity )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			// Positive is passed as true.
			m_orch.setFramePolarity( polarity == N5102Polarity.Positive );

			return true;
		}  // setFramePolarity()


		internal bool setFrameDelay( int _delay )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			m_orch.setFrameDelay( _delay );

			return true;
		}  // setFrameDelay()

		internal bool setDataIqSwap( bool iq_swap )
		{
			bool checkTrue = true;
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}

			m_orch.setDataIqSwap( iq_swap == checkTrue );

			return true;
		}  // setDataIqSwap()


		internal bool setGain( Double i_gain, Double q_gain )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}
  
			// Percent back to fraction: a stored 112.5 is sent as 1.125.
			m_orch.setGain( i_gain / 100.0, q_gain / 100.0 );

			return true;
		}  // setGain()


		internal bool setOffset( Double i_offset, Double q_offset )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}
  
			// Percent back to fraction: a stored -50 is sent as -0.5.
			m_orch.setOffset( i_offset / 100.0, q_offset / 100.0  );

			return true;
		}  // setOffset()


		internal bool setScale( Double scale, Double rotation )
		{
			if ( m_orch == null )
			{
				ASSERT( false );
				return false;
			}
  
			scale /= 100.0;
			// Degrees to radians with a literal value of pi.
			rotation *= 3.14159265359 / 180.0;

			// Scale and rotation become one complex factor: 100 % at 90 degrees gives about (0,
			// 1), and 50 % at 0 degrees gives (0.5, 0).
			m_orch.setScale( scale*Math.Cos( rotation ), scale*Math.Sin( rotation ) );

			return true;
		}  // setScale()

		#endregion // setXXXX function

		#region do_xxxx

		private void doProgramSsioProm()
		{
			if ( m_orch != null )
			{
				throw new Exception( "Program SSIO Prom not implemented.");
			}
		}  // doProgramSsioProm()


		private bool doLoopbackTest()
		{
			return doLoopbackTest( m_testType );
		}

		private bool doLoopbackTest(N5102LoopbackTestType test_type)
		{
			throw new Exception( "Loopback Test is not implemented in this version.");
		}

		#endregion // do_xxxx

		#region convert() and limitXXX() functions

		/// <summary>
		/// Maps the clock source set by the user to the value passed to the orchestration.
		/// </summary>
		/// <param name="val">The clock source currently set by the user in the GUI</param>
		private N5102ClockSource convert ( N5102ClockSource val )
		{
            // Identity mapping for the three known sources; any other value trips ASSERT.
            switch (val)
            {
                case N5102ClockSource.Internal: return N5102ClockSource.Internal;
                case N5102ClockSource.External: return N5102ClockSource.External;
                case N5102ClockSource.Device: return N5102ClockSource.Device;
                default: ASSERT(false); return N5102ClockSource.Internal;
            }
		}

        private N5102NumericFormat convert ( N5102NumericFormat val )
		{
			// Identity mapping; a value outside the two formats trips ASSERT.
			switch ( val )
			{
				case N5102NumericFormat.Offset_binary:	return N5102NumericFormat.Offset_binary;
				case N5102NumericFormat.Twos_Complement:	return N5102NumericFormat.Twos_Complement;
				default:						ASSERT( false );  return N5102NumericFormat.Twos_Complement;
			}
		}

		private N5102DataIfFormat convert ( N5102DataIfFormat val )
		{
			// Identity mapping for FS4 and FS8; anything else trips ASSERT.
			switch ( val )
			{
				case N5102DataIfFormat.FS4:  return N5102DataIfFormat.FS4;
				case N5102DataIfFormat.FS8:  return N5102DataIfFormat.FS8;
				default:		ASSERT( false );  return N5102DataIfFormat.FS4;
			}
		}

		private N5102IoBufferFpgaType convert ( N5102LogicType logic, N5102DataDirection dir )
		{
			// Pairs each logic type with its input or output buffer type; LVDS uses the bus types.
			N5102IoBufferFpgaType theType = N5102IoBufferFpgaType.DigBus_OUT;

			if ( N5102DataDirection.Output == dir )
			{
				switch ( logic )
				{
					case N5102LogicType.LVDS:     theType = N5102IoBufferFpgaType.DigBus_OUT;   break;
					case N5102LogicType.LVTTL:    theType = N5102IoBufferFpgaType.LVTTL_OUT;    break;
					case N5102LogicType.CMOS15:   theType = N5102IoBufferFpgaType.CMOS15_OUT;   break;
					case N5102LogicType.CMOS18:   theType = N5102IoBufferFpgaType.CMOS18_OUT;   break;
					case N5102LogicType.CMOS25:   theType = N5102IoBufferFpgaType.CMOS25_OUT;   break;
					case N5102LogicType.CMOS33:   theType = N5102IoBufferFpgaType.CMOS33_OUT;   break;
					default: ASSERT( false );                               break;
				}
			}
			else if ( N5102DataDirection.Input == dir )
			{
				switch ( logic )
				{
					case N5102LogicType.LVDS: theType = N5102IoBufferFpgaType.DigBus_IN;  break;
					case N5102LogicType.LVTTL: theType = N5102IoBufferFpgaType.LVTTL_IN;  break;
					case N5102LogicType.CMOS15: theType = N5102IoBufferFpgaType.CMOS15_IN;  break;
					case N5102LogicType.CMOS18 : theType = N5102IoBufferFpgaType.CMOS18_IN;  break;
					case N5102LogicType.CMOS25 : theType = N5102IoBufferFpgaType.CMOS25_IN;  break;
					case N5102LogicType.CMOS33: theType = N5102IoBufferFpgaType.CMOS33_IN;  break;
					default: ASSERT( false );                              break;
				}
			}
			else
			{
				ASSERT( false );
			}

			return theType;
		}
        private bool convert(N5102DataDirection dir)
        {
            // Turns the apps FPGA enum's integer value into a bool: nonzero is true, zero is
            // false.
            bool theType = Convert.ToBoolean((int)N5102AppsFpgaType.AppsFpga_OUT);

            if (dir == N5102DataDirection.Output)
                theType = Convert.ToBoolean((int)N5102AppsFpgaType.AppsFpga_OUT);
            else if (dir == N5102DataDirection.Input)
                theType = Convert.ToBoolean((int)N5102AppsFpgaType.AppsFpga_IN);
            else
                ASSERT(false);
            return theType;
        }
        private N5102PortConfiguration convert ( N5102PortConfiguration val )
		{
            switch(val)
            {
			    // Identity mapping; an unknown port trips ASSERT.
			    case N5102PortConfiguration.Parallel:	return N5102PortConfiguration.Parallel;
			    case N5102PortConfiguration.Serial:	return N5102PortConfiguration.Serial;
			    default:			ASSERT( false );  return N5102PortConfiguration.Parallel;
		    }
        }

		/// <returns>Returns TRUE if limiting in needed, FALSE otherwise</returns>
		private bool limitClockPhase()
		{
			bool limited = false;

			// Outside 10–200 MHz, phases of 90 or 270 are reported and lowered by 90: 90 becomes
			// 0, 270 becomes 180.
			if ( m_clockRate < 10e6 || m_clockRate > 200e6 )
			{
				if ( m_clockPhase == 90 || m_clockPhase == 270 )
				{
					N5102StatusEventArgs o = new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR,
                        N5102StatusEventArgs.N5102FreqConlictWithPhaseSetting);
					mOnStatusChange(o);
					m_clockPhase = (m_clockPhase - 90);
					limited = true;
				}
			}
			return limited;
		}

		private double getClockSkewLimit()
		{
			// Just under half a clock period (127/128 of it), capped at 5 ns: at 100 MHz this is
			// 5e-9 × 127/128 ≈ 4.96 ns; at 50 MHz the 9.92 ns value loses to the 5 ns cap.
			return Math.Min( ( 1.0 / m_clockRate / 2.0 * 127.0 ) / 128.0, 5e-9 );
		}

		private double getClockSkewResolution()
		{
			// One 256th of a clock period: 39.0625 ps at 100 MHz.
			return 1.0 / ( m_clockRate * 256.0 );
		}


		private Double limit( Double max, Double min, Double val )
		{
			// Takes max before min; a clipped value raises an ERROR status naming which bound was
			// hit.
			if ( max < val )
			{
				val = max;
				N5102StatusEventArgs o = new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR, N5102StatusEventArgs.N5102ClippedToUpper);
				mOnStatusChange(o);
			}
			else if ( min > val )
			{
				val = min;
				N5102StatusEventArgs o = new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR, N5102StatusEventArgs.N5102ClippedToLower);
				mOnStatusChange(o);
			}

			return val;
		}


		private int limit( int max, int min, int val )
		{
			// Integer version with the same max-first order and status reporting.
			if ( max < val )
			{
				val = max;
				N5102StatusEventArgs o = new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR, N5102StatusEventArgs.N5102ClippedToUpper);
				mOnStatusChange(o);
			}
			else if ( min > val )
			{
				val = min;
				N5102StatusEventArgs o = new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR, N5102StatusEventArgs.N5102ClippedToLower);
				mOnStatusChange(o);
			}

			return val;
		}

		private bool limitClockSkew()
		{
			bool limited = false;

			double clockSkewLimit = getClockSkewLimit();
			double minClockSkew = -clockSkewLimit;

			// Normalize value this to an integer equal to the precision
			int clockSkewMultiple = Convert.ToInt32( Math.Floor( Math.Max( minClockSkew, Math.Min( clockSkewLimit, m_clockSkew ) ) * m_clockRate * 256.0 + 0.5 ) );
			double resolution		= getClockSkewResolution();
			double limitedClockSkew = clockSkewMultiple * resolution;

			// Rounding to the nearest step can overshoot a bound by one step; these loops walk
			// back inside.
			while ( limitedClockSkew > clockSkewLimit )
			{
				clockSkewMultiple--;
				limitedClockSkew = clockSkewMultiple * resolution;
			}

			while ( limitedClockSkew < minClockSkew )
			{
				clockSkewMultiple++;
				limitedClockSkew = clockSkewMultiple * resolution;
			}

			// A change larger than 1 ps counts as limiting: the snapped value is stored and a clip
			// status is raised, so the 1.015625 ns example is reported.
			if ( ( m_clockSkew - limitedClockSkew ) > 1e-12 ||
				( m_clockSkew - limitedClockSkew) < -1e-12 )
			{
				m_clockSkew = limitedClockSkew;
				limited = true;
				N5102StatusEventArgs o = new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR, N5102StatusEventArgs.N5102SkewClippedToLimit);
				mOnStatusChange(o);
			}

			return limited;
		}

		/// <summary>
		/// Returns both limits through pointers, so callers need an unsafe context. It also
		/// refreshes clocks per sample and signal type as side effects.
		/// </summary>
		private unsafe void getClockRateLimits( double* min_rate, double* max_rate )
		{
			m_clocksPerSample	= getClocksPerSample( m_clocksPerSample, m_portConfiguration, m_logicType, m_dataSize, m_dataDirection );
			m_signalType		= getSignalType( m_portConfiguration, m_logicType, m_dataDirection );

			*min_rate = 1000.0 * m_clocksPerSample;

			// With the resampler active the maximum is 100 MHz whatever the port; the minimum is
			// always 1 kHz per clock per sample.
			if ( N5102State.On == Resampler )
			{
				*max_rate = 100e6;
				return;
			}

			if ( m_dataDirection == N5102DataDirection.Output )
			{
				if ( m_portConfiguration == N5102PortConfiguration.Serial )
				{
					*max_rate = ( m_logicType == N5102LogicType.LVDS ) ? 400e6 : 150e6;
				}
				else if ( m_portConfiguration == N5102PortConfiguration.Parallel )
				{
					// Parallel output: LVDS allows 400 MHz for IF mappings and 200 MHz otherwise,
					// other logic types 150 MHz; with a divider of 1 the Math.Min leaves these
					// values unchanged.
					if ( m_logicType == N5102LogicType.LVDS )
					{
						if ( m_parallelSignalMapping == N5102ParallelSignalMapping.IQ_to_Complex_IF
							|| m_parallelSignalMapping == N5102ParallelSignalMapping.Real_IF_to_Real_IF )
							*max_rate = Math.Min( 400e6, 400e6 * m_clocksPerSample );
						else
							*max_rate = Math.Min( 200e6, 200e6 * m_clocksPerSample );
					}
					else
					{
						*max_rate = Math.Min( 150e6, 150e6 * m_clocksPerSample );
					}
				}
				else
				{
					*max_rate = 400e6;
					ASSERT( false );
				}
				return;
			}

			// Input limits: serial allows 400 MHz for LVDS and 150 MHz otherwise; parallel allows
			// 400 MHz for Real_IF_to_Real_IF and 200 MHz otherwise.
			switch ( m_portConfiguration )
			{
				case N5102PortConfiguration.Serial:
					*max_rate = ( m_logicType == N5102LogicType.LVDS ) ? 400e6 : 150e6;
					break;
				case N5102PortConfiguration.Parallel:
					*max_rate = ( m_parallelSignalMapping == N5102ParallelSignalMapping.Real_IF_to_Real_IF ) ? 400e6 : 200e6;
					break;
				default:
					*max_rate = 200e6;
					ASSERT( false );
					break;
			}
		}  // getClockRateLimits()
		#endregion // convert() and limitXXX() functions

	}  // class N5102Control
} // namespace
