/*
 * Lets the user edit a MAC header in a modal dialog that works on a copy. The constructor copies
 * the given header into newHeader. Each pattern button sets its type and calls refreshForm, which
 * rebuilds the bytes, highlights the button and chooses which text boxes are editable. Typed hex
 * is parsed by ParseHexBytes when the user presses Enter or leaves the box, and file load and save
 * move that same hex text. Only OK copies the type, length and a clone of the bytes back into the
 * original header, and MacEditor returns that same header object to the property grid.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Multiband_OFDM_UWB
{
	/// <summary>
	/// This form is a foundation by which individual MAC headers
	/// are created and edited.  The header to be edited is sent
	/// in as a constructor argument.
	/// </summary>
	public class frmMacHeader : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonDefault;
		private System.Windows.Forms.Button buttonAltOnesZeros;
		private System.Windows.Forms.Button buttonAllOnes;
		private System.Windows.Forms.Button buttonAllZeros;
		private System.Windows.Forms.Button buttonPnCode;
		private System.Windows.Forms.Button buttonUserDefined;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonLoadFromFile;
		private System.Windows.Forms.Button buttonSaveToFile;

		private System.Windows.Forms.GroupBox groupBoxMacHeaderButtons;
		private System.Windows.Forms.GroupBox groupBoxDisplay;
		private System.Windows.Forms.Label labelLength;
		private System.Windows.Forms.TextBox textBoxLength;

		private System.Windows.Forms.TextBox textBoxEntry;
		private System.Windows.Forms.Label labelMacDataEntry;

		/// <summary>
		/// Holds the pattern button that is currently highlighted, so the next refreshForm can
		/// reset its colour before it highlights the new one.
		/// </summary>
		private System.Windows.Forms.Button lastButtonSelected;
		/// <summary>
		/// header is the caller's object and changes only in buttonOk_Click. newHeader is the
		/// working copy that every button and text box edits, so Cancel or closing the window
		/// leaves header untouched.
		/// </summary>
		public Sequence.MacHeader header, newHeader;
		private System.ComponentModel.Container components = null;
	
		public frmMacHeader()
		{
			InitializeComponent();
			// Makes the Escape key and the Cancel button close the form without running
			// buttonOk_Click.
			this.CancelButton = this.buttonCancel;
		}


		/// <summary>
		/// This constructor is used when the main form wants to
		/// send in the header to be displayed and edited.
		/// </summary>
		/// <param name="header">The MAC header object sent in.</param>
		public frmMacHeader(Sequence.MacHeader header)
		{
			InitializeComponent();
			this.CancelButton = this.buttonCancel;
			this.header = header;
			// All edits go to this copy, and refreshForm fills the boxes and highlights the button
			// for the header's current type.
			newHeader = new Sequence.MacHeader(header);
			refreshForm(newHeader);
		}


		protected override void Dispose( bool disposing )
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMacHeader));
            this.buttonDefault = new System.Windows.Forms.Button();
            this.buttonUserDefined = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAltOnesZeros = new System.Windows.Forms.Button();
            this.buttonAllOnes = new System.Windows.Forms.Button();
            this.buttonPnCode = new System.Windows.Forms.Button();
            this.buttonAllZeros = new System.Windows.Forms.Button();
            this.textBoxEntry = new System.Windows.Forms.TextBox();
            this.buttonSaveToFile = new System.Windows.Forms.Button();
            this.buttonLoadFromFile = new System.Windows.Forms.Button();
            this.groupBoxMacHeaderButtons = new System.Windows.Forms.GroupBox();
            this.groupBoxDisplay = new System.Windows.Forms.GroupBox();
            this.labelMacDataEntry = new System.Windows.Forms.Label();
            this.textBoxLength = new System.Windows.Forms.TextBox();
            this.labelLength = new System.Windows.Forms.Label();
            this.groupBoxMacHeaderButtons.SuspendLayout();
            this.groupBoxDisplay.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonDefault
            // 
            this.buttonDefault.Location = new System.Drawing.Point(12, 16);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(120, 23);
            this.buttonDefault.TabIndex = 0;
            this.buttonDefault.Text = "Default Header";
            this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // buttonUserDefined
            // 
            this.buttonUserDefined.Location = new System.Drawing.Point(252, 40);
            this.buttonUserDefined.Name = "buttonUserDefined";
            this.buttonUserDefined.Size = new System.Drawing.Size(120, 23);
            this.buttonUserDefined.TabIndex = 5;
            this.buttonUserDefined.Text = "User Defined";
            this.buttonUserDefined.Click += new System.EventHandler(this.buttonUserDefined_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(116, 256);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.TabIndex = 10;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(208, 256);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 11;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonAltOnesZeros
            // 
            this.buttonAltOnesZeros.Location = new System.Drawing.Point(12, 40);
            this.buttonAltOnesZeros.Name = "buttonAltOnesZeros";
            this.buttonAltOnesZeros.Size = new System.Drawing.Size(120, 23);
            this.buttonAltOnesZeros.TabIndex = 1;
            this.buttonAltOnesZeros.Text = "Alt 1\'s and 0\'s";
            this.buttonAltOnesZeros.Click += new System.EventHandler(this.buttonAltOnesZeros_Click);
            // 
            // buttonAllOnes
            // 
            this.buttonAllOnes.Location = new System.Drawing.Point(132, 16);
            this.buttonAllOnes.Name = "buttonAllOnes";
            this.buttonAllOnes.Size = new System.Drawing.Size(120, 23);
            this.buttonAllOnes.TabIndex = 2;
            this.buttonAllOnes.Text = "All Ones";
            this.buttonAllOnes.Click += new System.EventHandler(this.buttonAllOnes_Click);
            // 
            // buttonPnCode
            // 
            this.buttonPnCode.Location = new System.Drawing.Point(252, 16);
            this.buttonPnCode.Name = "buttonPnCode";
            this.buttonPnCode.Size = new System.Drawing.Size(120, 23);
            this.buttonPnCode.TabIndex = 4;
            this.buttonPnCode.Text = "PN 15 Code";
            this.buttonPnCode.Click += new System.EventHandler(this.buttonPnCode_Click);
            // 
            // buttonAllZeros
            // 
            this.buttonAllZeros.Location = new System.Drawing.Point(132, 40);
            this.buttonAllZeros.Name = "buttonAllZeros";
            this.buttonAllZeros.Size = new System.Drawing.Size(120, 23);
            this.buttonAllZeros.TabIndex = 3;
            this.buttonAllZeros.Text = "All Zeros";
            this.buttonAllZeros.Click += new System.EventHandler(this.buttonAllZeros_Click);
            // 
            // textBoxEntry
            // 
            this.textBoxEntry.Location = new System.Drawing.Point(12, 100);
            this.textBoxEntry.MaxLength = 255;
            this.textBoxEntry.Name = "textBoxEntry";
            this.textBoxEntry.ReadOnly = true;
            this.textBoxEntry.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.textBoxEntry.Size = new System.Drawing.Size(360, 20);
            this.textBoxEntry.TabIndex = 7;
            this.textBoxEntry.Text = "";
            this.textBoxEntry.WordWrap = false;
            this.textBoxEntry.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxEntry_KeyPress);
            this.textBoxEntry.Leave += new System.EventHandler(this.textBoxEntry_Leave);
            // 
            // buttonSaveToFile
            // 
            this.buttonSaveToFile.Enabled = false;
            this.buttonSaveToFile.Location = new System.Drawing.Point(284, 44);
            this.buttonSaveToFile.Name = "buttonSaveToFile";
            this.buttonSaveToFile.Size = new System.Drawing.Size(84, 23);
            this.buttonSaveToFile.TabIndex = 9;
            this.buttonSaveToFile.Text = "Save to File";
            this.buttonSaveToFile.Click += new System.EventHandler(this.buttonSaveToFile_Click);
            // 
            // buttonLoadFromFile
            // 
            this.buttonLoadFromFile.Enabled = false;
            this.buttonLoadFromFile.Location = new System.Drawing.Point(200, 44);
            this.buttonLoadFromFile.Name = "buttonLoadFromFile";
            this.buttonLoadFromFile.Size = new System.Drawing.Size(84, 23);
            this.buttonLoadFromFile.TabIndex = 8;
            this.buttonLoadFromFile.Text = "Load from File";
            this.buttonLoadFromFile.Click += new System.EventHandler(this.buttonLoadFromFile_Click);
            // 
            // groupBoxMacHeaderButtons
            // 
            this.groupBoxMacHeaderButtons.Controls.Add(this.buttonDefault);
            this.groupBoxMacHeaderButtons.Controls.Add(this.buttonUserDefined);
            this.groupBoxMacHeaderButtons.Controls.Add(this.buttonPnCode);
            this.groupBoxMacHeaderButtons.Controls.Add(this.buttonAltOnesZeros);
            this.groupBoxMacHeaderButtons.Controls.Add(this.buttonAllZeros);
            this.groupBoxMacHeaderButtons.Controls.Add(this.buttonAllOnes);
            this.groupBoxMacHeaderButtons.Location = new System.Drawing.Point(12, 12);
            this.groupBoxMacHeaderButtons.Name = "groupBoxMacHeaderButtons";
            this.groupBoxMacHeaderButtons.Size = new System.Drawing.Size(384, 76);
            this.groupBoxMacHeaderButtons.TabIndex = 10;
            this.groupBoxMacHeaderButtons.TabStop = false;
            // 
            // groupBoxDisplay
            // 
            this.groupBoxDisplay.Controls.Add(this.labelMacDataEntry);
            this.groupBoxDisplay.Controls.Add(this.textBoxLength);
            this.groupBoxDisplay.Controls.Add(this.labelLength);
            this.groupBoxDisplay.Controls.Add(this.textBoxEntry);
            this.groupBoxDisplay.Controls.Add(this.buttonLoadFromFile);
            this.groupBoxDisplay.Controls.Add(this.buttonSaveToFile);
            this.groupBoxDisplay.Location = new System.Drawing.Point(12, 104);
            this.groupBoxDisplay.Name = "groupBoxDisplay";
            this.groupBoxDisplay.Size = new System.Drawing.Size(384, 128);
            this.groupBoxDisplay.TabIndex = 11;
            this.groupBoxDisplay.TabStop = false;
            this.groupBoxDisplay.Text = "MAC Header Display";
            // 
            // labelMacDataEntry
            // 
            this.labelMacDataEntry.Location = new System.Drawing.Point(12, 76);
            this.labelMacDataEntry.Name = "labelMacDataEntry";
            this.labelMacDataEntry.Size = new System.Drawing.Size(196, 23);
            this.labelMacDataEntry.TabIndex = 10;
            this.labelMacDataEntry.Text = "MAC Header data (Hex Bytes)";
            this.labelMacDataEntry.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxLength
            // 
            this.textBoxLength.Location = new System.Drawing.Point(308, 20);
            this.textBoxLength.MaxLength = 3;
            this.textBoxLength.Name = "textBoxLength";
            this.textBoxLength.ReadOnly = true;
            this.textBoxLength.Size = new System.Drawing.Size(60, 20);
            this.textBoxLength.TabIndex = 6;
            this.textBoxLength.Text = "";
            this.textBoxLength.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxLength_KeyPress);
            this.textBoxLength.TextChanged += new System.EventHandler(this.textBoxLength_TextChanged);
            // 
            // labelLength
            // 
            this.labelLength.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelLength.Location = new System.Drawing.Point(200, 16);
            this.labelLength.Name = "labelLength";
            this.labelLength.Size = new System.Drawing.Size(112, 28);
            this.labelLength.TabIndex = 9;
            this.labelLength.Text = "MAC Header Length:";
            this.labelLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmMacHeader
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(408, 291);
            this.Controls.Add(this.groupBoxDisplay);
            this.Controls.Add(this.groupBoxMacHeaderButtons);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMacHeader";
            this.Text = "MAC Header";
            this.groupBoxMacHeaderButtons.ResumeLayout(false);
            this.groupBoxDisplay.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion


		private void buttonDefault_Click(object sender, System.EventArgs e)
		{
			// Each pattern button only sets the type; refreshForm then builds the matching bytes
			// and length from it.
			newHeader.type = Sequence.MacHeaderType.Default;
			refreshForm(newHeader);
		}


		private void buttonAltOnesZeros_Click(object sender, System.EventArgs e)
		{
			newHeader.type = Sequence.MacHeaderType.TestAltOnesZeros;
			refreshForm(newHeader);
		}


		private void buttonAllOnes_Click(object sender, System.EventArgs e)
		{
			newHeader.type = Sequence.MacHeaderType.TestAllOnes;
			refreshForm(newHeader);
		}


		private void buttonAllZeros_Click(object sender, System.EventArgs e)
		{
			newHeader.type = Sequence.MacHeaderType.TestAllZeros;
			refreshForm(newHeader);
		}


		private void buttonPnCode_Click(object sender, System.EventArgs e)
		{
			newHeader.type = Sequence.MacHeaderType.TestPn;
			refreshForm(newHeader);
		}


		private void buttonUserDefined_Click(object sender, System.EventArgs e)
		{
			newHeader.type = Sequence.MacHeaderType.User;
			refreshForm(newHeader);
		}


		/// <summary>
		/// Reads an ASCII file containing hex data as Hex Bytes and
		/// writes it to the MAC Header Data field.
		/// </summary>
		private void buttonLoadFromFile_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.Title = "Open Text File";
			fd.Filter = "Text Files (*.txt)|*.txt";
			fd.FilterIndex = 1;
			// Starts in the application's projects folder, and RestoreDirectory puts the process's
			// current directory back afterwards.
			fd.InitialDirectory = ConfigData.appProjectsPath;
			fd.RestoreDirectory = true;
			fd.Multiselect = false;

			if(fd.ShowDialog() == DialogResult.OK)
			{
				try
				{
					using(System.IO.StreamReader stream = new System.IO.StreamReader(fd.FileName))
					{
						// At most 255 characters are read, the same limit as textBoxEntry's
						// MaxLength, so a longer file is cut off silently.
						Char[] inputBuf = new char[255];
						int charCount = stream.ReadBlock(inputBuf, 0, 255);

						this.newHeader.macHeaderData = ParseHexBytes(new string(inputBuf, 0, charCount));
						// The length comes from the number of bytes parsed, not from the file
						// size. For example, the text "01 02 FF" gives 3.
						this.newHeader.length = newHeader.macHeaderData.Length;
						this.refreshForm(this.newHeader);
					}
				}
				catch
				{
					// Any failure to open, read or parse the file ends here and leaves newHeader
					// as it was.
					MessageBox.Show("Could not read file.\n");
				}
			}
		}


		private void buttonSaveToFile_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog fd = new SaveFileDialog();
			fd.Title = "Save Text File";
			fd.Filter = "Text Files (*.txt)|*.txt";
			fd.FilterIndex = 1;
			fd.InitialDirectory = ConfigData.appProjectsPath;
			fd.RestoreDirectory = true;
			fd.DefaultExt = "txt";
			fd.FileName = "Untitled";

			if(fd.ShowDialog() == DialogResult.OK && fd.FileName != "")
			{
				try
				{
					using(System.IO.StreamWriter stream = new System.IO.StreamWriter(fd.FileName))
					{
						// Writes the hex text as shown, with a line break at the end. When the
						// file is loaded again, ParseHexBytes turns that line break into a
						// separator.
						stream.WriteLine(this.textBoxEntry.Text);
					}
				}
				catch
				{
					MessageBox.Show("Could not write file.");
				}
			}
		}

		
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			//Copy back the data
			this.header.type = this.newHeader.type;
			this.header.length = this.newHeader.length;
			// The array is cloned so that later edits to newHeader in this form can't change the
			// bytes now held by header.
			this.header.macHeaderData = (byte[])this.newHeader.macHeaderData.Clone();
			this.header.modified = true;
			// Marks the header as changed and its derived data as out of date.
			this.header.calculated = false;

			this.Close();
		}

		/// <summary>
		/// Make sure the user can only enter digits and a range
		/// of 0-255 to create an 8 bit mac header length.
		/// </summary>
		private void textBoxLength_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			switch (e.KeyChar)
			{
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					// The first digit is always accepted. Later digits are checked by putting the
					// key where the caret is: "25" plus '6' at the end gives 256, and '9' before
					// "25" gives 925; both are over 255, so the key is dropped.
					if(this.textBoxLength.Text != "")
					{
						string text = this.textBoxLength.Text.Remove(this.textBoxLength.SelectionStart, this.textBoxLength.SelectionLength);
						if(Convert.ToInt16(text.Insert(this.textBoxLength.SelectionStart, e.KeyChar.ToString())) > 255)
						{
							e.Handled = true;
						}
					}
					break;

				//This particular backspace character refers to
				//the 'backspace' key.
				case '\b':
					break;

				//Handle all other characters
				default:
					// Setting Handled throws the key away, so only digits and Backspace reach the
					// box.
					e.Handled = true;
					break;
			}
		}

		private void textBoxLength_TextChanged(object sender, System.EventArgs e)
		{
			// refreshForm sets this text itself, but for the Default and User types the box is
			// ReadOnly, so those writes don't turn back into length edits.
			if(this.textBoxLength.ReadOnly != true)
			{
				// An empty box means a length of zero, so the pattern cases build an empty array.
				if(this.textBoxLength.Text == "")
					this.newHeader.length = 0;
				else
					this.newHeader.length = Convert.ToByte(this.textBoxLength.Text);
				// Rebuilds the pattern bytes at the new length. For example, length 3 with the
				// alternating type gives AA AA AA.
				this.refreshForm(this.newHeader);

			}
		
		}
		
		
		/// <summary>
		/// This function ensures only valid characters
		/// will be entered into the text box for the
		/// mac data.
		/// </summary>
		private void textBoxEntry_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{

			switch (e.KeyChar)
			{
				//Carriage Return
				//This causes a refresh that is needed when
				//the user enters in hex bytes, presses return, but never clicks 'OK'.
				//This is a usability thing.  Without this, the length may be incorrect
				//until the user clicks OK.
				case '\r':
					// ReadOnly is false only for the User type, so Enter parses typed bytes only
					// in that mode.
					if(this.textBoxEntry.ReadOnly != true)
					{
						this.newHeader.macHeaderData = this.ParseHexBytes(this.textBoxEntry.Text);
						this.newHeader.length = newHeader.macHeaderData.Length;
						this.refreshForm(this.newHeader);
					}
					// Setting Handled keeps the Enter key out of the box's text.
					e.Handled = true;
					break;

				//Ok to use these characters even though
				//they are not numbers
				case '\b':
				// Spaces are let through because ParseHexBytes uses them to split the text into
				// bytes.
				case ' ':
					break;

				//Hex digits, upper and lower case
				case '0': case '1': case '2':
				case '3': case '4': case '5':
				case '6': case '7': case '8':
				case '9': case 'A': case 'B':
				case 'C': case 'D': case 'E':
				case 'F': case 'a': case 'b':
				case 'c': case 'd': case 'e':
				case 'f':
					break;

				//Handle all other characters
				default:
					e.Handled = true;
					break;
			}
		
		}


		/// <summary>
		/// A text leave function must also exist to handle
		/// potentially data entered into the mac header
		/// data text field.  This needs to make sure the
		/// textbuf has correct data in it.
		/// </summary>
		private void textBoxEntry_Leave(object sender, System.EventArgs e)
		{
			// The length is not set here; refreshForm's User case sets it from the parsed byte
			// count.
			if(this.textBoxEntry.ReadOnly != true)
			{
				this.newHeader.macHeaderData = this.ParseHexBytes(this.textBoxEntry.Text);
				this.refreshForm(this.newHeader);
			}

		}

		/// <summary>
		/// This function will return the hex bytes
		/// in an array given an input string that contains
		/// a bunch of who-knows-what.
		/// </summary>
		private byte[] ParseHexBytes(string textbuf)
		{
			int i = 0;

			//The regex strips some characters out, returning what should by n x 1 byte.
			string[] tokens = System.Text.RegularExpressions.Regex.Split(
				System.Text.RegularExpressions.Regex.Replace(textbuf, "[:Wh|,|\\r|\\n]", " "), " ");

			// There can't be more bytes than tokens, so this buffer is big enough and is trimmed
			// later.
			byte[] buf = new byte[tokens.Length];
			foreach(string token in tokens)
			{
				try
				{
					// Empty tokens, non-hex tokens and values over FF throw here and are skipped
					// without moving i. For example, "0A  1FF 3" gives only 0A and 03.
					buf[i] = Convert.ToByte(token, 16);
					i++;
				}
				catch
				{
				}
			}

			//This puts them in a final array, sized correctly.
			int count = i;
			// Copies only the count bytes that parsed, so callers can use Length as the byte
			// count.
			byte[] result = new byte[count];
			for(i = 0; i < count; i++)
				result[i] = buf[i];

			return result;
		
		}


		/// <summary>
		/// This function is called whenever the form needs
		/// to be refreshed, either manually or when a MAC Header
		/// button is clicked.
		/// </summary>
		private void refreshForm(Sequence.MacHeader header)
		{
			//Disable buttons (until selected later)
			if(lastButtonSelected != null)
				lastButtonSelected.BackColor = DefaultBackColor;
			// The file buttons stay disabled unless the User case turns them on again.
			buttonLoadFromFile.Enabled = false;
			buttonSaveToFile.Enabled = false;

			// The cases below write to the newHeader field but display the header parameter. Every
			// call in this form passes newHeader, so the two are the same object.
			switch(header.type)
			{
				case Sequence.MacHeaderType.Default:
					buttonDefault.BackColor = Color.LimeGreen;
					textBoxEntry.ReadOnly = true;
					textBoxLength.ReadOnly = true;
					lastButtonSelected = buttonDefault;

					// The default type always uses the shared default bytes, and its length
					// follows from them.
					newHeader.macHeaderData = Sequence.MacHeaderDefaultData;
					newHeader.length = newHeader.macHeaderData.Length;

					break;
				case Sequence.MacHeaderType.TestAltOnesZeros:
					buttonAltOnesZeros.BackColor = Color.LimeGreen;
					textBoxEntry.ReadOnly = true;
					textBoxLength.ReadOnly = false;
					lastButtonSelected = buttonAltOnesZeros;

					// Builds the pattern at the current length, so a length of zero gives an empty
					// array.
					newHeader.macHeaderData = new byte[newHeader.length];
					for(int i = 0; i < newHeader.length; i++)
						newHeader.macHeaderData[i] = 0xAA;
					textBoxLength.Text = newHeader.length.ToString();

					break;
				case Sequence.MacHeaderType.TestAllOnes:
					buttonAllOnes.BackColor = Color.LimeGreen;
					textBoxEntry.ReadOnly = true;
					textBoxLength.ReadOnly = false;
					this.lastButtonSelected = this.buttonAllOnes;

					newHeader.macHeaderData = new byte[newHeader.length];
					for(int i = 0; i < newHeader.length; i++)
						newHeader.macHeaderData[i] = 0xFF;
					textBoxLength.Text = newHeader.length.ToString();

					break;
				case Sequence.MacHeaderType.TestAllZeros:
					buttonAllZeros.BackColor = Color.LimeGreen;
					textBoxEntry.ReadOnly = true;
					textBoxLength.ReadOnly = false;
					this.lastButtonSelected = this.buttonAllZeros;

					newHeader.macHeaderData = new byte[newHeader.length];
					for(int i = 0; i < newHeader.length; i++)
						newHeader.macHeaderData[i] = 0x00;
					textBoxLength.Text = newHeader.length.ToString();

					break;
				case Sequence.MacHeaderType.TestPn:
					buttonPnCode.BackColor = Color.LimeGreen;
					textBoxEntry.ReadOnly = true;
					textBoxLength.ReadOnly = false;
					this.lastButtonSelected = this.buttonPnCode;

					// The bytes are left empty and only the length is kept for this type.
					newHeader.macHeaderData = new byte[0];
					textBoxLength.Text = newHeader.length.ToString();

					break;
				case Sequence.MacHeaderType.User:
					buttonUserDefined.BackColor = Color.LimeGreen;
					textBoxEntry.ReadOnly = false;
					textBoxLength.ReadOnly = true;
					buttonLoadFromFile.Enabled = true;
					buttonSaveToFile.Enabled = true;
					lastButtonSelected = buttonUserDefined;

					// In User mode the length always follows the bytes actually entered.
					newHeader.length = newHeader.macHeaderData.Length;

					break;
				default:
					// An unknown type returns before the boxes are updated, so the display keeps
					// its old text.
					return;
			}

			//Since the length can be specified, the length
			//is just the number of bytes that should be displayed.
			textBoxEntry.Text = header.DataToString();
			//To make for nicer display, select text at last position
			if(!textBoxEntry.ReadOnly)
				textBoxEntry.Select(textBoxEntry.Text.Length, 0);

			// Writing this text raises textBoxLength_TextChanged. That handler only acts while the
			// box is editable, which is the case for the pattern types.
			textBoxLength.Text = header.length.ToString();

			this.Refresh();

		}
		
	}

	internal class MacEditor : System.Drawing.Design.UITypeEditor
	{ 
		// Indicates whether the UITypeEditor provides a form-based (modal) dialog, 
		// drop down dialog, or no UI outside of the properties window.
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// EditValue below opens the form with ShowDialog.
			return System.Drawing.Design.UITypeEditorEditStyle.Modal;
		}

		// Edits the specified object's value using the editor style indicated by GetEditStyle.
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (frmMacHeader form = new frmMacHeader((Sequence.MacHeader)value))
			{
				form.ShowDialog();
				// Returns the same object that was passed in. After OK it has been changed in place;
				// after Cancel it is unchanged.
				return form.header;
			}
		}
	}
}
