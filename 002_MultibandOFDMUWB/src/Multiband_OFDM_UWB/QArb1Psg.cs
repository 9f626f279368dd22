/*
 * Presents an arbitrary waveform generator (AWG) and a signal generator as editable rows in a
 * property grid, reading and writing straight through to the arb and psg objects inherited from
 * Instruments. QArb1Psg marks both instruments as enabled, while SimulatedQArb1Psg sets up the
 * same pair marked as simulated and otherwise repeats the same members. Category names and
 * PropertyOrder values group and sort the rows through the PropertySorter type converter. Each
 * connection-specific property has a matching ShouldSerialize method keyed to the current
 * connection type, so PXI fields count only for a PXI link, host name and IP address only for LAN,
 * and GPIB fields only for GPIB.
 */
using System;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using System.Timers;

using Agilent.BasebandStudio.Framework;
using OrderedPropertyGrid;

namespace Multiband_OFDM_UWB
{
    /// <summary>
    /// Instruments object.
    /// </summary>
    [DefaultProperty("ArbModel")]
    [TypeConverter(typeof(OrderedPropertyGrid.PropertySorter))] // Orders Property grids using PropertyOrder attribute.
    public class QArb1Psg : Instruments
    {
        #region Constructor
        /// <summary>
        /// Only the AWG gets a fixed connection type here; psg.ConnectionType is not set, so it
        /// keeps whatever value psg already holds until PsgConnectionType changes it.
        /// </summary>
        public QArb1Psg()
        {
            arb.Model = "Agilent AWG - N6030A/N6031A";
            arb.ConnectionStatus = Instrument.ConnectionStatusType.Enabled;
            arb.ConnectionType = Instrument.ConnectionTypeType.PXI;
            psg.Model = "Agilent PSG - E8267C/D";
            psg.ConnectionStatus = Instrument.ConnectionStatusType.Enabled;
        }
        #endregion

        #region Instrument Model
        // ArbModel
        [RefreshProperties(RefreshProperties.Repaint)]
        [CategoryAttribute("1. Arbitrary Waveform Generator (AWG)"), OrderedPropertyGrid.PropertyOrder(1)]
        public string ArbModel
        {
            // Getter only, so the grid shows the model written by the constructor as a read-only
            // row.
            get
            {
                return arb.Model;
            }
        }
        // ArbConnectionStatus
        [RefreshProperties(RefreshProperties.Repaint)]
        [CategoryAttribute("1. Arbitrary Waveform Generator (AWG)"), OrderedPropertyGrid.PropertyOrder(2)]
        public Instrument.ConnectionStatusType ArbConnectionStatus
        {
            get
            {
                return arb.ConnectionStatus;
            }
        }
        // ArbConnectionType
        [RefreshProperties(RefreshProperties.Repaint)]
        [CategoryAttribute("1. Arbitrary Waveform Generator (AWG)"), OrderedPropertyGrid.PropertyOrder(3)]
        public Instrument.ConnectionTypeType ArbConnectionType
        {
            // Also read-only, and nothing in this class changes arb.ConnectionType after the
            // constructor sets PXI, so the three PXI ShouldSerialize checks below return true
            // unless other code changes it.
            get
            {
                return arb.ConnectionType;
            }
        }
        // ArbPxiBusNumber
        [CategoryAttribute("1. Arbitrary Waveform Generator (AWG)"), OrderedPropertyGrid.PropertyOrder(8)]
        public byte ArbPxiBusNumber
        {
            get
            {
                return arb.PxiBusNumber;
            }
            // Passed straight through with no range check, unlike the GPIB setters further down,
            // which clamp their values.
            set
            {
                arb.PxiBusNumber = value;
            }
        }
        /// <summary>
        /// ComponentModel finds this method by the ShouldSerialize-plus-property-name pattern; it
        /// reports the bus number as a value to persist only while the AWG connects over PXI.
        /// </summary>
        public bool ShouldSerializeArbPxiBusNumber()
        {
            if (arb.ConnectionType == Instrument.ConnectionTypeType.PXI)
                return true;
            else
                return false;
        }

