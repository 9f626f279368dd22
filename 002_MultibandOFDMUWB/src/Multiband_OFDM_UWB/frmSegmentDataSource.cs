/*
 * Lets the user choose where a segment's payload bits come from and writes the choice back to a
 * SegmentDataSource. SegmentDataSourceEditor builds the form around the object being edited, shows
 * it modally and returns that same object. The form works on a copy, newDataSource. Each source
 * button sets the copy's type and calls refreshForm, which moves the green highlight and shows a
 * filename only for a user file. Only buttonOk_Click copies type and filename back to the original
 * and marks it modified and not calculated, so Cancel or closing the window leaves the original as
 * it was.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BasebandStudio.ComponentModel;
using System.ComponentModel.Design.Serialization;

using System.Xml.Serialization;

using System.Resources;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.Runtime;
using System.Security;
using System.Drawing.Design;
using static Multiband_OFDM_UWB.Sequence;

namespace Multiband_OFDM_UWB
{
    #region frmSegmentDataSource

    public class frmSegmentDataSource : System.Windows.Forms.Form
    {
        // Class Variables 
        // ===============

        private System.Windows.Forms.Button buttonUserFile;
        private System.Windows.Forms.Button buttonAltOnesZeros;
        private System.Windows.Forms.Button buttonAllOnes;
        private System.Windows.Forms.Button buttonAllZeros;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxDataSourceButtons;
        private System.Windows.Forms.GroupBox groupBoxDisplay;
        /// <summary>
        /// Button currently painted green, so refreshForm can restore its default colour before
        /// highlighting the next one; null until the first refresh.
        /// </summary>
        private System.Windows.Forms.Button lastButtonSelected;
        private System.Windows.Forms.Button buttonPn15Code;
        private System.Windows.Forms.Button buttonPn9Code;
        private System.Windows.Forms.TextBox textBoxFilename;
        /// <summary>
        /// The caller's object; written only when OK is pressed, and returned unchanged in identity
        /// by SegmentDataSourceEditor.
        /// </summary>
        public Sequence.SegmentDataSource dataSource;
        /// <summary>
        /// Working copy that every button edits; discarded unless OK copies its type and filename
        /// into dataSource.
        /// </summary>
        public Sequence.SegmentDataSource newDataSource;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        // Constructors etc...
        // ==========

        public frmSegmentDataSource() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Escape presses Cancel, which has no click handler, so dataSource is never written on
            // that path.
            this.CancelButton = this.buttonCancel;
        }

        /// <summary>
        /// Editing constructor used by SegmentDataSourceEditor with the value from the property
        /// being edited.
        /// </summary>
        public frmSegmentDataSource( SegmentDataSource dataSource ) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.CancelButton = this.buttonCancel;

            this.dataSource = dataSource;

            // Copy built from the caller's object so the buttons can change type and filename
            // freely until OK.
            newDataSource = new SegmentDataSource( dataSource );
            
            // Highlights the button for the source already stored, e.g. PN 9 Code when the stored
            // type is PN_9_Code.
            refreshForm( newDataSource );
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( frmSegmentDataSource ) );
            this.buttonUserFile = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAltOnesZeros = new System.Windows.Forms.Button();
            this.buttonAllOnes = new System.Windows.Forms.Button();
            this.buttonPn15Code = new System.Windows.Forms.Button();
            this.buttonAllZeros = new System.Windows.Forms.Button();
            this.groupBoxDataSourceButtons = new System.Windows.Forms.GroupBox();
            this.buttonPn9Code = new System.Windows.Forms.Button();
            this.groupBoxDisplay = new System.Windows.Forms.GroupBox();
            this.textBoxFilename = new System.Windows.Forms.TextBox();
            this.groupBoxDataSourceButtons.SuspendLayout();
            this.groupBoxDisplay.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonUserFile
            // 
            this.buttonUserFile.Location = new System.Drawing.Point( 12, 16 );
            this.buttonUserFile.Name = "buttonUserFile";
            this.buttonUserFile.Size = new System.Drawing.Size( 120, 23 );
            this.buttonUserFile.TabIndex = 0;
            this.buttonUserFile.Text = "User File";
            this.buttonUserFile.Click += new System.EventHandler( this.buttonUserFile_Click );
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point( 116, 180 );
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.TabIndex = 10;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler( this.buttonOk_Click );
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point( 204, 180 );
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 11;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonAltOnesZeros
            // 
            this.buttonAltOnesZeros.Location = new System.Drawing.Point( 132, 40 );
            this.buttonAltOnesZeros.Name = "buttonAltOnesZeros";
            this.buttonAltOnesZeros.Size = new System.Drawing.Size( 120, 23 );
            this.buttonAltOnesZeros.TabIndex = 1;
            this.buttonAltOnesZeros.Text = "Alt 1\'s and 0\'s";
            this.buttonAltOnesZeros.Click += new System.EventHandler( this.buttonAltOnesZeros_Click );
            // 
            // buttonAllOnes
            // 
            this.buttonAllOnes.Location = new System.Drawing.Point( 252, 40 );
            this.buttonAllOnes.Name = "buttonAllOnes";
            this.buttonAllOnes.Size = new System.Drawing.Size( 120, 23 );
            this.buttonAllOnes.TabIndex = 2;
            this.buttonAllOnes.Text = "All Ones";
            this.buttonAllOnes.Click += new System.EventHandler( this.buttonAllOnes_Click );
            // 
            // buttonPn15Code
            // 
            this.buttonPn15Code.Location = new System.Drawing.Point( 12, 40 );
            this.buttonPn15Code.Name = "buttonPn15Code";
            this.buttonPn15Code.Size = new System.Drawing.Size( 120, 23 );
            this.buttonPn15Code.TabIndex = 4;
            this.buttonPn15Code.Text = "PN 15 Code";
            this.buttonPn15Code.Click += new System.EventHandler( this.buttonPn15Code_Click );
            // 
            // buttonAllZeros
            // 
            this.buttonAllZeros.Location = new System.Drawing.Point( 252, 16 );
            this.buttonAllZeros.Name = "buttonAllZeros";
            this.buttonAllZeros.Size = new System.Drawing.Size( 120, 23 );
            this.buttonAllZeros.TabIndex = 3;
            this.buttonAllZeros.Text = "All Zeros";
            this.buttonAllZeros.Click += new System.EventHandler( this.buttonAllZeros_Click );
            // 
            // groupBoxDataSourceButtons
            // 
            this.groupBoxDataSourceButtons.Controls.Add( this.buttonPn9Code );
            this.groupBoxDataSourceButtons.Controls.Add( this.buttonUserFile );
            this.groupBoxDataSourceButtons.Controls.Add( this.buttonPn15Code );
            this.groupBoxDataSourceButtons.Controls.Add( this.buttonAltOnesZeros );
            this.groupBoxDataSourceButtons.Controls.Add( this.buttonAllZeros );
            this.groupBoxDataSourceButtons.Controls.Add( this.buttonAllOnes );
            this.groupBoxDataSourceButtons.Location = new System.Drawing.Point( 12, 12 );
            this.groupBoxDataSourceButtons.Name = "groupBoxDataSourceButtons";
            this.groupBoxDataSourceButtons.Size = new System.Drawing.Size( 384, 72 );
            this.groupBoxDataSourceButtons.TabIndex = 10;
            this.groupBoxDataSourceButtons.TabStop = false;
            // 
            // buttonPn9Code
            // 
            this.buttonPn9Code.Location = new System.Drawing.Point( 132, 16 );
            this.buttonPn9Code.Name = "buttonPn9Code";
            this.buttonPn9Code.Size = new System.Drawing.Size( 120, 23 );
            this.buttonPn9Code.TabIndex = 6;
            this.buttonPn9Code.Text = "PN 9 Code";
            this.buttonPn9Code.Click += new System.EventHandler( this.buttonPN9Code_Click );
            // 
            // groupBoxDisplay
            // 
            this.groupBoxDisplay.Controls.Add( this.textBoxFilename );
            this.groupBoxDisplay.Location = new System.Drawing.Point( 12, 100 );
            this.groupBoxDisplay.Name = "groupBoxDisplay";
            this.groupBoxDisplay.Size = new System.Drawing.Size( 384, 56 );
            this.groupBoxDisplay.TabIndex = 11;
            this.groupBoxDisplay.TabStop = false;
            this.groupBoxDisplay.Text = "Segment Data Source File";
            // 
            // textBoxFilename
            // 
            this.textBoxFilename.Location = new System.Drawing.Point( 12, 20 );
            this.textBoxFilename.MaxLength = 255;
            this.textBoxFilename.Name = "textBoxFilename";
            this.textBoxFilename.ReadOnly = true;
            this.textBoxFilename.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.textBoxFilename.Size = new System.Drawing.Size( 360, 20 );
            this.textBoxFilename.TabIndex = 12;
            this.textBoxFilename.Text = "";
            this.textBoxFilename.WordWrap = false;
            // 
            // frmSegmentDataSource
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
            this.ClientSize = new System.Drawing.Size( 408, 215 );
            this.Controls.Add( this.groupBoxDisplay );
            this.Controls.Add( this.groupBoxDataSourceButtons );
            this.Controls.Add( this.buttonCancel );
            this.Controls.Add( this.buttonOk );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "$this.Icon" ) ) );
            this.Name = "frmSegmentDataSource";
            this.Text = "Segment Data Source";
            this.groupBoxDataSourceButtons.ResumeLayout( false );
            this.groupBoxDisplay.ResumeLayout( false );
            this.ResumeLayout( false );

        }
		#endregion

        // Control Events
        // ==============

        private void buttonUserFile_Click( object sender, EventArgs e ) {
            // Refresh Form

            newDataSource.type = (int)Sequence.DataType.User_File;

            // The type becomes User_File before the file dialog opens, so it stays User_File with
            // the previous filename even if the dialog is cancelled or the chosen file does not
            // exist.
            refreshForm( newDataSource);

            // Select File

            OpenFileDialog myDialog = new OpenFileDialog();
            myDialog.Title = "Open Text File";
            myDialog.Filter = "Text Files (*.txt)|*.txt";
            myDialog.FilterIndex = 1;
            myDialog.InitialDirectory = ConfigData.appProjectsPath;
            // Starts the dialog on the current filename, if one is set.
            myDialog.FileName = newDataSource.filename;
            // Puts the process working directory back after browsing.
            myDialog.RestoreDirectory = true;
            myDialog.Multiselect = false;

            if (myDialog.ShowDialog() == DialogResult.OK) {
                // Only an existing path is stored; otherwise the old filename is kept and a
                // message is shown.
                if (System.IO.File.Exists(myDialog.FileName)) {
                    newDataSource.filename = myDialog.FileName;
                }
                else {
                    MessageBox.Show("Could not read file.\n");
                }
            }

            // Refresh Form

            refreshForm( newDataSource );

        }

        /// <summary>
        /// The five fixed-pattern handlers differ only in the DataType they store; refreshForm does
        /// the display work and empties the filename box for each of them.
        /// </summary>
        private void buttonAltOnesZeros_Click( object sender, EventArgs e ) {
            newDataSource.type = (int)Sequence.DataType.Alt_1s_0s;
            refreshForm( newDataSource);
        }

        private void buttonAllOnes_Click( object sender, EventArgs e ) {
            newDataSource.type = (int)Sequence.DataType.All_1s;
            refreshForm( newDataSource);
        }

        private void buttonAllZeros_Click( object sender, EventArgs e ) {
            newDataSource.type = (int)Sequence.DataType.All_0s;
            refreshForm( newDataSource);
        }

        private void buttonPn15Code_Click( object sender, EventArgs e ) {
            newDataSource.type = (int)Sequence.DataType.PN_15_Code;
            refreshForm( newDataSource);
        }

        private void buttonPN9Code_Click( object sender, EventArgs e ) {
            newDataSource.type = (int)Sequence.DataType.PN_9_Code;
            refreshForm( newDataSource);
        }

        /// <summary>
        /// Copies only type and filename into the caller's object, then sets modified and clears
        /// calculated so the segment is marked changed and not yet calculated.
        /// </summary>
        private void buttonOk_Click( object sender, EventArgs e ) {
            this.dataSource.type     = this.newDataSource.type;
            this.dataSource.filename = this.newDataSource.filename;
            dataSource.modified = true;
            dataSource.calculated = false;
            this.Close();
        }

        // Control Display Methods
        // =======================

        private void refreshForm( Multiband_OFDM_UWB.Sequence.SegmentDataSource dataSource ) {

            // Last selected control

            if( lastButtonSelected != null )
                lastButtonSelected.BackColor = System.Windows.Forms.Control.DefaultBackColor;

            // Current control selected

            switch( dataSource.type ) {
                case ( int )Sequence.DataType.User_File:
                    buttonUserFile.BackColor = System.Drawing.Color.LimeGreen;
                    // Reads newDataSource rather than the parameter; every caller passes
                    // newDataSource, so both give the same filename.
                    textBoxFilename.Text = newDataSource.filename;
                    // Puts the caret at the end so a long path shows its file name, not its start,
                    // in the one-line read-only box.
                    textBoxFilename.Select( textBoxFilename.Text.Length, 0 );
                    lastButtonSelected = buttonUserFile;
                    break;
                case ( int )Sequence.DataType.Alt_1s_0s:
                    buttonAltOnesZeros.BackColor = System.Drawing.Color.LimeGreen;
                    textBoxFilename.Text = "";
                    lastButtonSelected = buttonAltOnesZeros;
                    break;
                case ( int )Sequence.DataType.All_1s:
                    buttonAllOnes.BackColor = System.Drawing.Color.LimeGreen;
                    textBoxFilename.Text = "";
                    lastButtonSelected = buttonAllOnes;
                    break;
                case ( int )Sequence.DataType.All_0s:
                    buttonAllZeros.BackColor = System.Drawing.Color.LimeGreen;
                    textBoxFilename.Text = "";
                    lastButtonSelected = buttonAllZeros;
                    break;
                case ( int )Sequence.DataType.PN_15_Code:
                    buttonPn15Code.BackColor = System.Drawing.Color.LimeGreen;
                    textBoxFilename.Text = "";
                    lastButtonSelected = buttonPn15Code;
                    break;
                case ( int )Sequence.DataType.PN_9_Code:
                    buttonPn9Code.BackColor = System.Drawing.Color.LimeGreen;
                    textBoxFilename.Text = "";
                    lastButtonSelected = buttonPn9Code;
                    break;
                // An unknown type leaves no button highlighted and skips the repaint, while
                // lastButtonSelected still refers to the button just reset.
                default:
                    return;
            }

            // Refresh

            this.Refresh();

        }

        #endregion
    }

    #region SegmentDataSourceEditor

    /// <summary>
    /// This class is used in conjunction with the SegmentDataSource
    /// class to provide a UITypeEditor class. It provides for an 
    /// editor, launchable from the Segment Data Source property in a
    /// Segment (IQ Data) sub-node of a Segment node.
    /// </summary>

    internal class SegmentDataSourceEditor : UITypeEditor 
    {

        #region Get Edit Style

        /// <summary>
        /// Returns Modal; EditValue below opens its own modal form.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context ) {
            return UITypeEditorEditStyle.Modal;
        }

        #endregion

        #region Edit Value

        /// <summary>
        /// Wraps the edited value in the form, waits for it to close and hands back the same
        /// object, changed only if OK was pressed; value must be a SegmentDataSource or the cast
        /// throws.
        /// </summary>
        public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value ) {

            // Create Form & Load Data

            using ( frmSegmentDataSource form = new frmSegmentDataSource( ( SegmentDataSource )value ) ) {

                // Show Model Form

                form.ShowDialog();

                // Return Value to Parent Node

                return form.dataSource;
            }

        }

        #endregion
    }

    #endregion

}
