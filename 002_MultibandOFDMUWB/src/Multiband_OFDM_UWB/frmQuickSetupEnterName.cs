/*
 * Dialog that asks for a name and comment for a new quick setup, saves the current project under
 * that name and adds it to the QuickSetup list the caller passes in. The constructor fills the
 * name box with a proposed name. On OK, an empty name keeps the dialog open, and a name already in
 * the list shows an error instead of saving. After the form closes, the caller reads newEntryIndex
 * to find the added entry, which stays -1 on Cancel or on any close without a successful save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Multiband_OFDM_UWB
{
	public class frmQuickSetupEnterName : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBoxQuickSetupEnterName;
		private System.Windows.Forms.Label labelQuickSetupEnterName;
		private System.Windows.Forms.Button buttonQuickSetupEnterNameOK;
		private System.Windows.Forms.Button buttonQuickSetupEnterNameCancel;
		private System.Windows.Forms.Label labelQuickSetupEnterComment;
		private System.Windows.Forms.TextBox textBoxQuickSetupEnterComment;
		private System.Windows.Forms.Label labelQuickSetupEnterNameError;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private QuickSetup quickSetup;
        /// <summary>
        /// Index returned by AddEntry; stays -1 until OK succeeds.
        /// </summary>
        public int newEntryIndex;

        public frmQuickSetupEnterName( string newname,QuickSetup quickSetup)
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            textBoxQuickSetupEnterName.Text= newname;
            this.quickSetup = quickSetup;
            newEntryIndex = -1;
            
            
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmQuickSetupEnterName));
			this.textBoxQuickSetupEnterName = new System.Windows.Forms.TextBox();
			this.labelQuickSetupEnterName = new System.Windows.Forms.Label();
			this.buttonQuickSetupEnterNameOK = new System.Windows.Forms.Button();
			this.buttonQuickSetupEnterNameCancel = new System.Windows.Forms.Button();
			this.labelQuickSetupEnterComment = new System.Windows.Forms.Label();
			this.textBoxQuickSetupEnterComment = new System.Windows.Forms.TextBox();
			this.labelQuickSetupEnterNameError = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// textBoxQuickSetupEnterName
			// 
			this.textBoxQuickSetupEnterName.Location = new System.Drawing.Point(20, 64);
			this.textBoxQuickSetupEnterName.MaxLength = 40;
			this.textBoxQuickSetupEnterName.Name = "textBoxQuickSetupEnterName";
			this.textBoxQuickSetupEnterName.Size = new System.Drawing.Size(448, 20);
			this.textBoxQuickSetupEnterName.TabIndex = 0;
			this.textBoxQuickSetupEnterName.Text = "";
			// 
			// labelQuickSetupEnterName
			// 
			this.labelQuickSetupEnterName.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelQuickSetupEnterName.Location = new System.Drawing.Point(20, 40);
			this.labelQuickSetupEnterName.Name = "labelQuickSetupEnterName";
			this.labelQuickSetupEnterName.Size = new System.Drawing.Size(168, 23);
			this.labelQuickSetupEnterName.TabIndex = 0;
			this.labelQuickSetupEnterName.Text = "Enter New Quick Setup Name :";
			this.labelQuickSetupEnterName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonQuickSetupEnterNameOK
			// 
			this.buttonQuickSetupEnterNameOK.Location = new System.Drawing.Point(284, 180);
			this.buttonQuickSetupEnterNameOK.Name = "buttonQuickSetupEnterNameOK";
			this.buttonQuickSetupEnterNameOK.TabIndex = 2;
			this.buttonQuickSetupEnterNameOK.Text = "OK";
			this.buttonQuickSetupEnterNameOK.Click += new System.EventHandler(this.buttonQuickSetupEnterNameOK_Click);
			// 
			// buttonQuickSetupEnterNameCancel
			// 
			this.buttonQuickSetupEnterNameCancel.Location = new System.Drawing.Point(400, 180);
			this.buttonQuickSetupEnterNameCancel.Name = "buttonQuickSetupEnterNameCancel";
			this.buttonQuickSetupEnterNameCancel.TabIndex = 3;
			this.buttonQuickSetupEnterNameCancel.Text = "Cancel";
			this.buttonQuickSetupEnterNameCancel.Click += new System.EventHandler(this.buttonQuickSetupEnterNameCancel_Click);
			// 
			// labelQuickSetupEnterComment
			// 
			this.labelQuickSetupEnterComment.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelQuickSetupEnterComment.Location = new System.Drawing.Point(20, 100);
			this.labelQuickSetupEnterComment.Name = "labelQuickSetupEnterComment";
			this.labelQuickSetupEnterComment.Size = new System.Drawing.Size(168, 23);
			this.labelQuickSetupEnterComment.TabIndex = 3;
			this.labelQuickSetupEnterComment.Text = "Enter Quick Setup Comment :";
			this.labelQuickSetupEnterComment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxQuickSetupEnterComment
			// 
			this.textBoxQuickSetupEnterComment.Location = new System.Drawing.Point(20, 124);
			this.textBoxQuickSetupEnterComment.MaxLength = 160;
			this.textBoxQuickSetupEnterComment.Name = "textBoxQuickSetupEnterComment";
			this.textBoxQuickSetupEnterComment.Size = new System.Drawing.Size(688, 20);
			this.textBoxQuickSetupEnterComment.TabIndex = 1;
			this.textBoxQuickSetupEnterComment.Text = "";
			// 
			// labelQuickSetupEnterNameError
			// 
			this.labelQuickSetupEnterNameError.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelQuickSetupEnterNameError.Location = new System.Drawing.Point(20, 24);
			this.labelQuickSetupEnterNameError.Name = "labelQuickSetupEnterNameError";
			this.labelQuickSetupEnterNameError.Size = new System.Drawing.Size(168, 16);
			this.labelQuickSetupEnterNameError.TabIndex = 5;
			this.labelQuickSetupEnterNameError.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmQuickSetupEnterName
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(732, 217);
			this.Controls.Add(this.labelQuickSetupEnterNameError);
			this.Controls.Add(this.textBoxQuickSetupEnterComment);
			this.Controls.Add(this.labelQuickSetupEnterComment);
			this.Controls.Add(this.buttonQuickSetupEnterNameCancel);
			this.Controls.Add(this.buttonQuickSetupEnterNameOK);
			this.Controls.Add(this.labelQuickSetupEnterName);
			this.Controls.Add(this.textBoxQuickSetupEnterName);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmQuickSetupEnterName";
			this.Text = "Enter Name";
			this.ResumeLayout(false);

		}
		#endregion

        private void buttonQuickSetupEnterNameOK_Click(object sender, System.EventArgs e)
        {
            // A save needs both a non-empty name and no existing entry with that name; a duplicate
            // falls through to the error branch below.
            if (textBoxQuickSetupEnterName.Text != "" && quickSetup.IsEntry(textBoxQuickSetupEnterName.Text)==false)
            {
                UwbProject u = new UwbProject();
                // name is assigned through the type, so it is static state shared by every
                // UwbProject, and it is set before the save runs.
                UwbProject.name = textBoxQuickSetupEnterName.Text;


                u.SaveAsQuickSetup(textBoxQuickSetupEnterName.Text);


                // The entry is added only after SaveAsQuickSetup has returned, and the form closes
                // only on this path.
                newEntryIndex = quickSetup.AddEntry(textBoxQuickSetupEnterName.Text, textBoxQuickSetupEnterComment.Text);
                this.Close();
            }
            else if (quickSetup.IsEntry(textBoxQuickSetupEnterName.Text) == true)
            {
                // The dialog stays open, so the user can edit the name and press OK again.
                labelQuickSetupEnterNameError.Text = "The Name Already Exist.";
            }
            else
            {
                // Reached when the name is empty; the dialog stays open with no message.
                labelQuickSetupEnterNameError.Text = "";
            }


        }

        private void buttonQuickSetupEnterNameCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
	}
}
