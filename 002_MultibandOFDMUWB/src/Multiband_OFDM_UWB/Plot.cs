/*
 * Reads a temp file of interleaved 16-bit I/Q samples, keeps at most 50,000 values of one channel,
 * and draws them as a scaled line chart with a time grid. The constructor does all reading and
 * scaling, filling sampleData, the value range, the time units and the grid spacing. Draw only
 * renders from those fields.
 */
using System;
using System.Drawing;
using System.IO;

namespace Multiband_OFDM_UWB
{
    public class Plot
    {
        const long MAX_SAMPLES = 50000;
        const long SAMPLE_RATE = 976000000;

        public Rectangle content;
        
        private short[] sampleData;
        private long samplesCollected;
        private short minValue;
        private short maxValue;

        Color lineColor;
        double skipSample;
        string axisLabel;

        string time_units;
        double time_div;
        double time_grid_space;

        public Plot(Rectangle rect, Color clr, string label, bool readI) 
        {
            FileStream fs = null;
            BinaryReader br = null;

            content = rect;

            lineColor = clr;
            axisLabel = label;
            minValue = Int16.MaxValue;
            maxValue = Int16.MinValue;

            try 
            {
                TempFileMgr.Create(ConfigData.appTempPath + ConfigData.wfCoreProjectOutputFilename);

                if (File.Exists(TempFileMgr.tempFilename))
                {

                    fs = new FileStream(TempFileMgr.tempFilename, FileMode.Open);
                    br = new BinaryReader(fs);

                    long nSamples = fs.Length/4;
                    if (nSamples < MAX_SAMPLES) {
                        samplesCollected = nSamples;
                        skipSample = 1;
                    }
                    else {
                        samplesCollected = MAX_SAMPLES;
                        // For example, 200,000 samples give a factor of 4, so input samples 0-3
                        // fall on point 0, samples 4-7 on point 1, and so on.
                        skipSample = (double)nSamples / MAX_SAMPLES;
                    }

                    double duration = nSamples / (double)SAMPLE_RATE;
                    // Worked case: 100,000 samples last about 1.02e-4 s, and log10 of that is
                    // -3.99. Adding 0.5 gives -3.49, which truncates to -3, so milliseconds are
                    // chosen and grid lines fall every 1e-5 s.
                    int pwr_of_ten = (int)(Math.Log10(duration) + 0.5);
                    if (pwr_of_ten > -4)
                    {
                        time_units = "Time, ms";
                        time_div = 1e3;
                    }
                    else
                    {
                        time_units = "Time, us";
                        time_div = 1e6;
                    }
                    time_grid_space = Math.Pow(10, pwr_of_ten) / 100;

                    sampleData = new short[samplesCollected];
                    for (int i = 0; i < nSamples; i++) {
                        // High byte first; the cast reads values above 32767 as negative, so bytes
                        // 0xFF, 0xFE give -2.
                        short magI = (short) (br.ReadByte()*256 + br.ReadByte());
                        short magQ = (short) (br.ReadByte()*256 + br.ReadByte());

                        // When points are thinned, the last sample read into a point is kept, but
                        // min and max still see every sample.
                        int j = (int) (i/skipSample);
                        sampleData[j] = readI ? magI : magQ;

                        if (sampleData[j] < minValue)
                            minValue = sampleData[j];

                        if (sampleData[j] > maxValue)
                            maxValue = sampleData[j];  
                    }
                    br.Close();
                    br = null;

                    fs.Close();
                    fs = null;

                    TempFileMgr.CleanUp();
                }
                else 
                {
                    samplesCollected = 0;
                    skipSample = 1;
                }
            }
            catch 
            {
                // Any read failure closes the streams, cleans up the temp file and leaves the plot
                // empty.
                if (br != null)
                    br.Close();
                if (fs != null)
                    fs.Close();

                TempFileMgr.CleanUp();

                samplesCollected = 0;
                skipSample = 1;
            }
            
            // Min above max means no sample was read; a fixed -1..1 range keeps Draw's divisor
            // nonzero.
            if (minValue > maxValue) {
                minValue = -1;
                maxValue =  1;
                return;
            }
            // A flat signal is widened by one so Draw never divides by zero, and an all-zero
            // signal becomes -1..1.
            if (minValue == maxValue) {
                maxValue = (short) (minValue + 1);
                if (minValue == 0)
                    minValue--;                
            }
        }

