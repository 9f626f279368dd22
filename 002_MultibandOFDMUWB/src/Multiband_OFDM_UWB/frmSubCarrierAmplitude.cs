/*
 * Edits an amplitude map for three bands through a working copy cloned from the caller's map.
 * Default Map sets every entry to 1.0, and User Defined loads three text lines from a chosen file.
 * Each change repaints the selection through refreshForm. Only OK writes back into subCarrierAmp,
 * so Cancel or Esc leaves the caller's object as it was. A separate button writes the all-1.0 map
 * as a text file in the layout the loader reads.
 */
namespace Multiband_OFDM_UWB
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Creates a form to set the sub carrier amplitude map.
    /// </summary>
    public class frmSubCarrierAmplitude : Form
    {
        private Button buttonDefault;
        private Button buttonSaveDefault;
        private Button buttonOk;
        private Button buttonCancel;
        private GroupBox groupBoxSubCarrierAmpButtons;
        private TextBox textBoxFilename;
        private Label labelSubCarrierAmplitudeMapUserFile;
        private Button buttonUserDefined;
        /// <summary>
        /// Button last painted as selected; refreshForm resets its colour before highlighting the
        /// button for the current type.
        /// </summary>
        private Button lastButtonSelected;
        /// <summary>
        /// Working copy that the buttons change; it reaches subCarrierAmp only through
        /// buttonOk_Click.
        /// </summary>
        private Sequence.SubCarrierAmplitude newSubCarrierAmp;
        /// <summary>
        /// Public subCarrierAmp object as part of the form.
        /// </summary>
        public Sequence.SubCarrierAmplitude subCarrierAmp;
        private Container components = null;

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public frmSubCarrierAmplitude()
        {
            this.InitializeComponent();
            base.CancelButton = this.buttonCancel;
        }

        /// <summary>
        /// Creates an instance given the subCarrierAmp as a parameter.
        /// </summary>
        /// <param name="subCarrierAmp"></param>
        public frmSubCarrierAmplitude(Sequence.SubCarrierAmplitude subCarrierAmp)
        {
            this.InitializeComponent();
            base.CancelButton = this.buttonCancel;
            this.subCarrierAmp = subCarrierAmp;
            // The dialog edits this copy, not the caller's object, until OK is pressed.
            this.newSubCarrierAmp = new Sequence.SubCarrierAmplitude(subCarrierAmp);
            this.refreshForm(this.newSubCarrierAmp);
        }


        /// <summary>
        /// Disposes of the components.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds the controls; the file label and the read-only filename box start hidden. Cancel
        /// has no Click handler and closes the dialog through CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(frmSubCarrierAmplitude));
            this.buttonDefault = new Button();
            this.buttonUserDefined = new Button();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.buttonSaveDefault = new Button();
            this.groupBoxSubCarrierAmpButtons = new GroupBox();
            this.labelSubCarrierAmplitudeMapUserFile = new Label();
            this.textBoxFilename = new TextBox();
            this.groupBoxSubCarrierAmpButtons.SuspendLayout();
            base.SuspendLayout();
            this.buttonDefault.Location = new Point(12, 28);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new Size(120, 23);
            this.buttonDefault.TabIndex = 0;
            this.buttonDefault.Text = "Default Map";
            this.buttonDefault.Click += new EventHandler(this.buttonDefault_Click);
            this.buttonUserDefined.Location = new Point(128, 28);
            this.buttonUserDefined.Name = "buttonUserDefined";
            this.buttonUserDefined.Size = new Size(120, 23);
            this.buttonUserDefined.TabIndex = 1;
            this.buttonUserDefined.Text = "User Defined";
            this.buttonUserDefined.Click += new EventHandler(this.buttonUserDefined_Click);
            this.buttonOk.Location = new Point(160, 232);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonCancel.Location = new Point(292, 232);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonSaveDefault.Location = new Point(12, 148);
            this.buttonSaveDefault.Name = "buttonSaveDefault";
            this.buttonSaveDefault.Size = new Size(256, 23);
            this.buttonSaveDefault.TabIndex = 3;
            this.buttonSaveDefault.Text = "Save Default Sub Carrier Amplitude Map to File";
            this.buttonSaveDefault.Click += new EventHandler(this.buttonSaveDefault_Click);
            this.groupBoxSubCarrierAmpButtons.Controls.Add(this.buttonDefault);
            this.groupBoxSubCarrierAmpButtons.Controls.Add(this.buttonUserDefined);
            this.groupBoxSubCarrierAmpButtons.Controls.Add(this.labelSubCarrierAmplitudeMapUserFile);
            this.groupBoxSubCarrierAmpButtons.Controls.Add(this.textBoxFilename);
            this.groupBoxSubCarrierAmpButtons.Controls.Add(this.buttonSaveDefault);
            this.groupBoxSubCarrierAmpButtons.Location = new Point(12, 12);
            this.groupBoxSubCarrierAmpButtons.Name = "groupBoxSubCarrierAmpButtons";
            this.groupBoxSubCarrierAmpButtons.Size = new Size(504, 188);
            this.groupBoxSubCarrierAmpButtons.TabIndex = 10;
            this.groupBoxSubCarrierAmpButtons.TabStop = false;
            this.labelSubCarrierAmplitudeMapUserFile.Location = new Point(12, 84);
            this.labelSubCarrierAmplitudeMapUserFile.Name = "labelSubCarrierAmplitudeMapUserFile";
            this.labelSubCarrierAmplitudeMapUserFile.Size = new Size(200, 16);
            this.labelSubCarrierAmplitudeMapUserFile.TabIndex = 13;
            this.labelSubCarrierAmplitudeMapUserFile.Text = "Sub Carrier Amplitude Map User File";
            this.labelSubCarrierAmplitudeMapUserFile.Visible = false;
            this.textBoxFilename.Location = new Point(12, 100);
            this.textBoxFilename.MaxLength = 255;
            this.textBoxFilename.Name = "textBoxFilename";
            this.textBoxFilename.ReadOnly = true;
            this.textBoxFilename.ScrollBars = ScrollBars.Horizontal;
            this.textBoxFilename.Size = new Size(480, 20);
            this.textBoxFilename.TabIndex = 12;
            this.textBoxFilename.Text = "";
            this.textBoxFilename.Visible = false;
            this.textBoxFilename.WordWrap = false;
            this.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(526, 271);
            base.Controls.Add(this.groupBoxSubCarrierAmpButtons);
            base.Controls.Add(this.buttonCancel);
            base.Controls.Add(this.buttonOk);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon)manager.GetObject("$this.Icon");
            base.Name = "frmSubCarrierAmplitude";
            this.Text = "Sub Carrier Amplitude Map";
            this.groupBoxSubCarrierAmpButtons.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void buttonDefault_Click(object sender, EventArgs e)
        {
            // DEFAULT marks the default map, with all 122 entries of each band set to 1.0.
            this.newSubCarrierAmp.type = Sequence.SubCarrierAmplitude.DEFAULT;
            for (int i = 0; i < Sequence.subcarrier_attenuation_mapSubCarrierMax; i++)
            {
                this.newSubCarrierAmp.subCarrierAmpMapBand0[i] = Sequence.subcarrier_attenuation_default_value;
                this.newSubCarrierAmp.subCarrierAmpMapBand1[i] = Sequence.subcarrier_attenuation_default_value;
                this.newSubCarrierAmp.subCarrierAmpMapBand2[i] = Sequence.subcarrier_attenuation_default_value;
            }
            this.refreshForm(this.newSubCarrierAmp);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Cloning the arrays gives subCarrierAmp its own storage, separate from the working
            // copy. Setting modified and clearing calculated mark the new map as changed.
            this.subCarrierAmp.type = this.newSubCarrierAmp.type;
            this.subCarrierAmp.filename = this.newSubCarrierAmp.filename;
            this.subCarrierAmp.subCarrierAmpMapBand0 = (double[])this.newSubCarrierAmp.subCarrierAmpMapBand0.Clone();
            this.subCarrierAmp.subCarrierAmpMapBand1 = (double[])this.newSubCarrierAmp.subCarrierAmpMapBand1.Clone();
            this.subCarrierAmp.subCarrierAmpMapBand2 = (double[])this.newSubCarrierAmp.subCarrierAmpMapBand2.Clone();
            this.subCarrierAmp.modified = true;
            this.subCarrierAmp.calculated = false;
            base.Close();
        }

        private void buttonSaveDefault_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = "Save Text File";
            dialog.Filter = "Text Files (*.txt)|*.txt";
            dialog.FilterIndex = 1;
            dialog.InitialDirectory = ConfigData.appProjectsPath;
            dialog.RestoreDirectory = true;
            dialog.DefaultExt = "txt";
            dialog.FileName = "DefaultSubCarrierAmpMap";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (dialog.FileName != "")
                {
                    try
                    {
                        using (StreamWriter writer = new StreamWriter(dialog.FileName))
                        {
                            // Writes three lines, one per band, each holding 122 values formatted
                            // as 1.0000 and followed by a space. The trailing space leaves an
                            // empty last token on reading, which the loader never reaches because
                            // it reads only the first 122 tokens.
                            for (int j = 0; j < Sequence.subcarrier_attenuation_mapBandMax; j++)
                            {
                                for (int i = 0; i < Sequence.subcarrier_attenuation_mapSubCarrierMax; i++)
                                {
                                    writer.Write(Sequence.subcarrier_attenuation_default_value.ToString("F4") + " ");
                                }
                                writer.WriteLine();
                            }
                        }
                    }
                    catch
                    {
                        // Any failure to open or write the file lands here with a generic message;
                        // the working map is untouched either way.
                        MessageBox.Show("Could not write file.");
                    }
                }
            }
            // The file holds the constant default, not the working map, and the working map stays
            // as it was; the repaint keeps the current selection.
            this.refreshForm(this.newSubCarrierAmp);
        }

        private void buttonUserDefined_Click(object sender, EventArgs e)
        {
            // Type 1 is set and painted before the file dialog opens, so User Defined shows as
            // selected while a file is chosen. Each failure path below returns the type to 0.
            this.newSubCarrierAmp.type = Sequence.SubCarrierAmplitude.USERDEFINED;
            this.refreshForm(this.newSubCarrierAmp);
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Open Text File";
            dialog.Filter = "Text Files (*.txt)|*.txt";
            dialog.FilterIndex = 1;
            dialog.InitialDirectory = ConfigData.appProjectsPath;
            dialog.FileName = this.newSubCarrierAmp.filename;
            dialog.RestoreDirectory = true;
            dialog.Multiselect = false;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(dialog.FileName))
                {
                    // lineIndex is the 0-based line being read and entryIndex the entry within it;
                    // both feed the error message in the catch. The filename below is stored even if
                    // parsing fails.
                    int lineIndex = 0;
                    int entryIndex = 0;
                    double[] band0 = new double[Sequence.subcarrier_attenuation_mapSubCarrierMax];
                    double[] band1 = new double[Sequence.subcarrier_attenuation_mapSubCarrierMax];
                    double[] band2 = new double[Sequence.subcarrier_attenuation_mapSubCarrierMax];
                    this.newSubCarrierAmp.filename = dialog.FileName;
                    try
                    {
                        using (StreamReader reader = new StreamReader(dialog.FileName))
                        {
                            string line = reader.ReadLine();
                            string[] tokens = Regex.Split(Regex.Replace(line, @"[:Wh|,|\r|\n]", " "), " ");
                            entryIndex = 0;
                            while (entryIndex < Sequence.subcarrier_attenuation_mapSubCarrierMax)
                            {
                                band0[entryIndex] = Convert.ToDouble(tokens[entryIndex]);
                                entryIndex++;
                            }
                            lineIndex = 1;
                            line = reader.ReadLine();
                            tokens = Regex.Split(Regex.Replace(line, @"[:Wh|,|\r|\n]", " "), " ");
                            entryIndex = 0;
                            while (entryIndex < Sequence.subcarrier_attenuation_mapSubCarrierMax)
                            {
                                band1[entryIndex] = Convert.ToDouble(tokens[entryIndex]);
                                entryIndex++;
                            }
                            lineIndex = 2;
                            line = reader.ReadLine();
                            tokens = Regex.Split(Regex.Replace(line, @"[:Wh|,|\r|\n]", " "), " ");
                            entryIndex = 0;
                            while (entryIndex < Sequence.subcarrier_attenuation_mapSubCarrierMax)
                            {
                                band2[entryIndex] = Convert.ToDouble(tokens[entryIndex]);
                                entryIndex++;
                            }
                        }
                        // The bands are replaced only after all three lines parse, so a bad file
                        // leaves the previous arrays in place.
                        this.newSubCarrierAmp.subCarrierAmpMapBand0 = (double[])band0.Clone();
                        this.newSubCarrierAmp.subCarrierAmpMapBand1 = (double[])band1.Clone();
                        this.newSubCarrierAmp.subCarrierAmpMapBand2 = (double[])band2.Clone();
                        MessageBox.Show("Sub-Carrier Amplitude Map updated successfully.");
                    }
                    catch
                    {
                        // Reports 1-based positions. For example, a bad third value on the second
                        // line leaves lineIndex at 1 and entryIndex at 2, shown as Line: 2, Entry: 3.
                        // A file with too few lines fails when ReadLine returns null, and the missing
                        // line's number is reported.
                        MessageBox.Show("Error reading file\n" + dialog.FileName + "\nInvalid value - Line: " + (lineIndex + 1).ToString() + ", Entry: " + (entryIndex + 1).ToString());
                        // Falling back to type 0 repaints Default Map as selected, while the band
                        // arrays keep their earlier values.
                        this.newSubCarrierAmp.type = Sequence.SubCarrierAmplitude.DEFAULT;
                    }
                }
                else
                {
                    MessageBox.Show("Could not read file.\n");
                    this.newSubCarrierAmp.type = Sequence.SubCarrierAmplitude.DEFAULT;
                }
            }
            else
            {
                // Cancelling the file dialog also sets type 0 without touching the band arrays.
                this.newSubCarrierAmp.type = Sequence.SubCarrierAmplitude.DEFAULT;
            }
            this.refreshForm(this.newSubCarrierAmp);
        }

        private void refreshForm(Sequence.SubCarrierAmplitude subCarrierAmp)
        {
            // Clearing the old highlight first means at most one button is green.
            if (this.lastButtonSelected != null)
            {
                this.lastButtonSelected.BackColor = Control.DefaultBackColor;
            }
            switch (subCarrierAmp.type)
            {
                case Sequence.SubCarrierAmplitude.DEFAULT:
                    this.buttonDefault.BackColor = Color.LimeGreen;
                    this.textBoxFilename.Text = "";
                    this.labelSubCarrierAmplitudeMapUserFile.Visible = this.textBoxFilename.Visible = false;
                    this.lastButtonSelected = this.buttonDefault;
                    break;

                case Sequence.SubCarrierAmplitude.USERDEFINED:
                    this.buttonUserDefined.BackColor = Color.LimeGreen;
                    // Shows the loaded filename and puts the caret at its end, so the tail of a
                    // long path is in view.
                    this.textBoxFilename.Text = this.newSubCarrierAmp.filename;
                    this.textBoxFilename.Select(this.textBoxFilename.Text.Length, 0);
                    this.labelSubCarrierAmplitudeMapUserFile.Visible = this.textBoxFilename.Visible = true;
                    this.lastButtonSelected = this.buttonUserDefined;
                    break;

                // Any other type returns with no button highlighted and lastButtonSelected
                // unchanged.
                default:
                    return;
            }
            this.Refresh();
        }

    }
}
