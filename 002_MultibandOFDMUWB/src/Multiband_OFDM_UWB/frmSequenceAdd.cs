/*
 * Collects a new segment's name, compliant-or-development type and comment, then registers it in
 * order in the WfCoreProject, the DataTableSequences table and the segments tree. The caller
 * supplies all three, plus the waveform panel that each new tree entry receives. Only the OK
 * handler does work: it rejects an empty or already used name with a message, leaving the dialog
 * open for correction, and closes the form once all three have accepted the segment.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using System.Xml.Serialization;

using Agilent.BasebandStudio.ComponentModel;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.Runtime;

using Agilent.SignalStudio.Toolkit;
using Agilent.BasebandStudio.ComponentModel.Specialized;

namespace Multiband_OFDM_UWB
{
    #region frmSequenceAdd

	public class frmSequenceAdd : System.Windows.Forms.Form
	{
        // Class Variables
        // ===============

        private TreeNodeEntry        segmentsTreeNode;
        private Panel                panelWaveform;
        private DataTableSequences   dataTableSequences;
        private WfCoreProject        wfCoreProject;

		private System.Windows.Forms.TextBox textBoxSequenceAddName;
		private System.Windows.Forms.Label labelSequenceAddName;
        private System.Windows.Forms.Label labelSequenceAddComment;
		private System.Windows.Forms.TextBox textBoxSequenceAddComment;
        private System.Windows.Forms.Label labelSequenceAddType;
		/// <summary>
		/// Checked by default, so a new segment starts as compliant.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBoxSequenceAddCompliant;
		private System.Windows.Forms.CheckBox checkBoxSequenceAddDevelopment;
		private System.Windows.Forms.Button buttonSequenceAddOk;
		private System.Windows.Forms.Button buttonSequenceAddCancel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		// Constructors, Destructors, etc...
		// ==============

		public frmSequenceAdd( WfCoreProject wfCoreProject, DataTableSequences dataTableSequences, TreeNodeEntry segmentsTreeNode, Panel panelWaveform ) {

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Escape presses Cancel, which has no click handler, so nothing is added on that path.
			this.CancelButton = this.buttonSequenceAddCancel;

            this.wfCoreProject          = wfCoreProject;
            this.dataTableSequences     = dataTableSequences;
            this.segmentsTreeNode        = segmentsTreeNode;
            this.panelWaveform          = panelWaveform;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmSequenceAdd));
			this.textBoxSequenceAddName = new System.Windows.Forms.TextBox();
			this.labelSequenceAddName = new System.Windows.Forms.Label();
            this.labelSequenceAddComment = new System.Windows.Forms.Label();
            this.textBoxSequenceAddComment = new System.Windows.Forms.TextBox();
			this.checkBoxSequenceAddCompliant = new System.Windows.Forms.CheckBox();
			this.checkBoxSequenceAddDevelopment = new System.Windows.Forms.CheckBox();
			this.buttonSequenceAddOk = new System.Windows.Forms.Button();
			this.buttonSequenceAddCancel = new System.Windows.Forms.Button();
            this.labelSequenceAddType = new System.Windows.Forms.Label();
            this.SuspendLayout();
			// 
			// textBoxSequenceAddName
			// 
			this.textBoxSequenceAddName.Location = new System.Drawing.Point(104, 20);
			this.textBoxSequenceAddName.MaxLength = 40;
			this.textBoxSequenceAddName.Name = "textBoxSequenceAddName";
            this.textBoxSequenceAddName.Size = new System.Drawing.Size(376, 20);
			this.textBoxSequenceAddName.TabIndex = 0;
			this.textBoxSequenceAddName.Text = "";
			// 
			// labelSequenceAddName
			// 
			this.labelSequenceAddName.Location = new System.Drawing.Point(8, 20);
			this.labelSequenceAddName.Name = "labelSequenceAddName";
			this.labelSequenceAddName.Size = new System.Drawing.Size(96, 23);
			this.labelSequenceAddName.TabIndex = 1;
            this.labelSequenceAddName.Text = "Segment Name :";
			this.labelSequenceAddName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelSequenceAddComment
            // 
            this.labelSequenceAddComment.Location = new System.Drawing.Point(8, 100);
            this.labelSequenceAddComment.Name = "labelSequenceAddComment";
            this.labelSequenceAddComment.Size = new System.Drawing.Size(96, 23);
            this.labelSequenceAddComment.TabIndex = 3;
            this.labelSequenceAddComment.Text = "Comment :";
            this.labelSequenceAddComment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
            // textBoxSequenceAddComment
            // 
            this.textBoxSequenceAddComment.Location = new System.Drawing.Point(104, 100);
            this.textBoxSequenceAddComment.MaxLength = 100;
            this.textBoxSequenceAddComment.Name = "textBoxSequenceAddComment";
            this.textBoxSequenceAddComment.Size = new System.Drawing.Size(376, 20);
            this.textBoxSequenceAddComment.TabIndex = 3;
            this.textBoxSequenceAddComment.Text = "";
			// 
			// checkBoxSequenceAddCompliant
			// 
			this.checkBoxSequenceAddCompliant.Checked = true;
			this.checkBoxSequenceAddCompliant.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxSequenceAddCompliant.Location = new System.Drawing.Point(104, 60);
			this.checkBoxSequenceAddCompliant.Name = "checkBoxSequenceAddCompliant";
			this.checkBoxSequenceAddCompliant.Size = new System.Drawing.Size(80, 24);
			this.checkBoxSequenceAddCompliant.TabIndex = 1;
			this.checkBoxSequenceAddCompliant.Text = "Compliant";
			this.checkBoxSequenceAddCompliant.CheckedChanged += new System.EventHandler(this.checkBoxSequenceAddCompliant_CheckedChanged);
			// 
			// checkBoxSequenceAddDevelopment
			// 
			this.checkBoxSequenceAddDevelopment.Location = new System.Drawing.Point(196, 60);
			this.checkBoxSequenceAddDevelopment.Name = "checkBoxSequenceAddDevelopment";
			this.checkBoxSequenceAddDevelopment.Size = new System.Drawing.Size(96, 24);
			this.checkBoxSequenceAddDevelopment.TabIndex = 2;
			this.checkBoxSequenceAddDevelopment.Text = "Development";
			this.checkBoxSequenceAddDevelopment.CheckedChanged += new System.EventHandler(this.checkBoxSequenceAddDevelopment_CheckedChanged);
			// 
			// buttonSequenceAddOk
			// 
			this.buttonSequenceAddOk.Location = new System.Drawing.Point(136, 156);
			this.buttonSequenceAddOk.Name = "buttonSequenceAddOk";
			this.buttonSequenceAddOk.TabIndex = 4;
			this.buttonSequenceAddOk.Text = "OK";
			this.buttonSequenceAddOk.Click += new System.EventHandler(this.buttonSequenceAddOk_Click);
			// 
			// buttonSequenceAddCancel
			// 
			this.buttonSequenceAddCancel.Location = new System.Drawing.Point(280, 156);
			this.buttonSequenceAddCancel.Name = "buttonSequenceAddCancel";
			this.buttonSequenceAddCancel.TabIndex = 5;
			this.buttonSequenceAddCancel.Text = "Cancel";
            // 
            // labelSequenceAddType
            // 
            this.labelSequenceAddType.Location = new System.Drawing.Point(8, 60);
            this.labelSequenceAddType.Name = "labelSequenceAddType";
            this.labelSequenceAddType.Size = new System.Drawing.Size(92, 23);
            this.labelSequenceAddType.TabIndex = 10;
            this.labelSequenceAddType.Text = "Segment Type :";
            this.labelSequenceAddType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmSequenceAdd
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(492, 193);
            this.Controls.Add(this.labelSequenceAddType);
            this.Controls.Add(this.buttonSequenceAddCancel);
            this.Controls.Add(this.buttonSequenceAddOk);
            this.Controls.Add(this.checkBoxSequenceAddDevelopment);
            this.Controls.Add(this.checkBoxSequenceAddCompliant);
            this.Controls.Add(this.textBoxSequenceAddComment);
            this.Controls.Add(this.textBoxSequenceAddName);
            this.Controls.Add(this.labelSequenceAddComment);
            this.Controls.Add(this.labelSequenceAddName);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmSequenceAdd";
            this.Text = "Add Segment";
            this.ResumeLayout(false);
		}

		#endregion

        // Control Events
        // ==============
        
		private void buttonSequenceAddOk_Click( object sender, System.EventArgs e ) 
		{

			try 
			{
                // Only an exactly empty name is rejected here; the text box limits names to 40
                // characters.
                if( textBoxSequenceAddName.Text == "" ) {
                    throw new InvalidSequenceNameException();
                }

                // Uniqueness is judged by the project's own lookup by name.
                if( wfCoreProject.FindSequence( textBoxSequenceAddName.Text ) != null ) {
                    throw new DuplicateSequenceNameException();
                }

                // Only Compliant's state is passed as the type flag; Development is always its
                // opposite.
                if( !wfCoreProject.AddSequence( textBoxSequenceAddName.Text, checkBoxSequenceAddCompliant.Checked, textBoxSequenceAddComment.Text ) ) {
                    // Caught by the final handler, which says so; the dialog stays open.
                    throw new Exception();
                }
     
                // The row is built from the project entry just created; if the table refuses it,
                // that entry is deleted again so project and table stay in step.
                if( !dataTableSequences.AddRow( wfCoreProject.FindSequence( textBoxSequenceAddName.Text ) ) ) {
                    wfCoreProject.DeleteSequence( textBoxSequenceAddName.Text );
                    throw new Exception();
                }

                // The tree node is added last, only after both the project and the table have
                // accepted the segment.
                segmentsTreeNode.Nodes.Add( new TreeNodeEntry( textBoxSequenceAddName.Text, this.panelWaveform ) );

  				this.Close();
			}
            catch( InvalidSequenceNameException ) {
				string message = "Invalid Sequence Name.";
				// OK and Cancel both just dismiss the message, and the dialog stays open.
				MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
				MessageBox.Show(this, message, "Error ", buttons, MessageBoxIcon.Error );
			}
            catch( DuplicateSequenceNameException ) {
                string message = "Sequence names must be unique.";
                MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
                MessageBox.Show( this, message, "Error ", buttons, MessageBoxIcon.Error );
			}
			catch( Exception ) 
			{
				MessageBox.Show( this, "Could not add the segment.", "Error ", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// The two boxes mirror each other: unchecking Compliant checks Development, whose handler
		/// then sets Compliant to false, which it already is, so no further event fires and exactly
		/// one box stays checked.
		/// </summary>
		private void checkBoxSequenceAddCompliant_CheckedChanged( object sender, System.EventArgs e ) {
			checkBoxSequenceAddDevelopment.Checked = !checkBoxSequenceAddCompliant.Checked;
		}

		private void checkBoxSequenceAddDevelopment_CheckedChanged( object sender, System.EventArgs e ) {
			checkBoxSequenceAddCompliant.Checked = !checkBoxSequenceAddDevelopment.Checked;
		}
	
        #region Exception Classes

            /// <summary>
            /// Private markers that only select which error message buttonSequenceAddOk_Click
            /// shows.
            /// </summary>
            private class InvalidSequenceNameException : Exception { }

            private class DuplicateSequenceNameException : Exception { }

        #endregion
	
    }

    #endregion
}
