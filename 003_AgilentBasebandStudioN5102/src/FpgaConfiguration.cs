using System;


using System.IO;

using System.Reflection;

using System.ComponentModel;

using CustomPropertyGrid;



namespace Agilent.BasebandStudio.N5102
{
    /// <summary>

    /// Attributes used to set up the globalization of the properties displayed in the GUI

    /// The property name is converted through the resource table while creating property grid to get the display name

    /// The description attribute is used to set the tool tips for the control in the GUI.

    /// </summary>

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]

    public class GlobalizedPropertyAttribute : System.Attribute

    {

        private string resourceName = "";

        private string resourceDescription = "";

        private string resourceTable = "";



        /// <summary>

        /// Constructor that takes as its argument the name of the field the UITypeEditor is editing.

        /// </summary>

        /// <param name="name">The name of the field that is using the UITypeEditor.</param>

        public GlobalizedPropertyAttribute(string name)

        {

            resourceName = name;

        }



        /// <summary>

        /// Name of the field.

        /// </summary>

        public string Name

        {

            get { return resourceName; }

            set { resourceName = value; }

        }



        /// <summary>

        /// Description of the field.

        /// </summary>

        public string Description

        {

            get { return resourceDescription; }

            set { resourceDescription = value; }

        }



        /// <summary>

        /// Name of the resource table.

        /// </summary>

        public string Table

        {

            get { return resourceTable; }

            set { resourceTable = value; }

        }

    }





    /// <summary>

    /// Attributs used to set up the varaiable and property and their descriptions.

    /// </summary>

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]

    public class CustomNameAttribute : System.Attribute

    {

        private string customName = "";



        /// <summary>

        /// Constructor that takes as its argument the name of the property

        /// </summary>

        /// <param name="name">The name of the property</param>

        public CustomNameAttribute(string name)

        {

            customName = name;

        }



        /// <summary>

        /// Custom Name.

        /// </summary>

        public string Name

        {

            get { return customName; }

            set { customName = value; }

        }

    }





    /// <summary>

    /// Globalized Type Convertor for clock phase

    /// </summary>

    public class ClockPhaseType : TypeConverter
    {

        /// <summary>

        /// Revert the available clock phases as a standard set

        /// </summary>

        /// <param name="context"> Context object </param>

        /// <returns> Clock Phase settings </returns>

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)

        {

            ClockPhaseEnum[] values = new ClockPhaseEnum[] { ClockPhaseEnum._0, ClockPhaseEnum._90, ClockPhaseEnum._180, ClockPhaseEnum._270 };

            TypeConverter.StandardValuesCollection retVal = new StandardValuesCollection(values);

            return retVal;



        }



        /// <summary>

        /// Get Standard values supported method.

        /// </summary>

        /// <param name="context"> Type Context object </param>

        /// <returns> True always. </returns>

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)

        {

            return true;

        }



        /// <summary>

        /// Get Standard values exclusive method

        /// </summary>

        /// <param name="context"> Type Context object </param>

        /// <returns> True always </returns>

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)

        {

            return true;

        }



        /// <summary>

        /// Can convert from method

        /// </summary>

        /// <param name="context"> context object </param>

        /// <param name="sourceType"> Input type </param>

        /// <returns> True if input type convertable </returns>

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)

        {



            if (sourceType == typeof(string))
            {

                return true;

            }



            return base.CanConvertFrom(context, sourceType);

        }



        /// <summary>

        /// Can convert to method

        /// </summary>

        /// <param name="context">Context Object</param>

        /// <param name="destinationType">Input convert type</param>

        /// <returns>True if conversion possible.</returns>

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)

        {



            if (destinationType == typeof(string))
            {

                return true;

            }



            return base.CanConvertTo(context, destinationType);

        }



        /// <summary>

        /// Convert from method

        /// </summary>

        /// <param name="context">Context object</param>

        /// <param name="culture">Type culture</param>

        /// <param name="value">Input value</param>

        /// <returns>Conversion </returns>

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {



            if (value is string)
            {

                string theValue = ((string)value).Trim().ToUpper();

                ClockPhaseEnum retVal;



                int pos270 = theValue.IndexOf("270", 0, theValue.Length);

                int pos90 = theValue.IndexOf("90", 0, theValue.Length);

                int pos180 = theValue.IndexOf("180", 0, theValue.Length);



                if (pos90 > -1)
                {

                    retVal = ClockPhaseEnum._90;

                }

                else if (pos180 > -1)
                {

                    retVal = ClockPhaseEnum._180;

                }

                else if (pos270 > -1)
                {

                    retVal = ClockPhaseEnum._270;

                }

                else
                {

                    retVal = ClockPhaseEnum._0;

                }



                return retVal;

            }



            return base.ConvertFrom(context, culture, value);

        }



        /// <summary>

        /// Convert to method

        /// </summary>

        /// <param name="context">Context object</param>

        /// <param name="culture">Type culture</param>

        /// <param name="value">Input value object</param>

        /// <param name="destinationType">Convert type</param>

        /// <returns>Output value as another type</returns>

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {



            if (destinationType == typeof(string))
            {

                string retVal;



                ClockPhaseEnum cps = (ClockPhaseEnum)value;



                switch (cps)
                {

                    case ClockPhaseEnum._0:

                        retVal = "0";

                        break;

                    case ClockPhaseEnum._90:

                        retVal = "90";

                        break;

                    case ClockPhaseEnum._180:

                        retVal = "180";

                        break;

                    case ClockPhaseEnum._270:

                        retVal = "270";

                        break;

                    default:

                        retVal = "NA";

                        break;

                }



                retVal += " degrees";



                return retVal;

            }



            return base.ConvertTo(context, culture, value, destinationType);

        }

    }



    public class CPS_TypeConverter : TypeConverter
    {



        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {

            ClocksPerSampleEnum[] values = new ClocksPerSampleEnum[] { ClocksPerSampleEnum.One, ClocksPerSampleEnum.Two, ClocksPerSampleEnum.Four };

            TypeConverter.StandardValuesCollection retVal = new StandardValuesCollection(values);

            return retVal;



        }



        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {

            return true;

        }



        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {

            return true;

        }



        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {



            if (sourceType == typeof(string))
            {

                return true;

            }



            return base.CanConvertFrom(context, sourceType);

        }



        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {



            if (destinationType == typeof(string))
            {

                return true;

            }



            return base.CanConvertTo(context, destinationType);

        }



        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {



            if (value is string)
            {

                string theValue = ((string)value).Trim().ToUpper();

                ClocksPerSampleEnum retVal;



                int pos1 = theValue.IndexOf("1", 0, theValue.Length);

                int pos2 = theValue.IndexOf("2", 0, theValue.Length);

                int pos4 = theValue.IndexOf("4", 0, theValue.Length);



                if (pos1 > -1)
                {

                    retVal = ClocksPerSampleEnum.One;

                }

                else if (pos2 > -1)
                {

                    retVal = ClocksPerSampleEnum.Two;

                }

                else if (pos4 > -1)
                {

                    retVal = ClocksPerSampleEnum.Four;

                }

                else
                {

                    throw new System.Exception("Failed to convert from string to clocks per sample.");

                }



                return retVal;

            }



            return base.ConvertFrom(context, culture, value);

        }



        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {



            if (destinationType == typeof(string))
            {

                string retVal;



                ClocksPerSampleEnum cps = (ClocksPerSampleEnum)value;



                switch (cps)
                {

                    case ClocksPerSampleEnum.One:

                        retVal = "1";

                        break;

                    case ClocksPerSampleEnum.Two:

                        retVal = "2";

                        break;

                    case ClocksPerSampleEnum.Four:

                        retVal = "4";

                        break;

                    default:

                        retVal = "NA";

                        break;

                }



                return retVal;

            }



            return base.ConvertTo(context, culture, value, destinationType);

        }

    }



    public class DegreeTypeConverter : TypeConverter
    {



        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {



            if (sourceType == typeof(string))
            {

                return true;

            }



            return base.CanConvertFrom(context, sourceType);

        }



        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {



            if (destinationType == typeof(string))
            {

                return true;

            }



            return base.CanConvertTo(context, destinationType);

        }



        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {



            if (value is string)
            {

                string theValue = ((string)value).Trim().ToUpper();

                double retVal;



                // strip away the string "DEG"

                int icount = theValue.IndexOf("DEG", 0, theValue.Length);

                if (icount > -1)
                {

                    theValue = theValue.Substring(0, theValue.Length - (theValue.Length - icount));

                }



                // convert to double

                try
                {

                    retVal = System.Convert.ToDouble(theValue);

                }

                catch (System.Exception)
                {

                    throw new System.Exception("Failed to convert the string to a percentage.");

                }



                return retVal;

            }



            return base.ConvertFrom(context, culture, value);

        }



        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {



            if (destinationType == typeof(string))
            {

                string retVal;

                double db = (double)value;

                retVal = string.Format("{0:S} Degrees", db.ToString());

                return retVal;

            }



            return base.ConvertTo(context, culture, value, destinationType);

        }

    }



    /// <summary>

    /// Class used to override the GetProperties method of the className to filter 

    /// the property list and create localizable the property names

    /// </summary>

    public class CustomizedObject : ICustomTypeDescriptor
    {

        private PropertyDescriptorCollection globalizedProps;

        private string globalizedExclusionList;



        /// <summary>

        /// Constructor to initialize the exclusion list

        /// </summary>

        /// <param name="list">Exclusion list</param>

        public CustomizedObject(string list)
        {

            globalizedExclusionList = list;

        }



        /// <summary>

        /// Implementation of ICustomerTypeDescriptor Interface GetClassName Method

        /// </summary>

        /// <returns>the class name from using TypeDescriptor Object</returns>

        public string GetClassName()
        {

            return TypeDescriptor.GetClassName(this, true);

        }



        /// <summary>

        /// Custom Type Descriptor Get Attributes method.

        /// </summary>

        /// <returns>Attribute Collection</returns>

        public AttributeCollection GetAttributes()
        {

            return TypeDescriptor.GetAttributes(this, true);

        }



        /// <summary>

        /// Custom type Descriptor get component name method

        /// </summary>

        public string GetComponentName()
        {

            return TypeDescriptor.GetComponentName(this, true);

        }



        /// <summary>

        /// Custom Type Descriptor get converter method

        /// </summary>

        /// <returns>Type converter </returns>

        public TypeConverter GetConverter()
        {

            return TypeDescriptor.GetConverter(this, true);

        }



        /// <summary>

        /// Custom Type Descripor get default event method.

        /// </summary>

        public EventDescriptor GetDefaultEvent()
        {

            return TypeDescriptor.GetDefaultEvent(this, true);

        }



        /// <summary>

        /// Custom Type Descriptor get default property method.

        /// </summary>

        public PropertyDescriptor GetDefaultProperty()
        {

            return TypeDescriptor.GetDefaultProperty(this, true);

        }



        /// <summary>

        /// Custom Type descriptor get editor method.

        /// </summary>

        public object GetEditor(Type editorBaseType)
        {

            return TypeDescriptor.GetEditor(this, editorBaseType, true);

        }



        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {

            return TypeDescriptor.GetEvents(this, attributes, true);

        }



        public EventDescriptorCollection GetEvents()
        {

            return TypeDescriptor.GetEvents(this, true);

        }



        /// <summary>

        /// Method to add globalized property descriptor and create collection

        /// </summary>

        /// <param name="baseProps">base PropertyDescriptor Collection</param>

        private void AddPropertyDescriptor(PropertyDescriptorCollection baseProps)
        {

            globalizedProps = new PropertyDescriptorCollection(null);



            // Create globalized property for all exposed properties except those 

            //   specified in the exclusion list.

            foreach (PropertyDescriptor element in baseProps)
            {

                // Entry to filter the properties to be exposed in the property sheet

                if (!System.Text.RegularExpressions.Regex.IsMatch(globalizedExclusionList, @"\b" + System.Text.RegularExpressions.Regex.Escape(element.DisplayName) + @"\b"))
                {

                    globalizedProps.Add(new CustomPropertyDescriptor(element));

                }



            }



        }



        /// <summary>

        /// get the property collection

        /// </summary>

        public PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
        {

            if (globalizedProps == null)
            {

                PropertyDescriptorCollection baseProps = TypeDescriptor.GetProperties(this, attributes, true);

                this.AddPropertyDescriptor(baseProps);

            }

            return globalizedProps;

        }



        /// <summary>

        /// unfiltered prop collection

        /// </summary>

        public PropertyDescriptorCollection GetProperties()
        {



            if (globalizedProps == null)
            {

                PropertyDescriptorCollection baseProps = TypeDescriptor.GetProperties(this, true);

                this.AddPropertyDescriptor(baseProps);

            }

            return globalizedProps;

        }



        /// <summary>

        /// Property Owner

        /// </summary>

        public object GetPropertyOwner(PropertyDescriptor pd)
        {

            return this;

        }

    }



    /// <summary>

    /// Struct to store FPGA build details.

    /// </summary>

    public struct VersionDetails
    {

        // constructor

        /// <summary>

        /// Initializes an instance of the VersionDetails class.

        /// </summary>

        /// <param name="ver">FPGA build version.</param>

        /// <param name="d">FPGA build date.</param>

        /// <param name="t">FPGA build time</param>

        /// <param name="c">FPGA build check sum</param>

        public VersionDetails(ushort ver, ushort d, ushort t, ushort c)
        {

            this.version = ver;

            this.date = d;

            this.time = t;

            this.cs = c;

        }

        /// <summary>

        /// FPGA build version.

        /// </summary>

        public ushort version;

        /// <summary>

        /// FPGA build date.

        /// </summary>

        public ushort date;

        /// <summary>

        /// FPGA build time.

        /// </summary>

        public ushort time;

        /// <summary>

        /// FPGA build check sum.

        /// </summary>

        public ushort cs;



    }



    /// <summary>

    /// Struct to store the registers to be written to for configuring the FPGA.

    /// </summary>

    public struct FpgaConfigRegisters
    {

        // constructor



        /// <summary>

        /// Initializes an instance of the FpgaConfigRegisters class.

        /// </summary>

        /// <param name="pBit">Register bit to be written to reset the fpga</param>

        /// <param name="triBit">Register bit to be written to tristate the fpga</param>

        /// <param name="dBit">Register bit that is written to when the fpga is finished loading</param>

        /// <param name="iBit">Register bit that is written to when the fpga is ready for data load</param>

        public FpgaConfigRegisters(ushort pBit, ushort triBit, ushort dBit, ushort iBit)
        {

            this.prog_b_bit = pBit;

            this.tristate_bit = triBit;

            this.done_bit = dBit;

            this.init_b_bit = iBit;

        }

        /// <summary>

        /// Register bit to be written to reset the fpga.

        /// </summary>

        public ushort prog_b_bit;



        /// <summary>

        /// Register bit to be written to tristate the fpga.

        /// </summary>

        public ushort tristate_bit;



        /// <summary>

        /// Register bit that is written to when the fpga is finished loading.

        /// </summary>

        public ushort done_bit;



        /// <summary>

        /// Register bit that is written to when the fpga is ready for data load.

        /// </summary>

        public ushort init_b_bit;

    }



    /// <summary>

    /// Class used to store the registers to be written to for configuring the PROM with the FPGA.

    /// </summary>

    public class PromConfigInfo
    {

        // Constructor



        /// <summary>

        /// Initializes an instance of the PromConfigInfo class.

        /// </summary>

        /// <param name="jtag">The Fpga number in the JTAG Chain reference table..</param>

        /// <param name="fn"> The FPGA file to be written to the PROM.</param>

        /// <param name="fo"> The offset for the data in the prom. used to configure the state machine.</param>

        public unsafe PromConfigInfo(int jtag, char* fn, uint fo)
        {

            jtag_position = jtag;

            file_name = fn;

            file_offset = fo;

        }

        /// <summary>

        /// JTAG Chain Position of the FPGA being configured.

        /// </summary>

        public int jtag_position;
        

        /// <summary>

        /// File that is written to to prom

        /// </summary>

        public unsafe char* file_name;

        /// <summary>

        /// The offset for the data in the prom. used to configure the state machine.

        /// </summary>

        public uint file_offset;

    }



    public struct StatusRegisterInfo
    {

        // constructor



        /// <summary>

        /// Initializes an instance of the StatusRegisterInfo Class.

        /// </summary>

        public StatusRegisterInfo(bool b, uint id, string msg)
        {

            this.report_to_host = b;

            this.msg_id = id;

            this.msg_string = msg;

        }

        public bool report_to_host;



        // UI enum value denoting the severity of this message

        // (PMESSAGE_SEVERITY means use the default severity)

        public uint msg_id;



        // may be NULL or "" to use the default message

        public string msg_string;

    }

    

    public partial class DigBus_Device
    {



        #region Hardware SSIO Register Defenitions

        

        // SSIO register addresses...



        private const ushort FPGA_VERSION_REG = 3;             // FPGA design version (major version at msb, minor at lsb)

        private const ushort FPGA_DATE_REG = 4;                // FPGA build date

        private const ushort FPGA_TIME_REG = 5;                // FPGA build time

        private const ushort FPGA_CHECKSUM_REG = 6;            // FPGA checksum



        // This register can be used to control a PnP device that is able to reconfigure itself via JTAG

        private const ushort WRITE_FPGA_CONFIG_REG = 10;

        private const ushort READ_FPGA_CONFIG_REG = 11;



        private const ushort DigBus_JTAG_PORT = 12;



        private const ushort DigBus_JTAG_TDI_BIT = 0x0004;

        private const ushort DigBus_JTAG_TMS_BIT = 0x0002;

        private const ushort DigBus_JTAG_TCK_BIT = 0x0001;

        private const ushort DigBus_JTAG_ENABLE_BIT = 0x0010;



        private const ushort DigBus_JTAG_TDO = 13;

        private const ushort DigBus_JTAG_TDO_BIT = 0x0001;



        private const int DEFAULT_REG_LENGTH = 16;

        private const int DEFAULT_DCM_OFFSET = -45;



        private Verbose_Debug m_debugPrint;





        #endregion

        public void ASSERT(bool b)
        {

            if (!b)

                throw new System.Exception("ASSERT called in DigBus_Device class");

        }



        internal void debug_print(string s)
        {

        }

        #region Globals



        private System.IO.Stream m_fpgaStream;

        private long m_bytes_to_write;

        private const uint MAX_SERIAL_WRITE_BYTES = 8 * 1024;

        private byte[] m_buffer;



        private ushort m_chunk_size;

        // Specifying a PnP device allows us to talk to a SSIO card over Daughtercard Control Serial Bus

        // this means we change the register address, and the chip select signals prior to every register 

        // read and write that we perform.  This isn't needed at all if the device is embedded in the SSIO

        // card, so we don't check for that ourselves.

        private bool m_pnp_device;

        private ushort m_device_hw_id;

        private int m_num_fpgas;

        private PromConfigInfo[] m_prom_info;



        // SSIO FPGA Status Register and associated data (general across boards)

        private int m_num_status_bits;

        private StatusRegisterInfo[] m_status_info;



        // General properties available for every board (PS, SM210, SM520, ARB5, etc.)

        // Those that are changeable to have a get/set procedure and button to change them

        // Those that are not changeable only have a get procedure and a text box to display them

        protected FpgaConfigInfo[] m_fpga_info;



        private bool m_device_connected;

        private int m_device_mode;

        private int m_dcm_offset;

        private int m_blankStatus;

        private bool m_pendingFlag;



        private FpgaConfigRegisters[] m_fpga_config_registers = new FpgaConfigRegisters[3];



        protected static bool m_locked;



        protected SSIO_HwDriver pSSIO_driver;



        #endregion



        /// <summary>

        /// Constructor for the DigBus_Device class

        /// </summary>

        /// <param name="is_plug_n_play">

        /// If set to true, this device will communicate with the host computer through the SSIO bus (using a hardware id to distinguish it).

        /// If set to false, this device will communicate with the host computer directly via SSIO serial commands.

        /// </param>

        /// <param name="hw_id"> Hardware ID of this device (bits 23-8). This is stored in the PnP device SSIO configuration registers. </param>

        /// <param name="num_fpgas"> Number of FPGA's that reside on this device. Can generally be obtained via implementation of baseboard specific FPGA database </param>

        /// <param name="fpga_database"> Pointer to array of FPGA information (file to be loaded, etc.) </param>

        /// <param name="prom_database"> Pointer to array of PROM information (file to be loaded, etc.) </param>

        /// <param name="num_status_bits"> Number of status (error) bits that reside on this device. </param>

        /// <param name="status_database"> Pointer to array of status register bit information (error messages, etc.) </param>

        /// <param name="baseAddress"> SSIO Base Address </param>

        public DigBus_Device(bool is_plug_n_play, ushort hw_id, int num_fpgas, FpgaConfigInfo[] fpga_database, PromConfigInfo[] prom_database,
                             int num_status_bits, StatusRegisterInfo[] status_database, ushort baseAddress)
        {



            m_device_connected = false;



            m_pnp_device = is_plug_n_play;

            m_device_hw_id = hw_id;

            m_num_fpgas = num_fpgas;

            m_device_mode = 0;



            m_fpga_info = fpga_database;

            m_prom_info = prom_database;

            m_dcm_offset = DEFAULT_DCM_OFFSET;



            m_num_status_bits = num_status_bits;

            m_status_info = status_database;



            m_blankStatus = 0;

            m_pendingFlag = false;



            init_fpga_config_regs();

            pSSIO_driver = new SSIO_HwDriver(baseAddress);



        }



        /// <summary>

        /// The N5101 Session to SSIO card.

        /// </summary>

        public Agilent.BasebandStudio.N5101A.N5101ASession Session
        {

            get
            {

                if (pSSIO_driver.Session == null || !pSSIO_driver.Session.IsOpen)
                {

                    throw new ApplicationException("N5101A session is not open.");

                }

                return pSSIO_driver.Session;

            }



            set
            {

                pSSIO_driver.Session = value;

            }

        }



        /// <summary>

        /// This function is used to blank the Status bits in the Status Report routine. If any setting is changed that 

        /// will fire off new Status bits, call this function with True.

        /// If we are now done setting parameters, then call this function with False.

        /// This routine can be called multiple times by different routines. It is handled in a "stack-like" structure, so that,given that the initial 

        /// state of the Status Report is blanked, at each call to the routine it will increment or decrement the blanking status flag.

        /// If the user calls with true,true,false.. then the status bits will remain blanked out. This would happen, for instance, if some 

        /// UI routine changed a setting (blanked the flag), 

        /// but then changed another setting that needed to re-blank the flag (calling with True again, incrementing again), and then when done, call it with false,

        /// returning at the status report state.

        /// </summary>

        /// <param name="blank"> True to don't report the status bits, False to report them. </param>

        public void blankStatus(bool blank)
        {

            m_blankStatus += blank ? 1 : -1;



            if (m_blankStatus < 0)
            {

                m_blankStatus = 0;              //reset it so that it can possibly recover on true.

                ASSERT(false);

            }



            doBlanking();

        }



        public virtual void doBlanking()
        {

            // for future use... things like teal signal status lights or other implementation-dependent stuff

            // will go here.

            // right now, this is generalized as "PendingFlag" since this may also be used elsewhere

            // but "Blanking upon change" only appies to the status report.

        }



        public void setPendingFlag(bool blank)
        {

            // for future use. setPendingFlag can be used to light a little

            // "Pending Changes" light once a setting has been changed, but not yet applied.

            // That way users will know they need to press apply to make the change take effect

            // hooks for this will go in doBlanking()...



            m_pendingFlag = blank;

            doBlanking();

        }



        /// <summary>

        /// This is the method we use to talk to the SSIO card.

        /// </summary>

        /// <param name="chipSelect"> Chip select number of the FPGA we are communicating with. </param>

        /// <param name="pageSelect"> Page on the FPGA we want to talk to. </param>

        /// <param name="regLength"> Register length we want to use. </param>

        private void setupSsioComms(int chipSelect, uint pageSelect, uint regLength)
        {

            pSSIO_driver.reset();

            pSSIO_driver.select_device(chipSelect);

            pSSIO_driver.set_register_length(regLength);

            pSSIO_driver.select_page(pageSelect);

        }



        /// <summary>

        /// Checks to see if the currently loaded FPGA version is know by the current 

        /// ACD5xx driver or not

        /// </summary>

        /// <param name="fpga_id"> the FPGA with which the check is to be done</param>

        /// <param name="details"> FPGA version details </param>

        /// <returns> bool denoting whether FPGA is from a known list </returns>

        unsafe public bool isValidFpga(int fpga_id, VersionDetails* details)
        {

            int i;



            for (i = 0; i < m_fpga_info[fpga_id].num_versions; i++)
            {

                if ((*details).version == m_fpga_info[fpga_id].versions[i].version &&
                    (*details).date == m_fpga_info[fpga_id].versions[i].date &&
                    (*details).time == m_fpga_info[fpga_id].versions[i].time &&
                    (*details).cs == m_fpga_info[fpga_id].versions[i].cs)
                    return true;

            }



            debug_print("Unrecognized SSIO FPGA:");

            debug_print(string.Format("Found (version, date, time, sumcheck): {0:X}, {1:X}, {2:X}, {3:X}", (*details).version, (*details).date, (*details).time, (*details).cs));

            return false;

        }



        /// <summary>

        /// Write a 32-bit value to a register, for targeting a particular FPGA chip.

        /// </summary>

        /// <param name="fpga_id"> FPGA Chip to target. </param>

        /// <param name="page"> Register page on the FPGA. </param>

        /// <param name="reg_length"> Register length on the FPGA. </param>

        /// <param name="reg_addr"> Register address on the FPGA. </param>

        /// <param name="val"> Value to write. </param>

        public void write(ushort fpga_id, ushort page, ushort reg_length, ushort reg_addr, uint val)
        {


            if (fpga_id >= m_num_fpgas)
            {

                ASSERT(false);

                return;

            }



            m_locked = true;

            this.setupSsioComms(m_fpga_info[fpga_id].SSIO_chip_select, page, reg_length);

            int status = pSSIO_driver.register_write(reg_addr, val);

            m_locked = false;

            if (status != 0) throw new System.Exception("Error writing the register: " + status.ToString());

            debug_print(string.Format("write reg({0:G}, {1:G}, {2:G}, {3:X}) <= {4:G}", m_fpga_info[fpga_id].SSIO_chip_select, page, reg_length, reg_addr, val));

        }



        /// <summary>

        /// Read a 32-bit value from a register, for targeting a particular FPGA chip.

        /// </summary>

        /// <param name="fpga_id"> FPGA Chip to target. </param>

        /// <param name="page"> Register page on the FPGA. </param>

        /// <param name="reg_length"> Register length on the FPGA. </param>

        /// <param name="reg_addr"> Register address on the FPGA. </param>

        /// <param name="val"> Returned value. </param>

        unsafe public void read(ushort fpga_id, ushort page, ushort reg_length, ushort reg_addr, uint* val)
        {

            if (fpga_id >= m_num_fpgas)
            {

                ASSERT(false);

                return;

            }



            m_locked = true;

            this.setupSsioComms(m_fpga_info[fpga_id].SSIO_chip_select, page, reg_length);

            int status = pSSIO_driver.register_read(reg_addr, val);

            m_locked = false;



            System.Console.WriteLine("HandleError: " + status.ToString());



            if (status != 0) throw new System.Exception("Error reading the register: " + status.ToString());



            debug_print(string.Format("read reg({0:G}, {1:G}, {2:G}, {3:X}) => {4:G}", m_fpga_info[fpga_id].SSIO_chip_select, page, reg_length, reg_addr, *val));

        }



        private void handleError(int error)
        {

            switch (error)
            {

                case (int)CommandErrorCode.NO_ERROR:

                    break;

                case (int)CommandErrorCode.BAD_RESPONSE:

                    IsConnected(true);

                    System.Console.WriteLine("SSIO error: Read timed out.");

                    break;

                case (int)CommandErrorCode.DCSB_TIMEOUT:

                    break;

                case (int)CommandErrorCode.PENDING_OP:

                    break;

            }

        }



        /// <summary>

        /// Write a byte to SSIO card GPIB.

        /// </summary>

        /// <param name="output">Byte value to write.</param>

        /// <param name="lsb_first">Set this parameter to True to set the byte MSB to LSB or False to make it LSB to MSB.</param>

        public void write_byte(byte output, bool lsb_first)
        {

            pSSIO_driver.write_byte(output, lsb_first);

        }



        /// <param name="fpga_id"> FPGA number. </param>

        /// <param name="fpga_name"> File to be configured. </param>

        public bool loadFpga(int fpga_id, string fpga_name, bool isManual)
        {

            if (fpga_id < 0 || fpga_id >= m_num_fpgas)
            {

                // bad fpga id is wrong!

                ASSERT(false);

                return false;

            }



            debug_print(string.Format("loadFpga (device({0:G}), FPGA({1:G})) <= \"{2}\"", m_fpga_info[0].SSIO_chip_select, fpga_id, fpga_name));



            if (isManual == true)
            {

                //if it is driven from the manual update, fpga_name is the complete path

                m_fpgaStream = new FileStream(fpga_name, FileMode.Open);

            }

            else
            {

                //Otherwise, it is driven from within the INIT and the fpga_name is consequently only the name

                m_fpgaStream = this.getFpgaImage(fpga_name);

            }



            //here, we will load a .wfm file or a .fpga file... I don't expect how it loads will matter.

            return this.loadFpga_from_wfm(fpga_id);



        }



        private Stream getFpgaImage(string fpgaName)
        {

            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();

            Stream fpgaStream = thisExe.GetManifestResourceStream(fpgaName);

            if (fpgaStream == null)
            {

                System.Console.WriteLine("Failed to load the fpga image!!!!!!");

                ASSERT(false);

            }



            return fpgaStream;

        }



        // Access routines for protected members.

        protected bool getPendingFlag()
        {

            return this.m_pendingFlag;

        }



        protected bool getBlankingStatus()
        {

            return Convert.ToBoolean(this.m_blankStatus);

        }



        public virtual void handleUnreportedStatusBit(int fpga_id, int bit_num)
        {

            // Do nothing

            // (additional SSIO bits might not matter for some baseboards, etc.)

        }



    }



    // General utility classes



    /// <summary>

    /// Unit convert Type Converter

    /// </summary>

    public class UnitConverter : TypeConverter
    {

        /// <summary>

        /// Revert the available units as an arraya of strings

        /// </summary>

        /// <returns>Available units</returns>

        public virtual string[] getUnits()
        {

            string[] units = new string[] { "No Unit", "K", "M", "G" };

            return units;

        }



        /// <summary>

        /// Can convert from method

        /// </summary>

        /// <param name="context">Context object</param>

        /// <param name="sourceType">Context type</param>

        /// <returns>True if convert from is supported.</returns>

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {



            if (sourceType == typeof(string))
            {

                return true;

            }



            return base.CanConvertFrom(context, sourceType);

        }



        /// <summary>

        /// Can convert to method

        /// </summary>

        /// <param name="context"> Context object </param>

        /// <param name="destinationType"> Type to convert to </param>

        /// <returns>True if convert to is supported</returns>

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {



            if (destinationType == typeof(string))
            {

                return true;

            }



            return base.CanConvertTo(context, destinationType);

        }



        /// <summary>

        /// Convert from method

        /// </summary>

        /// <param name="context">Context Object</param>

        /// <param name="culture">Culture type</param>

        /// <param name="value">Input value</param>

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {



            if (value is string)
            {

                string theValue = ((string)value).Trim().ToUpper();

                double multiplier = 1;



                double retVal = 1d;



                if (Microsoft.VisualBasic.Information.IsNumeric(theValue))
                {

                    retVal = Convert.ToDouble(theValue);

                    return retVal;

                }



                foreach (string units in this.getUnits())
                {

                    int icount = theValue.IndexOf(units.ToUpper(), 0, theValue.Length);



                    if (icount > -1)
                    {

                        string val = theValue.Substring(0, icount);

                        if (Microsoft.VisualBasic.Information.IsNumeric(val))
                        {

                            retVal = Convert.ToDouble(val) * multiplier;

                            return retVal;

                        }

                    }

                    multiplier *= 1000;

                }



                multiplier = 1;



                foreach (string units in new string[] { "No Unit", "K", "M", "G" })
                {

                    int icount = theValue.IndexOf(units.ToUpper(), 0, theValue.Length);



                    if (icount > -1)
                    {

                        string val = theValue.Substring(0, icount);

                        if (Microsoft.VisualBasic.Information.IsNumeric(val))
                        {

                            retVal = Convert.ToDouble(val) * multiplier;

                            return retVal;

                        }

                    }

                    multiplier *= 1000;

                }



                throw new Exception("Failed to convert the string to a value.");

            }



            return base.ConvertFrom(context, culture, value);

        }



        /// <summary>

        /// Convert to method

        /// </summary>

        /// <param name="context">Context object</param>

        /// <param name="culture">culture type</param>

        /// <param name="value">input value</param>

        /// <param name="destinationType">Type to convert to</param>

        /// <returns>Convert output</returns>

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {

            double val = (double)value;

            int index = 0;

            if (destinationType == typeof(string))
            {

                while (val >= 1000)
                {

                    if (index >= 3)

                        break;

                    val = val / 1000;

                    index++;

                }



                return val.ToString() + " " + this.getUnits()[index];



            }



            return base.ConvertTo(context, culture, value, destinationType);

        }

    }



    /// <summary>

    /// Sample rate Converter

    /// </summary>

    public class SampleRateConverter : UnitConverter
    {



        /// <summary>

        /// Revert the available units as an arraya of strings

        /// </summary>

        /// <returns>Available units</returns>

        public override string[] getUnits()
        {

            string[] units = new string[] { "S/s", "kS/s", "MS/s", "GS/s" };

            return units;

        }

    }



    /// <summary>

    /// Negative unit converter

    /// </summary>

    public class NegUnitConverter : TypeConverter
    {

        /// <summary>

        /// Revert the available units as an arraya of strings

        /// </summary>

        /// <returns>Available units</returns>

        public virtual string[] getUnits()
        {

            string[] units = new string[] { "p", "n" };

            return units;

        }



        /// <summary>

        /// There is this 12-digit rounding of numbers thing going on throughout here.  It's crappy, but

        /// it's there because at some point within the Dotnet SDK, numbers would be calculated out to 16

        /// digits, and this allows us to do unit conversions at the user level, in SSIO_GlobalTypes (etc.)

        /// the actual number won't be changed, too much, but just enough to round it back down to 12 digits

        /// of precision after the unit conversion is made.

        /// </summary>

        /// <param name="context"> Context Object </param>

        /// <param name="sourceType"> Context type </param>

        /// <returns> True if can convert from </returns>

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {



            if (sourceType == typeof(string))
            {

                return true;

            }



            return base.CanConvertFrom(context, sourceType);

        }



        /// <summary>

        /// Can convert to method.

        /// </summary>

        /// <param name="context"> Context  Object </param>

        /// <param name="destinationType">Destination type</param>

        /// <returns>True if convert to is supported</returns>

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {



            if (destinationType == typeof(string))
            {

                return true;

            }



            return base.CanConvertTo(context, destinationType);

        }



        /// <param name="context"> Context Object </param>

        /// <param name="culture"> Culture </param>

        /// <param name="value"> Input value </param>

        /// <returns>Convert to value</returns>

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {



            if (value is string)
            {

                string theValue = ((string)value).Trim().ToUpper();

                double multiplier = 1.0e-12;

                double retVal = 1d;



                if (Microsoft.VisualBasic.Information.IsNumeric(theValue))
                {

                    retVal = Convert.ToDouble(theValue);

                    return retVal;

                }



                foreach (string units in this.getUnits())
                {

                    int icount = theValue.IndexOf(units.ToUpper(), 0, theValue.Length);



                    if (icount > -1)
                    {

                        string val = theValue.Substring(0, icount);

                        if (Microsoft.VisualBasic.Information.IsNumeric(val))
                        {

                            retVal = Convert.ToDouble(val);

                            retVal *= multiplier;



                            return retVal;

                        }

                    }

                    multiplier = Math.Round(multiplier * 1000, 12);

                }



                multiplier = 1.0e-12;



                foreach (string units in new string[] { "p", "n" })
                {

                    int icount = theValue.IndexOf(units.ToUpper(), 0, theValue.Length);



                    if (icount > -1)
                    {

                        string val = theValue.Substring(0, icount);

                        if (Microsoft.VisualBasic.Information.IsNumeric(val))
                        {

                            retVal = Convert.ToDouble(val);

                            retVal *= multiplier;

                            return retVal;

                        }

                    }

                    multiplier = Math.Round(multiplier * 1000, 12);

                }



                throw new Exception("Failed to convert the string to a value.");

            }



            return base.ConvertFrom(context, culture, value);

        }



        /// <param name="context"> Context Object </param>

        /// <param name="culture"> Culture Informatino</param>

        /// <param name="value">Input value</param>

        /// <param name="destinationType">Destination type</param>

        /// <returns>Convert to output</returns>

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {

            double val = (double)value;

            int index = 0;

            if (destinationType == typeof(string))
            {

                val *= 1.0e12;

                while (val > 1000)
                {

                    if (index >= 1)

                        break;

                    val = val / 1000;

                    val = Math.Round(val, 12);

                    index++;

                }



                return val.ToString() + " " + this.getUnits()[index];



            }



            return base.ConvertTo(context, culture, value, destinationType);

        }

    }



    public class ClockSkewConverter : NegUnitConverter
    {

        /// <summary>

        /// Revert the available units as an arraya of strings

        /// </summary>

        /// <returns>Available units</returns>

        public override string[] getUnits()
        {

            string[] units = new string[] { "pS", "nS" };

            return units;

        }

    }



    public class FrequencyConverter : UnitConverter
    {

        /// <summary>

        /// Revert the available units as an arraya of strings

        /// </summary>

        /// <returns>Available units</returns>

        public override string[] getUnits()
        {

            string[] units = new string[] { "Hz", "kHz", "MHz", "GHz" };

            return units;

        }

    }



}
