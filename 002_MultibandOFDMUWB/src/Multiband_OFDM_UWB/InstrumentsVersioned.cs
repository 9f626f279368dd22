/*
 * Serializable snapshot of the static Instruments settings: a configuration choice plus three
 * Instrument records (arb, psg, psa), tagged with a version number. ToInstruments pushes the
 * snapshot into Instruments and rebuilds each network endpoint from its ipAddress text.
 * FromInstruments pulls the current values back and turns each endpoint into text again. Both
 * directions hand over the Instrument objects by reference, so afterwards this object and
 * Instruments share them.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;

namespace Multiband_OFDM_UWB
{
    [Serializable]
    public class InstrumentsVersioned
    {
        public int                      version;
        public Instruments.InstrumentConfigurations config;
        public Instrument               arb;
        public Instrument               psg;
        public Instrument               psa;
        
        public InstrumentsVersioned() 
        {
            version = 1;
            config  = Instruments.InstrumentConfigurations.SimulatedTekArb1PsgPsa;
            arb     = new Instrument();
            psg     = new Instrument();
            psa     = new Instrument();
        }
        
        internal void ToInstruments()
        {
            Instruments.config = config;

            Instruments.arb = arb;
            // Element 0 of the colon split is parsed as the IP address and element 1 as the port,
            // so "host:5025" gives port 5025; text without a colon throws when element 1 is read.
            Instruments.arb.Ep = new IPEndPoint(
                IPAddress.Parse(Regex.Split(arb.ipAddress, ":")[0]),
                Convert.ToInt32(Regex.Split(arb.ipAddress, ":")[1]));

            Instruments.psg = psg;
            Instruments.psg.Ep = new IPEndPoint( 
                IPAddress.Parse(Regex.Split(psg.ipAddress, ":")[0]),
                Convert.ToInt32(Regex.Split(psg.ipAddress, ":")[1]));

            Instruments.psa = psa;
            Instruments.psa.Ep = new IPEndPoint( 
                IPAddress.Parse(Regex.Split(psa.ipAddress, ":")[0]),
                Convert.ToInt32(Regex.Split(psa.ipAddress, ":")[1]));
        }

        public void FromInstruments()
        {
            config  = Instruments.config;
            
            arb     = Instruments.arb;
            // IPEndPoint.ToString writes an IPv4 endpoint as address:port, the same form
            // ToInstruments splits.
            arb.ipAddress = Instruments.arb.Ep.ToString();

            psg     = Instruments.psg;
            psg.ipAddress = Instruments.psg.Ep.ToString();

            psa     = Instruments.psa;
            psa.ipAddress = Instruments.psa.Ep.ToString();
        }
    }
}
