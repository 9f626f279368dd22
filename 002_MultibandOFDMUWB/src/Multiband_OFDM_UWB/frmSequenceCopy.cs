/*
 * Lets the user duplicate one sequence, labelled a segment on screen, under a new name and
 * comment. The constructor prefills both boxes from the source. On OK the name must be non-empty
 * and unique. The clone is then added to the project, the tree and the table before the dialog
 * closes. Cancel or Esc closes it with nothing added.
 */
namespace Multiband_OFDM_UWB
{
    using Agilent.BasebandStudio.Framework;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Creates a form to copy a sequence.
    /// </summary>
    public class frmSequenceCopy : Form
    {
        private Label labelSequenceCopyName;
        private TextBox textBoxSequenceCopyName;
        private Button buttonSequenceCopyOK;
        private Button buttonSequenceCopyCancel;
        /// <summary>
        /// Index into wfCoreProject.sequences of the sequence being copied; it is read in the
        /// constructor and again on OK.
        /// </summary>
        private int copyIndex;
        private WfCoreProject wfCoreProject;
        private TreeNodeEntry segmentsTreeNode;
        private DataTableSequences dataTableSequences;
        private TextBox textBoxSequenceCopyComment;
        private Label labelSequenceCopyComment;
        /// <summary>
        /// Handed to the TreeNodeEntry created for the copy.
        /// </summary>
        private Panel panelWaveform;
        private Container components = null;

        /// <summary>
        /// Creates an instance of the sequence copy form.
        /// </summary>
        /// <param name="copyIndex"></param>
        /// <param name="wfCoreProject"></param>
        /// <param name="dataTableSequences"></param>
        /// <param name="segmentsTreeNode"></param>
        /// <param name="panelWaveform"></param>
        public frmSequenceCopy(int copyIndex, WfCoreProject wfCoreProject, DataTableSequences dataTableSequences, TreeNodeEntry segmentsTreeNode, Panel panelWaveform)
        {
            this.InitializeComponent();

            this.copyIndex = copyIndex;
            this.wfCoreProject = wfCoreProject;
            this.dataTableSequences = dataTableSequences;
            this.segmentsTreeNode = segmentsTreeNode;
            this.panelWaveform = panelWaveform;

            // Both boxes start from the source sequence's name and comment, so the user edits them
            // rather than retyping them.
            this.textBoxSequenceCopyName.Text = ((Sequence)wfCoreProject.sequences[copyIndex]).name;
            this.textBoxSequenceCopyComment.Text = ((Sequence)wfCoreProject.sequences[copyIndex]).comment;
            base.CancelButton = this.buttonSequenceCopyCancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls; MaxLength caps the name at 40 characters and the comment at 100.
        /// Cancel has no Click handler and closes the dialog through the CancelButton set in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(frmSequenceCopy));
            this.labelSequenceCopyName = new Label();
            this.textBoxSequenceCopyName = new TextBox();
            this.buttonSequenceCopyOK = new Button();
            this.buttonSequenceCopyCancel = new Button();
            this.textBoxSequenceCopyComment = new TextBox();
            this.labelSequenceCopyComment = new Label();
            base.SuspendLayout();
            this.labelSequenceCopyName.ImageAlign = ContentAlignment.MiddleLeft;
            this.labelSequenceCopyName.Location = new Point(20, 16);
            this.labelSequenceCopyName.Name = "labelSequenceCopyName";
            this.labelSequenceCopyName.Size = new Size(128, 23);
            this.labelSequenceCopyName.TabIndex = 0;
            this.labelSequenceCopyName.Text = "New Segment Name :";
            this.labelSequenceCopyName.TextAlign = ContentAlignment.MiddleLeft;
            this.textBoxSequenceCopyName.Location = new Point(20, 40);
            this.textBoxSequenceCopyName.MaxLength = 40;
            this.textBoxSequenceCopyName.Name = "textBoxSequenceCopyName";
            this.textBoxSequenceCopyName.Size = new Size(376, 20);
            this.textBoxSequenceCopyName.TabIndex = 1;
            this.textBoxSequenceCopyName.Text = "";
            this.buttonSequenceCopyOK.Location = new Point(104, 156);
            this.buttonSequenceCopyOK.Name = "buttonSequenceCopyOK";
            this.buttonSequenceCopyOK.TabIndex = 2;
            this.buttonSequenceCopyOK.Text = "OK";
            this.buttonSequenceCopyOK.Click += new EventHandler(this.buttonSequenceCopyOK_Click);
            this.buttonSequenceCopyCancel.Location = new Point(236, 156);
            this.buttonSequenceCopyCancel.Name = "buttonSequenceCopyCancel";
            this.buttonSequenceCopyCancel.TabIndex = 3;
            this.buttonSequenceCopyCancel.Text = "Cancel";
            this.textBoxSequenceCopyComment.Location = new Point(20, 104);
            this.textBoxSequenceCopyComment.MaxLength = 100;
            this.textBoxSequenceCopyComment.Name = "textBoxSequenceCopyComment";
            this.textBoxSequenceCopyComment.Size = new Size(376, 20);
            this.textBoxSequenceCopyComment.TabIndex = 4;
            this.textBoxSequenceCopyComment.Text = "";
            this.labelSequenceCopyComment.ImageAlign = ContentAlignment.MiddleLeft;
            this.labelSequenceCopyComment.Location = new Point(20, 80);
            this.labelSequenceCopyComment.Name = "labelSequenceCopyComment";
            this.labelSequenceCopyComment.Size = new Size(136, 23);
            this.labelSequenceCopyComment.TabIndex = 5;
            this.labelSequenceCopyComment.Text = "New Segment Comment :";
            this.labelSequenceCopyComment.TextAlign = ContentAlignment.MiddleLeft;
            this.labelSequenceCopyComment.Click += new EventHandler(this.labelSequenceCopyComment_Click);
            this.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(412, 193);
            base.Controls.Add(this.labelSequenceCopyComment);
            base.Controls.Add(this.textBoxSequenceCopyComment);
            base.Controls.Add(this.buttonSequenceCopyCancel);
            base.Controls.Add(this.buttonSequenceCopyOK);
            base.Controls.Add(this.textBoxSequenceCopyName);
            base.Controls.Add(this.labelSequenceCopyName);
            base.Icon = (Icon)manager.GetObject("$this.Icon");
            base.Name = "frmSequenceCopy";
            this.Text = "Segment Copy";
            base.ResumeLayout(false);
        }

