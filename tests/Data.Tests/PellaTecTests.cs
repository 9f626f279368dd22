/*
 * Checks the WPL header, the two exporters and the two importers. Header builds one header with a
 * rate, a frequency, text, 32-bit resolution and one marker polarity. Each export test writes that
 * header to a fresh temp file, reads the text back and deletes the file before it asserts. It then
 * matches the expected key=value lines.
 */
using System.IO;
using Agilent.SignalStudio.Data;
using Xunit;

namespace Data.Tests
{
    public class PellaTecTests
    {
        /// <summary>
        /// GetRandomFileName only makes up a name, so the exporter must create the file itself; the
        /// failing-start test nests a path under such a name to get a folder that does not exist.
        /// </summary>
        private static string TempFile () { return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()); }

        private static WPLHeaderInfo Header ()
        {
            WPLHeaderInfo info = new WPLHeaderInfo();
            info.SetRate(1.5e8);
            info.SetFreq(4.2e9);
            info.SetText("band 2");
            info.SetRes32();
            info.SetMarkerPolarity(2, 1);
            return info;
        }

        [Fact]
        public void HeaderTextSizeFollowsTheLastText ()
        {
            WPLHeaderInfo info = Header();
            info.SetText("abc");
            Assert.Equal(3, info.GetTextSize());
        }

        [Fact]
        public void ExporterWritesTheHeaderIntoTheNamedFile ()
        {
            string file = TempFile();
            new WPLExporter(file, "opt", Header());
            string text = File.ReadAllText(file);
            File.Delete(file);
            // Each expected line is matched with its trailing newline, so a longer key or value
            // cannot pass; 1.5e8 and 4.2e9 must come out as plain integers with no exponent.
            foreach (string line in new[] { "rate=150000000", "freq=4200000000", "text=band 2", "resolution=2", "marker2polarity=1" })
                Assert.Contains(line + "\n", text);
        }

        [Fact]
        public void StreamingStartRecordsLengthMaximumAndMarkers ()
        {
            string file = TempFile();
            Assert.True(new WPLStreamingExporter(file, "", Header()).Start(1000, 0.75, 3));
            string text = File.ReadAllText(file);
            File.Delete(file);
            Assert.Contains("text=band 2\n", text);
            // Start appends length, maximum data value and marker count after the header text, in
            // that order, as the file's last lines.
            Assert.EndsWith("length=1000\nmaxdatavalue=0.75\nmarkers=3\n", text);
        }

        [Fact]
        public void StreamingStartFailsWhenTheFileCannotBeWritten ()
        {
            // The target sits two levels below a directory that was never created, so Start has to
            // return false instead of throwing.
            string file = Path.Combine(TempFile(), "missing", "out.wfm");
            Assert.False(new WPLStreamingExporter(file, "", Header()).Start(2));
        }

        [Fact]
        public void ImportersReportCloseErrorsAndAPublicKey ()
        {
            WPLImporter importer = new WPLImporter();
            WPLStreamingImporter streaming = new WPLStreamingImporter();
            Assert.Equal("", importer.GetLastError(64));
            importer.Close();
            streaming.Close();
            // After Close the last error reads Close, with 5 passed as the size, and the streaming
            // importer reports the same text.
            Assert.Equal("Close", importer.GetLastError(5));
            Assert.Equal(importer.GetLastError(64), streaming.GetLastError(64));
            // The importer's licence key has no private exponent, and the streaming one has a
            // 128-byte modulus, so it is a 1024-bit public key.
            Assert.Null(importer.GetLicenseInfo().D);
            Assert.Equal(128, streaming.GetLicenseInfo().Modulus.Length);
        }
    }
}
