/*
 * Exercises the program's editing and file jobs (quick setups, project files, reports, segment
 * files, the MAC header length box and development mode) by calling the same classes the main
 * window uses. Each test first rebuilds the default project through DefaultProject, because the
 * project lives in static fields that earlier tests may have changed. File names either carry the
 * process id or use fixed names that the test clears or deletes itself.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Multiband_OFDM_UWB;
using Xunit;

namespace Uwb.Tests
{
    // The editing and file jobs of part 002, through the classes the main window calls.
    public class JobTests
    {
        const string DefaultQuickSetup = "MB OFDM Spec Example Packet in Waveform";
        /// <summary>
        /// Appended only to the project and report file names, so two runs writing into the same
        /// folder do not overwrite each other's files.
        /// </summary>
        static readonly string Run = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();   // other runs share the folder

        static UwbProject DefaultProject()
        {
            // Constructed and discarded before any ConfigData path field is read below.
            new ConfigData();
            UwbProject.WfCore = new WfCoreProject();   // no segments left by other tests
            return new UwbProject(DefaultQuickSetup);
        }

        [Fact]
        public void QuickSetupSaveAsAddsRowAndFileAndDeleteRemovesTheRow()
        {
            UwbProject project = DefaultProject();
            QuickSetup quickSetup = new QuickSetup();
            string file = ConfigData.appQuickSetupsPath + "JobQs.QuickSetup";
            // Clears a JobQs entry left by an earlier run, taking it to be the last row, so the
            // save and add below start without it.
            if (quickSetup.IsEntry("JobQs"))
                quickSetup.DeleteEntry(QuickSetup.table.Rows.Count - 1);

            Assert.True(project.SaveAsQuickSetup("JobQs"));
            // The returned value is used as the row index of the new entry in the shared static
            // table.
            int row = quickSetup.AddEntry("JobQs", "comment");
            Assert.True(File.Exists(file));
            Assert.Equal("JobQs", QuickSetup.table.Rows[row][QuickSetup.ColumnQuickSetupName]);
            Assert.True(quickSetup.IsEntry("JobQs"));          // the name form refuses it now
            Assert.False(quickSetup.DeleteEntry(0));             // a default one stays
            Assert.True(quickSetup.DeleteEntry(row));
            Assert.False(quickSetup.IsEntry("JobQs"));
            // Restoring by name is expected to succeed after the row is removed, while the file is
            // still on disk until the next line.
            Assert.True(new UwbProject().RestoreFromQuickSetup("JobQs"));
            File.Delete(file);
        }

        [Fact]
        public void ProjectSaveAndOpenKeepEveryField()
        {
            UwbProject project = DefaultProject();
            // Set through the grid wrapper and read back from UwbProject.manualCrestFactor after
            // the reopen.
            new CustPropUwbProject().ManualCrestFactor = 10.5f;
            UwbProject.Psg.carrierFrequency = 3500.0;
            UwbProject.Impairments.frequencyError = 5f;
            // The added segment becomes index 1, after the default segment at index 0.
            UwbProject.WfCore.AddSequence("Dev", false, "dev");
            ((Sequence)UwbProject.WfCore.sequences[0]).macHeader.type = Sequence.MacHeaderType.TestAllOnes;
            // The edits above mark the project modified, and saving clears the flag.
            Assert.True(project.IsModifiedAll());
            string first = ConfigData.appProjectsPath + "JobRoundTrip" + Run + ".Project";
            string second = ConfigData.appProjectsPath + "JobRoundTrip2" + Run + ".Project";
            Assert.True(project.Save(first));
            Assert.False(project.IsModifiedAll());

            // Rebuilding the default project drops the added segment, so the reopened file must
            // bring it back.
            DefaultProject();
            Assert.True(new UwbProject().Restore(first));
            Assert.Equal(10.5f, UwbProject.manualCrestFactor);
            Assert.Equal("Dev", ((Sequence)UwbProject.WfCore.sequences[1]).name);
            Assert.True(project.Save(second));
            // A second save of the reopened project must match the first byte for byte, so no
            // field is lost or changed by the round trip.
            Assert.Equal(File.ReadAllText(first), File.ReadAllText(second));
            File.Delete(first); File.Delete(second);
        }

        [Fact]
        public void ReportWritesEachPropertyUnderItsDisplayName()
        {
            UwbProject project = DefaultProject();
            string file = ConfigData.appProjectsPath + "Job" + Run + ".Report";
            using (StreamWriter sw = File.CreateText(file))
                Assert.True(project.Report(sw));
            string report = File.ReadAllText(file);
            File.Delete(file);

            // No edits are made, so each expected line holds the value of the default quick setup
            // in the form "Display Name: value unit".
            Assert.Contains("Manual Crest Factor: 12.5 dB", report);
            Assert.Contains("Carrier Frequency: 3432 MHz", report);
            Assert.Contains("Power Level: -14 dBm", report);
            Assert.Contains("Frequency Error: 0 ppm", report);
            Assert.Contains("Segment Name: MBOA Example Burst", report);
            Assert.Contains("MAC Header: Default", report);
        }

        [Fact]
        public void SegmentSaveAndOpenKeepTheSegment()
        {
            DefaultProject();
            Sequence segment = (Sequence)UwbProject.WfCore.sequences[0];
            segment.segmentDataSource.type = Sequence.SegmentDataSource.PN9CODE;
            // The file name is built from appProjectsPath and the name passed to
            // SaveToSegmentFile.
            string file = ConfigData.appProjectsPath + "JobSegment.Segment";
            Assert.True(segment.SaveToSegmentFile("JobSegment"));

            Sequence opened = new Sequence().Restore(file);
            // The segment reopens under the name given to the save, not under its name in the
            // project.
            Assert.Equal("JobSegment", opened.name);
            Assert.Equal(Sequence.SegmentDataSource.PN9CODE, opened.segmentDataSource.type);
            Assert.False(UwbProject.WfCore.AddSequence(opened));  // same name: refused
            opened.name = "JobSegment1";
            Assert.True(UwbProject.WfCore.AddSequence(opened));
        }

        [Fact]
        public void MacHeaderLengthKeyCheckPutsTheDigitAtTheCaret()
        {
            DefaultProject();
            Sequence.MacHeader header = ((Sequence)UwbProject.WfCore.sequences[0]).macHeader;
            header.type = Sequence.MacHeaderType.TestAllOnes;
            header.length = 25;
            using (frmMacHeader form = new frmMacHeader(header))
            {
                TextBox length = (TextBox)typeof(frmMacHeader).GetField("textBoxLength", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // Caret at position 0 with nothing selected, so a typed '3' would go in front of
                // the "25" already shown.
                length.Select(0, 0);
                KeyPressEventArgs key = new KeyPressEventArgs('3');   // "325" is over 255
                // The private handler is called directly; Handled set to true means the key is
                // rejected.
                typeof(frmMacHeader).GetMethod("textBoxLength_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { length, key });
                Assert.True(key.Handled);
            }
        }

        [Fact]
        public void DevelopmentModeTurnsACompliantSegmentIntoADevelopmentOne()
        {
            DefaultProject();
            Sequence segment = (Sequence)UwbProject.WfCore.sequences[0];
            Assert.True(segment.compliant);
            segment.UpdateDevelopmentParameters();
            // The 0 matches the index of the segment read above.
            new CustPropDevelopmentSegment(0);
            Assert.False(segment.compliant);
        }
    }
}
