/*
 * Runs the UWB project's calculation through the waveform engine and checks the results it leaves
 * in UwbProject's statics and in the temp marker file. It also checks the Plot graph that reads
 * them back. Each test starts from NewDefaultProject, which rebuilds ConfigData and replaces the
 * static WfCore so sequences added by earlier tests do not leak in. Because the state is static,
 * call order matters: Calculate runs before Plot, and changes are made before recalculating.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using Multiband_OFDM_UWB;
using Xunit;

namespace Uwb.Tests
{
    /// <summary>Calculate, Calculate Size and the graph through the waveform engine stand-in (stubs/native/WFCore_DLL.c).</summary>
    public class EngineTests
    {
        const string DefaultQuickSetup = "MB OFDM Spec Example Packet in Waveform";

        static UwbProject NewDefaultProject()
        {
            // The new ConfigData is discarded; it is built for its effect on the static paths,
            // such as appTempPath, that the project and the tests read.
            new ConfigData();
            UwbProject.WfCore = new WfCoreProject();   // no segments left by other tests
            return new UwbProject(DefaultQuickSetup);
        }

        static object Field(object o, string name)
        {
            // Reads a private instance field by name; a wrong name makes GetField return null, and
            // GetValue then throws.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void CalculateWritesTheWaveformThatTheGraphReads()
        {
            UwbProject project = NewDefaultProject();
            Assert.True(project.Calculate());
            Assert.Equal(UwbProject.totalSamples, ((Sequence)UwbProject.WfCore.sequences[0]).numberOfSamples);
            Assert.InRange(UwbProject.totalActiveSamples, 1, UwbProject.totalSamples - 1);
            Assert.InRange(UwbProject.autoCrestFactor, 6f, 16f);
            // The marker file holds one byte per sample, so its length equals totalSamples.
            Assert.Equal(UwbProject.totalSamples, new FileInfo(ConfigData.appTempPath + ConfigData.wfCoreProjectMarkerOutputFilename).Length);

            Plot plot = new Plot(new Rectangle(0, 0, 400, 200), Color.Blue, "I", true);
            // samplesCollected is a long, so totalSamples is widened to compare.
            Assert.Equal((long)UwbProject.totalSamples, (long)Field(plot, "samplesCollected"));
            // plain samples well inside full scale, not keystream noise
            Assert.InRange((short)Field(plot, "maxValue"), (short)1000, (short)20000);
            Assert.InRange((short)Field(plot, "minValue"), (short)-20000, (short)-1000);
        }

        [Fact]
        public void CalculateSizeFollowsTheSegmentLength()
        {
            UwbProject project = NewDefaultProject();
            Assert.True(project.CalculateSize());
            int before = UwbProject.totalSamples;
            Sequence sequence = (Sequence)UwbProject.WfCore.sequences[0];
            Assert.Equal(before, sequence.numberOfSamples);

            // Setting 320 through the segment's property wrapper lengthens the sequence. With no
            // explicit SetChanged, CalculateSize must still grow totalSamples and keep
            // numberOfSamples equal to it.
            new CustPropCompliantSegment(sequence).SequenceTotalDataLength = "320";
            Assert.True(project.CalculateSize());
            Assert.Equal(UwbProject.totalSamples, sequence.numberOfSamples);
            Assert.True(UwbProject.totalSamples > before);
        }

        [Fact]
        public void TimeFrequencyCodesFiveAndSixStayOnOneBand()
        {
            UwbProject project = NewDefaultProject();
            UwbProject.WfCore.AddSequence("Dev", false, "dev");
            Sequence sequence = UwbProject.WfCore.FindSequence("Dev");
            // Codes 5 and 6 put all six hops on a single band, 1 and 2 in turn.
            sequence.timeFrequencyCode = 5;
            Assert.True(project.CalculateSize());
            Assert.Equal(new byte[] { 1, 1, 1, 1, 1, 1 }, sequence.time_frequency_code);
            sequence.timeFrequencyCode = 6;
            sequence.SetChanged();
            Assert.True(project.CalculateSize());
            Assert.Equal(new byte[] { 2, 2, 2, 2, 2, 2 }, sequence.time_frequency_code);
        }

        [Fact]
        public void CalculateFailsWhenThePayloadFileIsGone()
        {
            UwbProject project = NewDefaultProject();
            Assert.True(project.Calculate());
            Sequence sequence = (Sequence)UwbProject.WfCore.sequences[0];
            sequence.segmentDataSource.filename = ConfigData.appProjectsPath + "missing.txt";
            sequence.SetChanged();

            // A failed Calculate resets both totals to zero instead of keeping the figures from
            // the successful run just before it.
            Assert.False(project.Calculate());
            Assert.Equal(0, UwbProject.totalSamples);
            Assert.Equal(0, sequence.numberOfSamples);
        }
    }
}