        private void buttonSequenceCopyOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Only an exactly empty name is rejected here; a name made of spaces goes on to
                // the duplicate check.
                if (this.textBoxSequenceCopyName.Text == "")
                {
                    throw new InvalidSequenceNameException();
                }
                if (this.wfCoreProject.FindSequence(this.textBoxSequenceCopyName.Text) != null)
                {
                    throw new DuplicateSequenceNameException();
                }
                // The checks come first, so nothing is cloned or added when a name is refused. The
                // clone then takes the typed name and comment.
                Sequence copy = ((Sequence)this.wfCoreProject.sequences[this.copyIndex]).Clone();
                copy.name = this.textBoxSequenceCopyName.Text;
                copy.comment = this.textBoxSequenceCopyComment.Text;
                // The copy is registered in the project, then the tree, then the table, keeping
                // all three in step before the form closes.
                this.wfCoreProject.AddSequence(copy);
                this.segmentsTreeNode.Nodes.Add(new TreeNodeEntry(copy.name, this.panelWaveform));
                this.dataTableSequences.AddRow(copy);
                base.Close();
            }
            catch (InvalidSequenceNameException)
            {
                string message = "Invalid Segment Name.";
                MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
                MessageBox.Show(this, message, "Error ", buttons, MessageBoxIcon.Hand);
            }
            catch (DuplicateSequenceNameException)
            {
                string message = "Segment names must be unique.";
                MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
                MessageBox.Show(this, message, "Error ", buttons, MessageBoxIcon.Hand);
            }
            catch
            {
                MessageBox.Show(this, "Could not copy the segment.", "Error ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void labelSequenceCopyComment_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Private signal types, thrown and caught only inside buttonSequenceCopyOK_Click, that
        /// route the two name errors to their messages.
        /// </summary>
        private class DuplicateSequenceNameException : Exception
        {
            public DuplicateSequenceNameException()
            {
            }
        }

        private class InvalidSequenceNameException : Exception
        {
            public InvalidSequenceNameException()
            {
            }
        }
    }
}
