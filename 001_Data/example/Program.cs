/*
 * Builds a waveform header with sample rate, frequency, scaling, text, resolution and one marker
 * polarity, and writes it through an exporter. It then starts a streaming export to a second file
 * from the same header, and prints what a fresh importer returns for its last error and licence
 * data.
 */
using System;

namespace Agilent.SignalStudio.Data.Example
{
    // Writes a waveform header to a file, starts a streaming export and opens an importer.
    internal static class Program
    {
        private static void Main (string[] args)
        {
            // With no argument the output goes to example.wfm in the working directory, and the
            // streaming export then uses example.wfm.stream.
            string file = args.Length > 0 ? args[0] : "example.wfm";
            WPLHeaderInfo info = new WPLHeaderInfo();
            info.SetRate(100e6);
            info.SetFreq(3.432e9);
            info.SetScal(70);
            info.SetText("MB-OFDM UWB band group 1");
            info.SetRes24();
            info.SetMarkerPolarity(1, 1);
            new WPLExporter(file, "header", info);
            Console.WriteLine("header written to " + file + ", text size " + info.GetTextSize());

            WPLStreamingExporter stream = new WPLStreamingExporter(file + ".stream", "stream", info);
            Console.WriteLine("streaming export started: " + stream.Start(2));

            WPLImporter importer = new WPLImporter();
            importer.Close();
            Console.WriteLine("importer last error: " + importer.GetLastError(255));
            Console.WriteLine("licence key modulus: " + importer.GetLicenseInfo().Modulus.Length + " bytes");
        }
    }
}
