/*
 * Tool window that sends typed SCPI text to one instrument through the Signal Studio Toolkit
 * hardware objects and logs what was sent. The constructor shows the model and address, and
 * enables Send only when the instrument is Connected or Enabled and a system setup is current;
 * otherwise the address box shows the status. The Send button and the Enter key both go through
 * textBoxEnterScpiCommandSend, which picks a hardware object by the model string. It treats text
 * ending in "?" as a query and appends the command and any non-empty reply to two separate history
 * lists.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.SignalStudio.Toolkit;

namespace Multiband_OFDM_UWB
{
	public class frmScpiControl : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBoxInstrument;
		private System.Windows.Forms.Label labelModel;
		private System.Windows.Forms.Label labelAddress;
		private System.Windows.Forms.TextBox textBoxModel;
		private System.Windows.Forms.TextBox textBoxAddress;
		private System.Windows.Forms.GroupBox groupBoxSCPI;
		private System.Windows.Forms.ListBox listBoxHistory;
		private System.Windows.Forms.Label labelHistory;
		private System.Windows.Forms.Label labelEnterSCPICommand;
		private System.Windows.Forms.TextBox textBoxEnterScpiCommand;
		private System.Windows.Forms.ListBox listBoxQueryHistory;
		private System.Windows.Forms.Label labelQueryHistory;
		private System.Windows.Forms.Button buttonSend;
		private System.Windows.Forms.Button buttonClose;
		/// <summary>
		/// Both are kept for the form's lifetime; the instrument's Model string selects the
		/// hardware branch when sending.
		/// </summary>
		private Instrument instrument;
		private ToolkitProject toolkit;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmScpiControl(Instrument instrument, ToolkitProject toolkit)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.instrument = instrument;
			this.toolkit = toolkit;
			
			textBoxModel.Text = instrument.Model;
			// Send starts disabled and is enabled only in the connected branch below.
			buttonSend.Enabled = false;
			if(((instrument.ConnectionStatus == Instrument.ConnectionStatusType.Connected) ||
				(instrument.ConnectionStatus == Instrument.ConnectionStatusType.Enabled)) && toolkit.currentSystemSet)
			{
				// Model strings must match these cases exactly; another model leaves the address
				// blank but still enables Send.
				switch (instrument.Model)
				{
					case "ARB - AWG520":
						textBoxAddress.Text = toolkit.systemInfo.ArbGeneratorAddress;
						break;
					case "Agilent PSG - E8267C/D" :
						textBoxAddress.Text = toolkit.systemInfo.SignalGeneratorAddress;
						break;
					case "Agilent PSA - E4440A" :
						textBoxAddress.Text = toolkit.systemInfo.SpectrumAnalyzerAddress;
						break;
				}
				buttonSend.Enabled = true;
			}
			else if(instrument.ConnectionStatus == Instrument.ConnectionStatusType.Simulated)
			{
				textBoxAddress.Text = "Simulated";
			}
			else if(instrument.ConnectionStatus == Instrument.ConnectionStatusType.Disabled)
			{
				textBoxAddress.Text = "Disabled";
			}
			else
			{
				textBoxAddress.Text = "Not Connected";
			}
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
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmScpiControl));
			this.groupBoxInstrument = new System.Windows.Forms.GroupBox();
			this.textBoxAddress = new System.Windows.Forms.TextBox();
			this.textBoxModel = new System.Windows.Forms.TextBox();
			this.labelAddress = new System.Windows.Forms.Label();
			this.labelModel = new System.Windows.Forms.Label();
			this.groupBoxSCPI = new System.Windows.Forms.GroupBox();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonSend = new System.Windows.Forms.Button();
			this.labelQueryHistory = new System.Windows.Forms.Label();
			this.listBoxQueryHistory = new System.Windows.Forms.ListBox();
			this.textBoxEnterScpiCommand = new System.Windows.Forms.TextBox();
			this.labelEnterSCPICommand = new System.Windows.Forms.Label();
			this.labelHistory = new System.Windows.Forms.Label();
			this.listBoxHistory = new System.Windows.Forms.ListBox();
			this.groupBoxInstrument.SuspendLayout();
			this.groupBoxSCPI.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxInstrument
			// 
			this.groupBoxInstrument.Controls.Add(this.textBoxAddress);
			this.groupBoxInstrument.Controls.Add(this.textBoxModel);
			this.groupBoxInstrument.Controls.Add(this.labelAddress);
			this.groupBoxInstrument.Controls.Add(this.labelModel);
			this.groupBoxInstrument.Location = new System.Drawing.Point(12, 16);
			this.groupBoxInstrument.Name = "groupBoxInstrument";
			this.groupBoxInstrument.Size = new System.Drawing.Size(292, 96);
			this.groupBoxInstrument.TabIndex = 0;
			this.groupBoxInstrument.TabStop = false;
			this.groupBoxInstrument.Text = "Instrument";
			// 
			// textBoxAddress
			// 
			this.textBoxAddress.Location = new System.Drawing.Point(64, 60);
			this.textBoxAddress.Name = "textBoxAddress";
			this.textBoxAddress.ReadOnly = true;
			this.textBoxAddress.Size = new System.Drawing.Size(216, 20);
			this.textBoxAddress.TabIndex = 1;
			this.textBoxAddress.TabStop = false;
			this.textBoxAddress.Text = "";
			// 
			// textBoxModel
			// 
			this.textBoxModel.Location = new System.Drawing.Point(64, 24);
			this.textBoxModel.Name = "textBoxModel";
			this.textBoxModel.ReadOnly = true;
			this.textBoxModel.Size = new System.Drawing.Size(216, 20);
			this.textBoxModel.TabIndex = 0;
			this.textBoxModel.TabStop = false;
			this.textBoxModel.Text = "";
			// 
			// labelAddress
			// 
			this.labelAddress.Location = new System.Drawing.Point(12, 60);
			this.labelAddress.Name = "labelAddress";
			this.labelAddress.Size = new System.Drawing.Size(52, 20);
			this.labelAddress.TabIndex = 0;
			this.labelAddress.Text = "Address";
			this.labelAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelModel
			// 
			this.labelModel.Location = new System.Drawing.Point(12, 24);
			this.labelModel.Name = "labelModel";
			this.labelModel.Size = new System.Drawing.Size(48, 20);
			this.labelModel.TabIndex = 0;
			this.labelModel.Text = "Model";
			this.labelModel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBoxSCPI
			// 
			this.groupBoxSCPI.Controls.Add(this.buttonClose);
			this.groupBoxSCPI.Controls.Add(this.buttonSend);
			this.groupBoxSCPI.Controls.Add(this.labelQueryHistory);
			this.groupBoxSCPI.Controls.Add(this.listBoxQueryHistory);
			this.groupBoxSCPI.Controls.Add(this.textBoxEnterScpiCommand);
			this.groupBoxSCPI.Controls.Add(this.labelEnterSCPICommand);
			this.groupBoxSCPI.Controls.Add(this.labelHistory);
			this.groupBoxSCPI.Controls.Add(this.listBoxHistory);
			this.groupBoxSCPI.Location = new System.Drawing.Point(12, 124);
			this.groupBoxSCPI.Name = "groupBoxSCPI";
			this.groupBoxSCPI.Size = new System.Drawing.Size(292, 400);
			this.groupBoxSCPI.TabIndex = 1;
			this.groupBoxSCPI.TabStop = false;
			this.groupBoxSCPI.Text = "SCPI";
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(176, 216);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 2;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonSend
			// 
			this.buttonSend.Location = new System.Drawing.Point(40, 216);
			this.buttonSend.Name = "buttonSend";
			this.buttonSend.TabIndex = 1;
			this.buttonSend.Text = "Send";
			this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
			// 
			// labelQueryHistory
			// 
			this.labelQueryHistory.Location = new System.Drawing.Point(12, 260);
			this.labelQueryHistory.Name = "labelQueryHistory";
			this.labelQueryHistory.Size = new System.Drawing.Size(100, 16);
			this.labelQueryHistory.TabIndex = 5;
			this.labelQueryHistory.Text = "Query History";
			// 
			// listBoxQueryHistory
			// 
			this.listBoxQueryHistory.HorizontalScrollbar = true;
			this.listBoxQueryHistory.Location = new System.Drawing.Point(12, 280);
			this.listBoxQueryHistory.Name = "listBoxQueryHistory";
			this.listBoxQueryHistory.Size = new System.Drawing.Size(268, 108);
			this.listBoxQueryHistory.TabIndex = 4;
			this.listBoxQueryHistory.TabStop = false;
			// 
			// textBoxEnterScpiCommand
			// 
			this.textBoxEnterScpiCommand.Location = new System.Drawing.Point(12, 184);
			this.textBoxEnterScpiCommand.Name = "textBoxEnterScpiCommand";
			this.textBoxEnterScpiCommand.Size = new System.Drawing.Size(268, 20);
			this.textBoxEnterScpiCommand.TabIndex = 0;
			this.textBoxEnterScpiCommand.Text = "";
			this.textBoxEnterScpiCommand.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxEnterScpiCommand_KeyPressed);
			// 
			// labelEnterSCPICommand
			// 
			this.labelEnterSCPICommand.Location = new System.Drawing.Point(12, 168);
			this.labelEnterSCPICommand.Name = "labelEnterSCPICommand";
			this.labelEnterSCPICommand.Size = new System.Drawing.Size(120, 16);
			this.labelEnterSCPICommand.TabIndex = 2;
			this.labelEnterSCPICommand.Text = "Enter SCPI Command";
			this.labelEnterSCPICommand.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelHistory
			// 
			this.labelHistory.Location = new System.Drawing.Point(12, 24);
			this.labelHistory.Name = "labelHistory";
			this.labelHistory.Size = new System.Drawing.Size(52, 16);
			this.labelHistory.TabIndex = 1;
			this.labelHistory.Text = "History";
			this.labelHistory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// listBoxHistory
			// 
			this.listBoxHistory.HorizontalScrollbar = true;
			this.listBoxHistory.Location = new System.Drawing.Point(12, 40);
			this.listBoxHistory.Name = "listBoxHistory";
			this.listBoxHistory.Size = new System.Drawing.Size(268, 108);
			this.listBoxHistory.TabIndex = 0;
			this.listBoxHistory.TabStop = false;
			// 
			// frmScpiControl
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(316, 533);
			this.Controls.Add(this.groupBoxSCPI);
			this.Controls.Add(this.groupBoxInstrument);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmScpiControl";
			this.Text = "SCPI Control";
			this.groupBoxInstrument.ResumeLayout(false);
			this.groupBoxSCPI.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonSend_Click(object sender, System.EventArgs e)
		{
			textBoxEnterScpiCommandSend ();
		}
		
		private void textBoxEnterScpiCommandSend ()
		{
            if (textBoxEnterScpiCommand.Text != "")
			{
				// Any exception from the hardware call is shown in a message, and nothing is
				// added to either history.
				try
				{
					// The Player's Hardware property supplies the ARB, signal generator and
					// spectrum analyzer objects used below.
					Agilent.SignalStudio.Toolkit.ToolKit player = toolkit.project.Player;
                    string queryResponse = "";
					// An unmatched model skips every case, so the text is added to the history
					// with nothing sent.
					switch (instrument.Model)
					{
						case "ARB - AWG520" :
							Agilent.SignalStudio.Toolkit.ArbWaveformGenerator arb = player.Hardware.ArbGenerator;
							// Only a final '?' marks a query: "*IDN?" goes to SCPIQuery, while
							// "FREQ 1GHz" or "*IDN? " with a trailing space goes to SCPICommand.
							if (textBoxEnterScpiCommand.Text.EndsWith("?")==true)
							{
                                queryResponse = arb.SCPIQuery(textBoxEnterScpiCommand.Text);							
                            }
							else
							{
								arb.SCPICommand(textBoxEnterScpiCommand.Text);
							}
							break;
						case "Agilent PSG - E8267C/D" :
							Agilent.SignalStudio.Toolkit.SignalGenerator signalGenerator = player.Hardware.SignalGenerator;
							if (textBoxEnterScpiCommand.Text.EndsWith("?")==true)
							{
                                queryResponse = signalGenerator.SCPIQuery(textBoxEnterScpiCommand.Text);
							}
							else
							{
								signalGenerator.SCPICommand(textBoxEnterScpiCommand.Text);
							}
							break;
						case "Agilent PSA - E4440A" :
							Agilent.SignalStudio.Toolkit.SpectrumAnalyzer spectrumAnalyzer = player.Hardware.SpecAnalyzer;
							if (textBoxEnterScpiCommand.Text.EndsWith("?")==true)
							{
                                queryResponse = spectrumAnalyzer.SCPIQuery(textBoxEnterScpiCommand.Text);
							}
							else
							{
								spectrumAnalyzer.SCPICommand(textBoxEnterScpiCommand.Text);
							}
							break;
					}
					// The command is logged only after the call has returned without throwing.
					listBoxHistory.Items.Add(textBoxEnterScpiCommand.Text);
                    // An empty reply is not logged, so the two history lists are not
                    // index-aligned.
                    if(queryResponse != "")
                    {
                        listBoxQueryHistory.Items.Add(queryResponse);
                    }
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Error ", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		   
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void textBoxEnterScpiCommand_KeyPressed(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char c = e.KeyChar;
			// In a single-line TextBox, Enter arrives as a carriage return.
			if (c == '\r')
			{
				// Checking Send's state keeps Enter from sending when the constructor left Send
				// disabled.
				if (buttonSend.Enabled == true)
				{
					textBoxEnterScpiCommandSend ();
				}
				// Marking Enter handled even when nothing is sent stops the TextBox from
				// processing the character itself.
				e.Handled = true;
			}
		}
	}
}
