// Stand-in for the framework's splash and about forms (Agilent.BasebandStudio.Framework): plain forms showing the texts the program sets.
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Framework
{
    /// <summary>Splash window: the application title and copyright year.</summary>
    public class SplashForm : Form
    {
        private readonly Label title = new Label();
        private readonly Label copyright = new Label();

        public SplashForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 140);
            title.SetBounds(20, 30, 380, 50);
            title.Font = new Font(Font.FontFamily, 14f, FontStyle.Bold);
            copyright.SetBounds(20, 95, 380, 20);
            Controls.Add(title);
            Controls.Add(copyright);
            // The program closes the splash from the next tick of the timer that opened it; Mono does not
            // fire a timer again while its tick handler is still running, so the splash closes itself too.
            Timer closeTimer = new Timer();
            closeTimer.Interval = 3000;
            closeTimer.Tick += delegate { closeTimer.Stop(); Close(); };
            Shown += delegate { closeTimer.Start(); };
        }

        public string ApplicationTitle { set { title.Text = value; Text = value; } }
        public string CopyrightYear { set { copyright.Text = "Copyright " + value; } }
    }

    /// <summary>About box: title, version, release date and copyright year.</summary>
    public class AboutForm : Form
    {
        private readonly Label info = new Label();

        public AboutForm()
        {
            Text = "About";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(420, 170);
            info.SetBounds(20, 20, 380, 100);
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(320, 130, 80, 26);
            AcceptButton = ok;
            Controls.Add(info);
            Controls.Add(ok);
        }

        private string title, version, releaseDate, year;
        public string ApplicationTitle { set { title = value; UpdateText(); } }
        public string ApplicationVersion { set { version = value; UpdateText(); } }
        public string ReleaseDate { set { releaseDate = value; UpdateText(); } }
        public string CopyrightYear { set { year = value; UpdateText(); } }

        private void UpdateText()
        {
            info.Text = title + "\n\nVersion " + version + "\nReleased " + releaseDate + "\nCopyright " + year;
        }
    }
}
