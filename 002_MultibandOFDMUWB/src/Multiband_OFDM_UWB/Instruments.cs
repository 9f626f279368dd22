/*
 * Keeps the program's three instruments and the chosen configuration in static fields that every
 * Instruments object shares, and saves and loads them as Instruments.xml in the application's
 * folder. Save and Restore pass the data through InstrumentsVersioned, which is filled from the
 * static fields before writing and applied back to them after reading. Restore builds three
 * simulated instruments with fixed endpoints when the file is absent or cannot be read. Creating
 * an Instruments object sets every instrument already present back to Disabled.
 */
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

using System.Net;
using System.Net.Sockets;
using CustomPropertyGrid;

namespace Multiband_OFDM_UWB
{
    public class Instruments : CustomObject
    {
        /* Instrument configuration constants */
        public enum InstrumentConfigurations { SimulatedTekArb1PsgPsa, TekArb1PsgPsa, TekArb1Psg };        
        /// <summary>
        /// Starts as SimulatedTekArb1PsgPsa, the enum's first member, so Simulated() returns true
        /// until some code assigns another configuration.
        /// </summary>
        public static InstrumentConfigurations config;

        /* Instrument Members */
        public static Instrument arb;
        public static Instrument psg;
        public static Instrument psa;

        /* Default Constructor */
        public Instruments()
        {
            //This is for all cases regardless of file read.

            if (arb != null)
            {
                // The null checks are needed because the static fields stay null until Restore or
                // other code assigns them.
                arb.ConnectionStatus = Instrument.ConnectionStatusType.Disabled;                
            }

            if (psg != null)
            {
                psg.ConnectionStatus = Instrument.ConnectionStatusType.Disabled;
            }

            if (psa != null)
            {
                psa.ConnectionStatus = Instrument.ConnectionStatusType.Disabled;
            }            

        }



        public bool Simulated()
        {
            // Only the first configuration counts as simulated; TekArb1PsgPsa and TekArb1Psg both
            // return false.
            return (config == InstrumentConfigurations.SimulatedTekArb1PsgPsa);
        }
       
        

        public void  Save()
        {
            try
            {
                // Write instrument object config data to file
                string newFile = ConfigData.appFilePath + "Instruments.xml";
                // FileMode.Create replaces an existing file, so its previous contents are gone
                // once this line succeeds.
                FileStream fs = new FileStream(newFile, FileMode.Create, FileAccess.Write);
                try
                {
                    InstrumentsVersioned versioned = new InstrumentsVersioned();
                    versioned.FromInstruments();
                    XmlSerializer ser = new XmlSerializer(typeof(InstrumentsVersioned));
                    TextWriter writer = new StreamWriter(fs);
                    ser.Serialize(writer, versioned);
                    writer.Close();
                }
                catch
                {
                    // This catch covers serializing and the outer one covers opening the file;
                    // both show the same message.
                    MessageBox.Show("Error Writing Instrument Configuration.");
                }
                fs.Close();
            }
            catch
            {
                MessageBox.Show("Error Writing Instrument Configuration.");
            }

           
        }

        public void  Restore()
        {
            // Exceptions raised outside the inner handling, for example while building the path,
            // reach the empty catch at the end and are dropped.
            try
            {
                // read file
                string newFile = ConfigData.appFilePath + "Instruments.xml";
                if (File.Exists(newFile))
                {
                    // Declared outside the try so that the stream can still be closed after the
                    // catch runs.
                    FileStream fs = null;
                    try
                    {
                        fs = new FileStream(newFile, FileMode.Open, FileAccess.Read);
                        InstrumentsVersioned versioned = new InstrumentsVersioned();
                        XmlSerializer ser = new XmlSerializer(typeof(InstrumentsVersioned));
                        TextReader reader = new StreamReader(fs);
                        versioned = (InstrumentsVersioned)ser.Deserialize(reader);
                        versioned.ToInstruments();
                        reader.Close();
                    }
                    catch
                    {
                        // Any read or deserialize failure falls back to the same simulated
                        // defaults that are used when the file is missing.
                        arb = new Instrument(Instrument.TEKARB);
                        psg = new Instrument(Instrument.AGILENTPSG);
                        psa = new Instrument(Instrument.AGILENTPSA);
                        config = InstrumentConfigurations.SimulatedTekArb1PsgPsa;

                        // These are fixed default endpoints, with port 4000 for the arb and port 0
                        // for the other two. The else branch repeats them, so change both places
                        // together.
                        arb.Ep = new IPEndPoint((16777226), 4000);
                        psg.Ep = new IPEndPoint((33554442),0);
                        psa.Ep = new IPEndPoint((50331658),0);
                    }         
                    if (fs != null)
                        fs.Close();    
                }
 


                else
                {
                    arb = new Instrument(Instrument.TEKARB);
                    psg = new Instrument(Instrument.AGILENTPSG);
                    psa = new Instrument(Instrument.AGILENTPSA);
                    config = InstrumentConfigurations.SimulatedTekArb1PsgPsa;

                    arb.Ep = new IPEndPoint((16777226), 4000);
                    psg.Ep = new IPEndPoint((33554442),0);
                    psa.Ep = new IPEndPoint((50331658),0);
                }

            }
            catch
            {
            }

        }

    }

}