        public void Draw(Graphics g) 
        {
            // Fill background
            Brush bgBrush = Brushes.WhiteSmoke;
            Pen   axisPen = Pens.Black;
            Pen   gridPen = Pens.DarkGray;
            g.FillRectangle(bgBrush, content);

           // border
            g.DrawLine(gridPen, content.Left, content.Bottom, content.Right, content.Bottom);
            g.DrawLine(gridPen, content.Right, content.Bottom, content.Right, content.Top);
            g.DrawLine(axisPen, content.Right, content.Top, content.Left, content.Top);
            g.DrawLine(axisPen, content.Left, content.Top, content.Left, content.Bottom);

            //axes
            Rectangle axisRect = content;
            // The net effect leaves a 40 px left margin for the axis label, 20 px on the right,
            // and 45 px below for tick labels and the units caption.
            axisRect.Inflate(-20, -10);
            axisRect.X     += 20;
            axisRect.Width -= 20;
            axisRect.Height -= 35;

            // x --time-- axis
            long n_samples = (long) (samplesCollected*skipSample);

            // samplesCollected times skipSample recovers the full sample count, so the axis spans
            // the whole file even when points were thinned.
            double elapsed_time = n_samples/(double)SAMPLE_RATE;
            Font fnt = new Font("Arial", 10);
            Brush txtBrush = Brushes.Black;
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;

            int x; int prevX = -10000; string xlabel;
            for (double xt = 0; xt <= elapsed_time && time_grid_space > 0; xt += time_grid_space) {
                 x = (int) (xt*axisRect.Width/elapsed_time);

                // Only lines more than 40 px past the last labelled one get a label and a longer
                // tick, for example 1e-5 s shown as 0.01 ms. The other lines stay plain.
                if ((x-prevX) > 40) {
                    g.DrawLine(gridPen, axisRect.Left+x, axisRect.Top, axisRect.Left+x, axisRect.Bottom+5);   
                    xlabel = String.Format("{0:F2}",xt*time_div);
                    g.DrawString(xlabel, fnt, txtBrush, axisRect.Left+x, axisRect.Bottom + 10, sf);
                    prevX = x;
                }
                else {
                    g.DrawLine(gridPen, axisRect.Left+x, axisRect.Top, axisRect.Left+x, axisRect.Bottom);   
                }
            }

            // y axis
            int   zeroY = (int) (axisRect.Bottom - ((long)(-minValue)*axisRect.Height / (maxValue-minValue)));
            // Value 0 is placed on the same min..max scale as the samples.
            g.DrawLine(gridPen, axisRect.Left-5, zeroY, axisRect.Right, zeroY);

            g.DrawString(axisLabel,  fnt, txtBrush, axisRect.Left-20, axisRect.Height/2+axisRect.Top-5, sf);
            g.DrawString(time_units, fnt, txtBrush, axisRect.Left + axisRect.Width/2, axisRect.Bottom + 25, sf);


            // draw the axis lines last so they show over the grid
            g.DrawLine(axisPen, axisRect.Left, axisRect.Top, axisRect.Left, axisRect.Bottom);
            g.DrawLine(axisPen, axisRect.Left, axisRect.Bottom, axisRect.Right, axisRect.Bottom);

            // draw plot
            Point[] points = new Point[samplesCollected];
            for (long i = 0; i < samplesCollected; i++) {
                // Points are spread evenly across the width, and y maps min to the bottom and max
                // to the top. For example, with a -100..100 range on a 200 px axis, a value of 0
                // lands 100 px up.
                points[i].X  = (int) ((i*axisRect.Width/samplesCollected) + axisRect.X);
                points[i].Y = (int) (axisRect.Bottom - ((long)(sampleData[i]-minValue)*axisRect.Height / (maxValue-minValue)));
            } 
            // DrawLines needs at least two points.
            if (points.Length > 1)
                using (Pen linePen = new Pen(lineColor))
                    g.DrawLines(linePen, points);
            fnt.Dispose();
            sf.Dispose();
        }
    }
}