        // ArbPxiDeviceNumber
        [CategoryAttribute("1. Arbitrary Waveform Generator (AWG)"), OrderedPropertyGrid.PropertyOrder(9)]
        public byte ArbPxiDeviceNumber
        {
            get
            {
                return arb.PxiDeviceNumber;
            }
            set
            {
                arb.PxiDeviceNumber = value;
            }
        }
        /// <summary>
        /// Same PXI test as ShouldSerializeArbPxiBusNumber, applied to the device number.
        /// </summary>
        public bool ShouldSerializeArbPxiDeviceNumber()
        {
            if (arb.ConnectionType == Instrument.ConnectionTypeType.PXI)
                return true;
            else
                return false;
        }

        // ArbPxiFunctionNumber
        [CategoryAttribute("1. Arbitrary Waveform Generator (AWG)"), OrderedPropertyGrid.PropertyOrder(10)]
        public byte ArbPxiFunctionNumber
        {
            get
            {
                return arb.PxiFunctionNumber;
            }
            set
            {
                arb.PxiFunctionNumber = value;
            }
        }
        /// <summary>
        /// Same PXI test again, for the function number.
        /// </summary>
        public bool ShouldSerializeArbPxiFunctionNumber()
        {
            if (arb.ConnectionType == Instrument.ConnectionTypeType.PXI)
                return true;
            else
                return false;
        }

