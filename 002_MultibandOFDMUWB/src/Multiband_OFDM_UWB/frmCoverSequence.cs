/*
 * Provides a modal editor for the two ±1 preamble cover sequences, one for the long format and one
 * for the short format, and shows the length of each. The constructor copies the caller's
 * CoverSequence into newCoverSeq, and every button, keystroke and focus change edits only that
 * copy. refreshForm then redraws the button highlight, the read-only state and the text from
 * newCoverSeq. OK copies the working values back into the caller's object and flags it as changed;
 * Cancel closes without touching it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Multiband_OFDM_UWB
{
	/// <summary>
	/// Preamble cover sequence dialog.
	/// </summary>
	public class frmCoverSequence : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label labelStandardCoverSequence;
        private System.Windows.Forms.TextBox textBoxStandardCoverSequence;
        private System.Windows.Forms.Label labelStandardLength;
        private System.Windows.Forms.TextBox textBoxStandardLength;
        private System.Windows.Forms.Label labelStreamingCoverSequence;
        private System.Windows.Forms.TextBox textBoxStreamingCoverSequence;
        private System.Windows.Forms.Label labelStreamingLength;
        private System.Windows.Forms.TextBox textBoxStreamingLength;
        private System.Windows.Forms.Button buttonUserDefined;
        private System.Windows.Forms.Button buttonDefault;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxPacket;
        /// <summary>
        /// Holds the button currently painted green, so refreshForm can restore its default colour
        /// before highlighting the new choice.
        /// </summary>
        private System.Windows.Forms.Button lastButtonSelected;
        /// <summary>
        /// The caller's object, which is written only by buttonOk_Click.
        /// </summary>
        public Sequence.CoverSequence coverSeq;
        /// <summary>
        /// The working copy that all edits change; only the overload that takes a CoverSequence
        /// fills this field and coverSeq, and the handlers use both.
        /// </summary>
        public Sequence.CoverSequence newCoverSeq;
 
		private System.ComponentModel.Container components = null;

		public frmCoverSequence()
		{
			InitializeComponent();

			// set Cancel button
			this.CancelButton = buttonCancel;
		}

		public frmCoverSequence(Sequence.CoverSequence coverSeq)
		{
			InitializeComponent();

			// set Cancel button
			this.CancelButton = buttonCancel;

			this.coverSeq = coverSeq;
            // Editing a copy is what lets Cancel discard changes, since the CancelButton closes
            // the form without copying anything back.
            this.newCoverSeq = new Sequence.CoverSequence(coverSeq);

            refreshForm(this.newCoverSeq);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmCoverSequence));
            this.buttonDefault = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonUserDefined = new System.Windows.Forms.Button();
            this.groupBoxPacket = new System.Windows.Forms.GroupBox();
            this.labelStandardCoverSequence = new System.Windows.Forms.Label();
            this.labelStandardLength = new System.Windows.Forms.Label();
            this.textBoxStandardLength = new System.Windows.Forms.TextBox();
            this.textBoxStandardCoverSequence = new System.Windows.Forms.TextBox();
            this.labelStreamingCoverSequence = new System.Windows.Forms.Label();
            this.labelStreamingLength = new System.Windows.Forms.Label();
            this.textBoxStreamingLength = new System.Windows.Forms.TextBox();
            this.textBoxStreamingCoverSequence = new System.Windows.Forms.TextBox();
            this.groupBoxPacket.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonDefault
            // 
            this.buttonDefault.Location = new System.Drawing.Point(12, 24);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(120, 23);
            this.buttonDefault.TabIndex = 0;
            this.buttonDefault.Text = "Default";
            this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(116, 252);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.TabIndex = 10;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(212, 252);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 11;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonUserDefined
            // 
            this.buttonUserDefined.Location = new System.Drawing.Point(132, 24);
            this.buttonUserDefined.Name = "buttonUserDefined";
            this.buttonUserDefined.Size = new System.Drawing.Size(120, 23);
            this.buttonUserDefined.TabIndex = 3;
            this.buttonUserDefined.Text = "User Defined";
            this.buttonUserDefined.Click += new System.EventHandler(this.buttonUserDefined_Click);
            // 
            // groupBoxPacket
            // 
            this.groupBoxPacket.Controls.Add(this.labelStandardCoverSequence);
            this.groupBoxPacket.Controls.Add(this.labelStandardLength);
            this.groupBoxPacket.Controls.Add(this.textBoxStandardLength);
            this.groupBoxPacket.Controls.Add(this.textBoxStandardCoverSequence);
            this.groupBoxPacket.Controls.Add(this.buttonDefault);
            this.groupBoxPacket.Controls.Add(this.buttonUserDefined);
            this.groupBoxPacket.Controls.Add(this.labelStreamingCoverSequence);
            this.groupBoxPacket.Controls.Add(this.labelStreamingLength);
            this.groupBoxPacket.Controls.Add(this.textBoxStreamingLength);
            this.groupBoxPacket.Controls.Add(this.textBoxStreamingCoverSequence);
            this.groupBoxPacket.Location = new System.Drawing.Point(12, 12);
            this.groupBoxPacket.Name = "groupBoxPacket";
            this.groupBoxPacket.Size = new System.Drawing.Size(384, 212);
            this.groupBoxPacket.TabIndex = 10;
            this.groupBoxPacket.TabStop = false;
            // 
            // labelStandardCoverSequence
            // 
            this.labelStandardCoverSequence.Location = new System.Drawing.Point(12, 96);
            this.labelStandardCoverSequence.Name = "labelStandardCoverSequence";
            this.labelStandardCoverSequence.Size = new System.Drawing.Size(208, 20);
            this.labelStandardCoverSequence.TabIndex = 16;
            this.labelStandardCoverSequence.Text = "Long Format Preamble Cover Sequence";
            this.labelStandardCoverSequence.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelStandardLength
            // 
            this.labelStandardLength.Location = new System.Drawing.Point(296, 92);
            this.labelStandardLength.Name = "labelStandardLength";
            this.labelStandardLength.Size = new System.Drawing.Size(44, 20);
            this.labelStandardLength.TabIndex = 15;
            this.labelStandardLength.Text = "Length:";
            this.labelStandardLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxStandardLength
            // 
            this.textBoxStandardLength.Location = new System.Drawing.Point(340, 92);
            this.textBoxStandardLength.MaxLength = 255;
            this.textBoxStandardLength.Name = "textBoxStandardLength";
            this.textBoxStandardLength.ReadOnly = true;
            this.textBoxStandardLength.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.textBoxStandardLength.Size = new System.Drawing.Size(32, 20);
            this.textBoxStandardLength.TabIndex = 14;
            this.textBoxStandardLength.Text = "";
            this.textBoxStandardLength.WordWrap = false;
            // 
            // textBoxStandardCoverSequence
            // 
            this.textBoxStandardCoverSequence.Location = new System.Drawing.Point(12, 116);
            this.textBoxStandardCoverSequence.MaxLength = 255;
            this.textBoxStandardCoverSequence.Name = "textBoxStandardCoverSequence";
            this.textBoxStandardCoverSequence.ReadOnly = true;
            this.textBoxStandardCoverSequence.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.textBoxStandardCoverSequence.Size = new System.Drawing.Size(360, 20);
            this.textBoxStandardCoverSequence.TabIndex = 13;
            this.textBoxStandardCoverSequence.Text = "";
            this.textBoxStandardCoverSequence.WordWrap = false;
            this.textBoxStandardCoverSequence.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxStandardCoverSequence_KeyPress);
            this.textBoxStandardCoverSequence.Leave += new System.EventHandler(this.textBoxStandardCoverSequence_Leave);
            // 
            // labelStreamingCoverSequence
            // 
            this.labelStreamingCoverSequence.Location = new System.Drawing.Point(12, 164);
            this.labelStreamingCoverSequence.Name = "labelStreamingCoverSequence";
            this.labelStreamingCoverSequence.Size = new System.Drawing.Size(212, 20);
            this.labelStreamingCoverSequence.TabIndex = 17;
            this.labelStreamingCoverSequence.Text = "Short Format Preamble Cover Sequence";
            this.labelStreamingCoverSequence.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelStreamingLength
            // 
            this.labelStreamingLength.Location = new System.Drawing.Point(296, 160);
            this.labelStreamingLength.Name = "labelStreamingLength";
            this.labelStreamingLength.Size = new System.Drawing.Size(44, 20);
            this.labelStreamingLength.TabIndex = 19;
            this.labelStreamingLength.Text = "Length:";
            this.labelStreamingLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxStreamingLength
            // 
            this.textBoxStreamingLength.Location = new System.Drawing.Point(340, 160);
            this.textBoxStreamingLength.MaxLength = 255;
            this.textBoxStreamingLength.Name = "textBoxStreamingLength";
            this.textBoxStreamingLength.ReadOnly = true;
            this.textBoxStreamingLength.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.textBoxStreamingLength.Size = new System.Drawing.Size(32, 20);
            this.textBoxStreamingLength.TabIndex = 18;
            this.textBoxStreamingLength.Text = "";
            this.textBoxStreamingLength.WordWrap = false;
            // 
            // textBoxStreamingCoverSequence
            // 
            this.textBoxStreamingCoverSequence.Location = new System.Drawing.Point(12, 184);
            this.textBoxStreamingCoverSequence.MaxLength = 255;
            this.textBoxStreamingCoverSequence.Name = "textBoxStreamingCoverSequence";
            this.textBoxStreamingCoverSequence.ReadOnly = true;
            this.textBoxStreamingCoverSequence.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.textBoxStreamingCoverSequence.Size = new System.Drawing.Size(360, 20);
            this.textBoxStreamingCoverSequence.TabIndex = 12;
            this.textBoxStreamingCoverSequence.Text = "";
            this.textBoxStreamingCoverSequence.WordWrap = false;
            this.textBoxStreamingCoverSequence.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxStreamingCoverSequence_KeyPress);
            this.textBoxStreamingCoverSequence.Leave += new System.EventHandler(this.textBoxStreamingCoverSequence_Leave);
            // 
            // frmCoverSequence
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(408, 287);
            this.Controls.Add(this.groupBoxPacket);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmCoverSequence";
            this.Text = "Preamble Cover Sequence";
            this.groupBoxPacket.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        private void buttonDefault_Click(object sender, System.EventArgs e)
        {
            // DEFAULT makes both sequence boxes read-only in refreshForm.
            this.newCoverSeq.type = Sequence.CoverSequence.DEFAULT;
            refreshForm(this.newCoverSeq);
            // Cloning keeps the default arrays apart from the working arrays, so later user edits
            // to the working arrays leave the defaults unchanged.
            this.newCoverSeq.syncSymbolsStandard = (int[])this.newCoverSeq.syncSymbolsStandardDefault.Clone();
            this.newCoverSeq.standardLength = this.newCoverSeq.syncSymbolsStandard.Length;
            this.newCoverSeq.syncSymbolsStreaming = (int[])this.newCoverSeq.syncSymbolsStreamingDefault.Clone();
            this.newCoverSeq.streamingLength = this.newCoverSeq.syncSymbolsStreaming.Length;
            // A second refresh is needed because the first one ran before the defaults were
            // restored and showed the old sequences.
            refreshForm(this.newCoverSeq);
        }

        private void buttonUserDefined_Click(object sender, System.EventArgs e)
        {
            // USERDEFINED makes both sequence boxes editable; the current sequences stay as they
            // are.
            this.newCoverSeq.type = Sequence.CoverSequence.USERDEFINED;
            refreshForm(this.newCoverSeq);
        }

        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            // The arrays are cloned so the caller's object shares no array with the working copy.
            this.coverSeq.type = newCoverSeq.type;
            this.coverSeq.standardLength = newCoverSeq.standardLength;
            this.coverSeq.syncSymbolsStandard = (int[])newCoverSeq.syncSymbolsStandard.Clone();
            this.coverSeq.streamingLength = newCoverSeq.streamingLength;
            this.coverSeq.syncSymbolsStreaming = (int[])newCoverSeq.syncSymbolsStreaming.Clone();
            // Flags the caller's object as modified and not yet calculated, so code that reads it
            // can see it has changed.
            this.coverSeq.modified = true;
            this.coverSeq.calculated = false;
            this.Close();
        }

        private void textBoxStandardCoverSequence_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char key = e.KeyChar;
            // Only backspace, space, '1', ',' and '-' reach the box; setting Handled drops every
            // other character.
            switch (key)
            {
                case '\b':		// BackSpace
                case ' ':
                case '1':
                case ',':
                case '-':       break;
                // Enter parses the text into the working sequence at once instead of waiting for
                // the box to lose focus, and is then swallowed.
                case (char) 13:
                    if (!textBoxStandardCoverSequence.ReadOnly)
                    {
                        newCoverSeq.syncSymbolsStandard = ParseCoverSequenceValues(textBoxStandardCoverSequence.Text);
                        newCoverSeq.standardLength = newCoverSeq.syncSymbolsStandard.Length;
                        refreshForm(newCoverSeq);
                    }
                    e.Handled = true;
                    break;
                default:
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Leaving the box commits the typed text the same way Enter does, so edits are kept even
        /// without pressing Enter.
        /// </summary>
        private void textBoxStandardCoverSequence_Leave(object sender, System.EventArgs e)
        {
            if (!textBoxStandardCoverSequence.ReadOnly)
            {
                newCoverSeq.syncSymbolsStandard = ParseCoverSequenceValues(textBoxStandardCoverSequence.Text);
                newCoverSeq.standardLength = newCoverSeq.syncSymbolsStandard.Length;
                refreshForm(newCoverSeq);
            }
        }

        private void textBoxStreamingCoverSequence_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char key = e.KeyChar;
            switch (key)
            {
                case '\b':		// BackSpace
                case ' ':
                case '1':
                case ',':
                case '-':       break;
                // Same Enter handling as the long-format box, but writes the short-format sequence
                // and length.
                case (char) 13:
                    if (!textBoxStreamingCoverSequence.ReadOnly)
                    {
                        newCoverSeq.syncSymbolsStreaming = ParseCoverSequenceValues(textBoxStreamingCoverSequence.Text);
                        newCoverSeq.streamingLength = newCoverSeq.syncSymbolsStreaming.Length;
                        refreshForm(newCoverSeq);
                    }
                    e.Handled = true;
                    break;
                default:
                    e.Handled = true;
                    break;
            }
        }

        private void textBoxStreamingCoverSequence_Leave(object sender, System.EventArgs e)
        {
            if (!textBoxStreamingCoverSequence.ReadOnly)
            {
                newCoverSeq.syncSymbolsStreaming = ParseCoverSequenceValues(textBoxStreamingCoverSequence.Text);
                newCoverSeq.streamingLength = newCoverSeq.syncSymbolsStreaming.Length;
                refreshForm(newCoverSeq);
            }
        }

        /// <summary>
        /// Turns typed text into an array that holds only the values 1 and -1. Pieces that fail to
        /// convert or hold any other number are skipped. For example, "1,-1,,1" becomes "1 -1  1",
        /// splits into "1", "-1", "", "1", and yields {1, -1, 1}. An empty string yields an empty
        /// array.
        /// </summary>
        private int[] ParseCoverSequenceValues(string textbuf)
        {
            string[] arrayOfTextSplit;
            int count = 0;

            // replace all commas and Cr/Lf with spaces
            arrayOfTextSplit = Regex.Split(Regex.Replace(textbuf, @"[:Wh|,|\r|\n]", " "), @" ");

            // Sized for the worst case where every piece is valid; count tracks how many slots are
            // actually used.
            int[] tempResults = new int[arrayOfTextSplit.Length];

            foreach (string s in arrayOfTextSplit)
            {
                try
                {
                    // Empty pieces, which come from runs of spaces, make this throw; the empty
                    // catch drops them.
                    int value = Convert.ToInt32(s);
                    if( value == 1 || value == -1)
                    {
                        tempResults[count] = Convert.ToInt32(s);
                        count++;
                    }
                }
                catch
                {
                }
            }

            int length = count;

            // Copies the valid values into an array of exact length so that .Length equals the
            // sequence length stored by the callers.
            int[] results = new int[length];
            for (count = 0; count < length; count++)
            {
                results[count] = tempResults[count];
            }

            return results;
        }

        // Refresh form display
        private void refreshForm(Sequence.CoverSequence coverSeq)
        {
            if (this.lastButtonSelected != null)
            {
                this.lastButtonSelected.BackColor = Control.DefaultBackColor;
            }

            // Only DEFAULT and USERDEFINED are handled; any other type returns before the text
            // boxes are updated.
            switch (coverSeq.type)
            {
                case Sequence.CoverSequence.DEFAULT:
                    {
                        buttonDefault.BackColor = Color.LimeGreen;
                        textBoxStandardCoverSequence.ReadOnly = true;
                        textBoxStreamingCoverSequence.ReadOnly = true;

                        this.lastButtonSelected = buttonDefault;
                    }
                    break;

                case Sequence.CoverSequence.USERDEFINED:
                    {
                        buttonUserDefined.BackColor = Color.LimeGreen;
                        textBoxStandardCoverSequence.ReadOnly = false;
                        textBoxStreamingCoverSequence.ReadOnly = false;

                        this.lastButtonSelected = buttonUserDefined;
                    }
                    break;

                default:
                    return;
            }

            // cover sequence
            textBoxStandardCoverSequence.Text = newCoverSeq.ToStandardData();
            if (!textBoxStandardCoverSequence.ReadOnly)
            {
                // Places the caret at the end of the text, because replacing Text moves it to the
                // start.
                textBoxStandardCoverSequence.Select(textBoxStandardCoverSequence.Text.Length, 0);
            }
            // The length boxes are set read-only in the designer and nothing shown changes that,
            // so this branch always runs.
            if (textBoxStandardLength.ReadOnly)
            {
                textBoxStandardLength.Text = newCoverSeq.syncSymbolsStandard.Length.ToString();
            }

            // cover sequence
            textBoxStreamingCoverSequence.Text = newCoverSeq.ToStreamingData();
            if (!textBoxStreamingCoverSequence.ReadOnly)
            {
                textBoxStreamingCoverSequence.Select(textBoxStreamingCoverSequence.Text.Length, 0);
            }
            if (textBoxStreamingLength.ReadOnly)
            {
                textBoxStreamingLength.Text = newCoverSeq.syncSymbolsStreaming.Length.ToString();
            }

            // Forces an immediate repaint so the new button colours show at once.
            this.Refresh();
        }
    }

    internal class CoverSequenceEditor : System.Drawing.Design.UITypeEditor
    {
        // Opens frmCoverSequence modally from the property grid.
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }

        // Returns the same object that was passed in, changed in place after OK.
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (frmCoverSequence form = new frmCoverSequence((Sequence.CoverSequence)value))
            {
                form.ShowDialog();
                return form.coverSeq;
            }
        }
    }
}
