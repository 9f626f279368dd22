/*
 * Switches a waveform to the 16-bit file format and, when a file named Packet.bin is found, makes
 * it the data file of the waveform's 16-bit source; both methods return true.
 */
using System.IO;

using Agilent.SignalStudio.Toolkit;

namespace Agilent.SignalStudio.MultibandOfdmUwb
{
    public class MbOfdmUwbProject
    {
        public MbOfdmUwbProject()
        {
        }

        public bool CalculateWaveform (
            string  parmFileName,
            Waveform wf)
        {
            wf.SetCurrentWaveformFormat(WaveformFileFormat.Format16Bit);

            AgtSG16BitFormat wfSource = wf.WaveformSource as AgtSG16BitFormat;

            FileInfo dataFile = new FileInfo("Packet.bin");
            // The relative name is resolved against the process's current directory, and when the
            // file is absent the source keeps its previous data file.
            if (dataFile.Exists)
            {
                wfSource.DataFileName = "Packet.bin";
            }
            return true; // successful        
        }

        public bool CalculateWaveformSize (
            string  parmFileName,
            string  waveformSizeFileName) // output
        {
            return true; // successful    
        }
    }
}