        // PsgModel
        [CategoryAttribute("2. Signal Generator"), OrderedPropertyGrid.PropertyOrder(11)]
        public string PsgModel
        {
            get
            {
                return psg.Model;
            }
        }
        // PsgConnectionStatus
        [CategoryAttribute("2. Signal Generator"), OrderedPropertyGrid.PropertyOrder(12)]
        public Instrument.ConnectionStatusType PsgConnectionStatus
        {
            get
            {
                return psg.ConnectionStatus;
            }
        }
        // PsgConnectionType
        [RefreshProperties(RefreshProperties.Repaint)]
        [CategoryAttribute("2. Signal Generator"), OrderedPropertyGrid.PropertyOrder(13)]
        public Instrument.ConnectionTypeType2 PsgConnectionType
        {
            // ConnectionTypeType2 and ConnectionTypeType convert by a plain enum cast, which maps
            // by underlying integer, so matching members must share numeric values in both enums;
            // a value with no name in the target enum still casts without error.
            get
            {
                return (Instrument.ConnectionTypeType2)psg.ConnectionType;
            }
            // Changing this value changes which ShouldSerialize methods below return true (host
            // name and IP for LAN, board number and address for GPIB); the Repaint attribute makes
            // the grid redraw so those rows update.
            set
            {
                psg.ConnectionType = (Instrument.ConnectionTypeType)value;
            }
        }
        // PsgHostName
        [CategoryAttribute("2. Signal Generator"), OrderedPropertyGrid.PropertyOrder(14)]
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
        /// <summary>
        /// Host name counts as a value to persist only for a LAN connection.
        /// </summary>
        public bool ShouldSerializePsgHostName()
        {
            if (psg.ConnectionType == Instrument.ConnectionTypeType.LAN)
                return true;
            else
                return false;
        }
        // PsgIPAddress
        [CategoryAttribute("2. Signal Generator"), OrderedPropertyGrid.PropertyOrder(15)]
        public string PsgIPAddress
        {
            // IPEndPoint.ToString joins address and port with a colon; splitting on ':' and taking
            // element 0 returns only the address text, dropping the port.
            get
            {
                return Regex.Split(psg.Ep.ToString(), ":")[0];
            }
            // Accepts a bare address or address:port text, but any port typed here is dropped,
            // because only element 0 is parsed and the existing psg.Ep.Port is reused.
            set
            {
                // psg.Ep is replaced only after the address parses and the new IPEndPoint is
                // built; any exception, such as for unparsable text, is caught and ignored, so
                // psg.Ep keeps its previous value and the user sees no message.
                try
                {
                    psg.Ep = new IPEndPoint(IPAddress.Parse(Regex.Split(value, ":")[0]) as IPAddress, psg.Ep.Port);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// IP address counts as a value to persist only for a LAN connection, like the host name.
        /// </summary>
        public bool ShouldSerializePsgIPAddress()
        {
            if (psg.ConnectionType == Instrument.ConnectionTypeType.LAN)
                return true;
            else
                return false;
        }

        // PsgGpibBoardNumber
        [CategoryAttribute("2. Signal Generator"), OrderedPropertyGrid.PropertyOrder(16)]
        public byte PsgGpibBoardNumber
        {
            get
            {
                return psg.GpibBoardNumber;
            }
            set
            {
                // Clamps rather than rejects: any value above 8 is stored as 8, so entering 12
                // leaves a board number of 8, while 0 through 8 pass unchanged.
                if (value > 8)
                {
                    psg.GpibBoardNumber = 8;
                }
                else
                {
                    psg.GpibBoardNumber = value;
                }
            }
        }
        /// <summary>
        /// Board number counts as a value to persist only while the signal generator uses GPIB.
        /// </summary>
        public bool ShouldSerializePsgGpibBoardNumber()
        {
            if (psg.ConnectionType == Instrument.ConnectionTypeType.GPIB)
                return true;
            else
                return false;
        }

        // PsgGpibAddress
        [CategoryAttribute("2. Signal Generator"), OrderedPropertyGrid.PropertyOrder(17)]
        public byte PsgGpibAddress
        {
            get
            {
                return psg.GpibAddress;
            }
            set
            {
                // Same clamping with an upper limit of 30: entering 31 stores 30, and 0 through 30
                // are stored as given.
                if (value > 30)
                {
                    psg.GpibAddress = 30;
                }
                else
                {
                    psg.GpibAddress = value;
                }
            }
        }
        /// <summary>
        /// Same GPIB test as ShouldSerializePsgGpibBoardNumber, applied to the address.
        /// </summary>
        public bool ShouldSerializePsgGpibAddress()
        {
            if (psg.ConnectionType == Instrument.ConnectionTypeType.GPIB)
                return true;
            else
                return false;
        }

        #endregion
    }
    /// <summary>
    /// Simulated instruments object.
    /// </summary>
    [DefaultProperty("ArbModel")]
    [TypeConverter(typeof(OrderedPropertyGrid.PropertySorter))] // Orders Property grids using PropertyOrder attribute.
    public class SimulatedQArb1Psg : Instruments
    {
        #region Constructor
        /// <summary>
        /// Same setup as the QArb1Psg constructor, except that both instruments are marked
        /// Simulated instead of Enabled; the signal generator's connection type is again left
        /// unset.
        /// </summary>
        public SimulatedQArb1Psg()
        {
            arb.Model = "Agilent AWG - N6030A/N6031A";
            arb.ConnectionStatus = Instrument.ConnectionStatusType.Simulated;
            arb.ConnectionType = Instrument.ConnectionTypeType.PXI;
            psg.Model = "Agilent PSG - E8267C/D";
            psg.ConnectionStatus = Instrument.ConnectionStatusType.Simulated;
        }
        #endregion

        #region Instrument Model
        // ArbModel
        [CategoryAttribute("1. Arbitrary Waveform Generator (AWG)"), OrderedPropertyGrid.PropertyOrder(1)]
        public string ArbModel
        {
            // Unlike QArb1Psg, ArbModel and ArbConnectionStatus here carry no RefreshProperties
            // attribute; the remaining members match QArb1Psg one for one.
            get
            {
                return arb.Model;
            }
        }
        // ArbConnectionStatus
        [CategoryAttribute("1. Arbitrary Waveform Generator (AWG)"), OrderedPropertyGrid.PropertyOrder(2)]
        public Instrument.ConnectionStatusType ArbConnectionStatus
        {
            get
            {
                return arb.ConnectionStatus;
            }
        }
        // ArbConnectionType
        [RefreshProperties(RefreshProperties.Repaint)]
        [CategoryAttribute("1. Arbitrary Waveform Generator (AWG)"), OrderedPropertyGrid.PropertyOrder(3)]
        public Instrument.ConnectionTypeType ArbConnectionType
        {
            get
            {
                return arb.ConnectionType;
            }
        }
        // ArbPxiBusNumber
        [CategoryAttribute("1. Arbitrary Waveform Generator (AWG)"), OrderedPropertyGrid.PropertyOrder(8)]
        public byte ArbPxiBusNumber
        {
            get
            {
                return arb.PxiBusNumber;
            }
            set
            {
                arb.PxiBusNumber = value;
            }
        }
        public bool ShouldSerializeArbPxiBusNumber()
        {
            if (arb.ConnectionType == Instrument.ConnectionTypeType.PXI)
                return true;
            else
                return false;
        }

        // ArbPxiDeviceNumber
        [CategoryAttribute("1. Arbitrary Waveform Generator (AWG)"), OrderedPropertyGrid.PropertyOrder(9)]
        public byte ArbPxiDeviceNumber
        {
            get
            {
                return arb.PxiDeviceNumber;
            }
            set
            {
                arb.PxiDeviceNumber = value;
            }
        }
        public bool ShouldSerializeArbPxiDeviceNumber()
        {
            if (arb.ConnectionType == Instrument.ConnectionTypeType.PXI)
                return true;
            else
                return false;
        }

        // ArbPxiFunctionNumber
        [CategoryAttribute("1. Arbitrary Waveform Generator (AWG)"), OrderedPropertyGrid.PropertyOrder(10)]
        public byte ArbPxiFunctionNumber
        {
            get
            {
                return arb.PxiFunctionNumber;
            }
            set
            {
                arb.PxiFunctionNumber = value;
            }
        }
        public bool ShouldSerializeArbPxiFunctionNumber()
        {
            if (arb.ConnectionType == Instrument.ConnectionTypeType.PXI)
                return true;
            else
                return false;
        }

        // PsgModel
        [CategoryAttribute("2. Signal Generator"), OrderedPropertyGrid.PropertyOrder(11)]
        public string PsgModel
        {
            get
            {
                return psg.Model;
            }
        }
        // PsgConnectionStatus
        [CategoryAttribute("2. Signal Generator"), OrderedPropertyGrid.PropertyOrder(12)]
        public Instrument.ConnectionStatusType PsgConnectionStatus
        {
            get
            {
                return psg.ConnectionStatus;
            }
        }
        // PsgConnectionType
        [RefreshProperties(RefreshProperties.Repaint)]
        [CategoryAttribute("2. Signal Generator"), OrderedPropertyGrid.PropertyOrder(13)]
        public Instrument.ConnectionTypeType2 PsgConnectionType
        {
            get
            {
                return (Instrument.ConnectionTypeType2)psg.ConnectionType;
            }
            set
            {
                // Same integer-based enum cast as QArb1Psg.PsgConnectionType, so the two enums
                // must keep matching values here too.
                psg.ConnectionType = (Instrument.ConnectionTypeType) value;
            }
        }
        // PsgHostName
        [CategoryAttribute("2. Signal Generator"), OrderedPropertyGrid.PropertyOrder(14)]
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
            if (psg.ConnectionType == Instrument.ConnectionTypeType.LAN)
                return true;
            else
                return false;
        }
        // PsgIPAddress
        [CategoryAttribute("2. Signal Generator"), OrderedPropertyGrid.PropertyOrder(15)]
        public string PsgIPAddress
        {
            get
            {
                return Regex.Split(psg.Ep.ToString(), ":")[0];
            }
            set
            {
                try
                {
                    // As in QArb1Psg, only the text before the first colon is parsed, the current
                    // port is kept, and a failed parse leaves psg.Ep unchanged.
                    psg.Ep = new IPEndPoint(IPAddress.Parse(Regex.Split(value, ":")[0]) as IPAddress, psg.Ep.Port);
                }
                catch (Exception)
                {
                }
            }
        }
        public bool ShouldSerializePsgIPAddress()
        {
            if (psg.ConnectionType == Instrument.ConnectionTypeType.LAN)
                return true;
            else
                return false;
        }

        // PsgGpibBoardNumber
        [CategoryAttribute("2. Signal Generator"), OrderedPropertyGrid.PropertyOrder(16)]
        public byte PsgGpibBoardNumber
        {
            get
            {
                return psg.GpibBoardNumber;
            }
            set
            {
                // Values above 8 are stored as 8, as in QArb1Psg.
                if (value > 8)
                {
                    psg.GpibBoardNumber = 8;
                }
                else
                {
                    psg.GpibBoardNumber = value;
                }
            }
        }
        public bool ShouldSerializePsgGpibBoardNumber()
        {
            if (psg.ConnectionType == Instrument.ConnectionTypeType.GPIB)
                return true;
            else
                return false;
        }

        // PsgGpibAddress
        [CategoryAttribute("2. Signal Generator"), OrderedPropertyGrid.PropertyOrder(17)]
        public byte PsgGpibAddress
        {
            get
            {
                return psg.GpibAddress;
            }
            set
            {
                // Values above 30 are stored as 30, as in QArb1Psg.
                if (value > 30)
                {
                    psg.GpibAddress = 30;
                }
                else
                {
                    psg.GpibAddress = value;
                }
            }
        }
        public bool ShouldSerializePsgGpibAddress()
        {
            if (psg.ConnectionType == Instrument.ConnectionTypeType.GPIB)
                return true;
            else
                return false;
        }

        #endregion
    }
}
