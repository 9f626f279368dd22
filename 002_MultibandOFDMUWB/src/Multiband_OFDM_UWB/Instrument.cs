/*
 * Holds one test instrument's settings as public fields: model text, connection status and kind,
 * host name, network endpoint, address text and GPIB numbers. XmlSerializer writes and reads these
 * fields, but it skips the endpoint and both command histories because they are marked XmlIgnore.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Net;

namespace Multiband_OFDM_UWB
{
    [Serializable]
    public class Instrument
    {
        /* Instrument Model constants */
        public const string TEKARB = "ARB - AWG520";
        public const string AGILENTPSA = "Agilent PSA - E4440A";
        public const string AGILENTPSG = "Agilent PSG - E8267C/D";

        /* Instrument Members */
        public string Model;
        public ConnectionStatusType ConnectionStatus;
        public ConnectionTypeType ConnectionType;

        // Everything except arb:
        public string HostName;

        // Only arb:        
        [XmlIgnore]
        public IPEndPoint Ep;

        public string ipAddress; //the ipAddress in string format.
        public byte GpibBoardNumber;
        public byte GpibAddress;     //This stores the GPIB address
   
        /* Instrument History */
        [XmlIgnore]
        public string[] scpiHistory;
        [XmlIgnore]                  
        public string[] scpiQueryHistory;
  
        

        /// <summary>
        /// Disabled is 0, so an enum field that is never set reads as Disabled.
        /// </summary>
        public enum ConnectionStatusType { Disabled = 0, Simulated = 1, Enabled = 2, Connected = 3, Failed = 4 };
        public enum ConnectionTypeType { LAN, GPIB };        


        /* Default Constructor */
        public Instrument()
        {
            this.Model = "";
            this.ConnectionStatus = ConnectionStatusType.Disabled;
            this.ConnectionType = ConnectionTypeType.LAN;
            this.HostName = "";
            // XmlSerializer builds objects through this constructor, so after loading, the ignored
            // Ep is this zero address and port rather than null.
            this.Ep = new IPEndPoint(0,0);

        }

        public Instrument(string model)
        {
            this.Model = model;
            // An instrument built from a model starts as Simulated instead of Disabled.
            this.ConnectionStatus = ConnectionStatusType.Simulated;
            this.ConnectionType = ConnectionTypeType.LAN;
            this.HostName = "";
            this.Ep = new IPEndPoint(0,0);
        }
    }
}
