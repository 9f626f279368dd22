using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Multiband_OFDM_UWB
{
	/// <summary>
	/// Waveform display form
	/// </summary>
    public class frmGraph : System.Windows.Forms.Form
    {
        /// <summary>
        /// The off-screen buffer; it must be recreated whenever the client size changes, because
        /// its size is fixed when it is created.
        /// </summary>
        DBGraphics memGraphics;
        private Plot i_plot;
        private Plot q_plot;

        private System.ComponentModel.Container components = null;
        public frmGraph()
        {
            try
            {
                InitializeComponent();
                memGraphics = new DBGraphics();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Release any resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                if (memGraphics != null)
                    memGraphics.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmGraph));
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(432, 382);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmGraph";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Waveform Graph";
            this.Resize += new System.EventHandler(this.frmGraph_Resize);
            this.Load += new System.EventHandler(this.frmGraph_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmGraph_Paint);
        }
        #endregion

        /// <summary>
        /// Event handler: form load event.
        /// </summary>
        private void frmGraph_Load(object sender, System.EventArgs e)
        {
            try
            {
                // The buffer is sized to the current client area; Resize repeats this call for
                // every new size.
                using (Graphics graphics = this.CreateGraphics())
                    memGraphics.CreateDoubleBuffer(graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);

                // The rectangle is a placeholder; SetSize replaces it with the real area right
                // after both plots exist.
                i_plot = new Plot(new Rectangle(10, 10, 10, 10), Color.Crimson, "I", true);
                q_plot = new Plot(new Rectangle(10, 10, 10, 10), Color.DarkGreen, "Q", false);

                SetSize();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Override of base class so we do not erase the background.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        /// <summary>
        /// Event handler for Paint event
        /// </summary>
        private void frmGraph_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                System.Drawing.Brush brush = Brushes.Gray;

                if (memGraphics.CanDoubleBuffer())
                {
                    // Clears the invalidated region with the window colour, then covers the whole
                    // client area in gray, so no stale pixels remain in the buffer.
                    memGraphics.g.FillRectangle(SystemBrushes.Window, e.ClipRectangle.X,
                                                e.ClipRectangle.Y, e.ClipRectangle.Width, e.ClipRectangle.Height);
                    memGraphics.g.FillRectangle(brush, this.ClientRectangle);
                    i_plot.Draw(memGraphics.g);
                    q_plot.Draw(memGraphics.g);
                    // Copies the finished frame to the screen in one step; together with the empty
                    // OnPaintBackground this avoids visible flicker.
                    memGraphics.Render(e.Graphics);
                }
                else
                {
                    e.Graphics.FillRectangle(brush, this.ClientRectangle);
                    i_plot.Draw(e.Graphics);
                    q_plot.Draw(e.Graphics);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Event handler for the form resize event
        /// </summary>
        private void frmGraph_Resize(object sender, System.EventArgs e)
        {
            try
            {
                using (Graphics graphics = this.CreateGraphics())
                    memGraphics.CreateDoubleBuffer(graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);
                SetSize();
                // Invalidate queues a full repaint, so the plots are redrawn at their new
                // positions.
                this.Invalidate();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lays out the I and Q plots in the top and bottom halves of the form.
        /// </summary>
        private void SetSize()
        {
            try
            {
                // Clamping to 200 keeps each half at least 100 pixels tall before the 10-pixel
                // margins. When the window is smaller than that, the plots run past its edge.
                Rectangle r = this.ClientRectangle;
                if (r.Height < 200)
                    r.Height = 200;

                if (r.Width < 200)
                    r.Width = 200;

                Rectangle top = r;
                top.Height = r.Height / 2;

                Rectangle bottom = r;
                // The halves use r.Height / 2 directly because ClientRectangle always starts at
                // (0,0). For example, a 432x382 client area gives top (10,10,412,171) and bottom
                // (10,201,412,171) after Inflate.
                bottom.Y = r.Height / 2;
                bottom.Height = r.Height / 2;

                top.Inflate(-10, -10);
                bottom.Inflate(-10, -10);
                // If Resize runs before Load has created the plots, this line throws and the catch
                // ignores it; Load then sets the layout.
                i_plot.content = top;
                q_plot.content = bottom;
            }
            catch
            {
            }
        }
    }
}
