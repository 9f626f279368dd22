/*
 * Checks a feature license against the connected AWG. Valid selects the default system, copies the
 * generator's model and serial number into static fields of N6030APBLicenseProvider, and then asks
 * LicenseManager to validate. The provider builds its ID from those two values.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.Licensing;

namespace Multiband_OFDM_UWB
{
    [LicensedFeature("N7619A-117", "1.0"),
    LicenseProvider(typeof(N6030APBLicenseProvider))]
    class SignalStudioLicense
    {
        public bool validated;
        public SignalStudioLicense()
        {
        }
        /// <summary>
        /// Returns false without any message if the default system cannot be selected; any
        /// exception during validation is shown in a message box and also yields false.
        /// </summary>
        public bool Valid(ToolkitProject tk)
        {
            validated = false;
            if (tk.SetCurrentSystem("default", tk.systemInfo))
            {
                try
                {
                    N6030aResource arbWordResource = new N6030aResource(tk.systemInfo.ArbGeneratorAddress);
                    // These are static fields, so every provider instance shares them and the most
                    // recent call to Valid sets them.
                    N6030APBLicenseProvider.Model = tk.project.Player.Hardware.ArbGenerator.Model;
                    N6030APBLicenseProvider.SerialNumber = tk.project.Player.Hardware.ArbGenerator.SerialNumber;
                    // Model and SerialNumber must be set before this call, because
                    // CreateBasebandID reads them during validation.
                    LicenseManager.Validate(this.GetType());
                    validated = true;
                }
                catch (Exception ex)
                {
                    validated = false;
                    MessageBox.Show(ex.Message.ToString());
                }
            }
            return validated;
        }
    }
    
    public class N6030APBLicenseProvider : BasebandLicenseProvider
    {
        public N6030APBLicenseProvider()
        {
        }
        protected override string CreateBasebandID()
        {
            // Joins model and serial number with a hyphen.
            return _model + "-" + _sn;
        }
        static string _model = "";
        static string _sn = "";
        public static string Model
        {
            set
            {
                _model = value;
            }
        }
        public static string SerialNumber
        {
            set
            {
                _sn = value;
            }
        }
    }
}
