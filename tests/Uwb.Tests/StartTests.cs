/*
 * Checks start-up behaviour: the default quick setup is rewritten and reopens with its single
 * segment, the segment table tracks the project's segments, and the grid setters mark the project
 * modified only when a value changes. Every test rebuilds the static project first.
 */
using System.IO;
using Multiband_OFDM_UWB;
using Xunit;

// The program keeps its project in static fields, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Uwb.Tests
{
    public class StartTests
    {
        const string DefaultQuickSetup = "MB OFDM Spec Example Packet in Waveform";

        [Fact]
        public void DefaultQuickSetupOpensWithItsSegment()
        {
            new ConfigData();
            // Removing the default quick setup file makes the QuickSetup constructor create it
            // again.
            File.Delete(ConfigData.appFilePath + DefaultQuickSetup + ".QuickSetup");
            new QuickSetup();   // writes the first default quick setup from the app config
            Assert.Equal(DefaultQuickSetup, QuickSetup.table.Rows[0][QuickSetup.ColumnQuickSetupName]);

            UwbProject project = new UwbProject();
            Assert.True(project.RestoreFromDefaultQuickSetup(DefaultQuickSetup));
            // The default quick setup holds exactly one segment.
            Assert.Single(UwbProject.WfCore.sequences);
            Assert.Equal("MBOA Example Burst", ((Sequence)UwbProject.WfCore.sequences[0]).name);
        }

        [Fact]
        public void SequenceTableFollowsTheSequencesAndRefusesDuplicates()
        {
            new ConfigData();
            UwbProject.WfCore = new WfCoreProject();   // no segments left by other tests
            new UwbProject(DefaultQuickSetup);
            UwbProject.WfCore.AddSequence("Second", false, "dev");
            DataTableSequences table = new DataTableSequences();
            foreach (Sequence s in UwbProject.WfCore.sequences)
                Assert.True(table.AddRow(s));

            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("MBOA Example Burst", table.Rows[0]["Segment Name"]);
            // A segment added with false and "dev" is listed with the type "Development".
            Assert.Equal("Development", table.Rows[1]["Segment Type"]);
            // A second row for a segment name already in the table is refused, and null is refused
            // by returning false.
            Assert.False(table.AddRow(UwbProject.WfCore.FindSequence("Second")));
            Assert.False(table.AddRow(null));
            table.ClearRows();
            Assert.Equal(0, table.Rows.Count);
        }

        [Fact]
        public void GridSettersMarkTheProjectModified()
        {
            new ConfigData();
            UwbProject.WfCore = new WfCoreProject();
            UwbProject project = new UwbProject(DefaultQuickSetup);
            // Clears the modified flags so that only the setter calls below can set them.
            UwbProject.ResetModifiedAll();

            // Assigning the value already held must leave the project unmodified.
            new CustPropPsg().PowerLevel = UwbProject.Psg.powerLevel;
            new CustPropUwbProject().MirrorSpectrum = UwbProject.mirrorSpectrum;
            Assert.False(project.IsModifiedAll());

            new CustPropPsg().PowerLevel = -20f;
            Assert.True(UwbProject.Psg.IsModified());
            UwbProject.ResetModifiedAll();
            // Inverting the boolean guarantees a changed value, whatever the default quick setup
            // holds.
            new CustPropUwbProject().MirrorSpectrum = !UwbProject.mirrorSpectrum;
            Assert.True(project.IsModifiedAll());
        }
    }
}
