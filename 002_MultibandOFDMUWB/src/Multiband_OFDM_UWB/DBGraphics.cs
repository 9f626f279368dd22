using System;
using System.Drawing;

namespace Multiband_OFDM_UWB
{
	/// <summary>
	/// Off-screen drawing buffer for flicker-free painting: draw on g, then Render copies the frame to the screen.
	/// </summary>
	public class DBGraphics
	{
		private Bitmap memoryBitmap;
		public Graphics g;

		// Creates the buffer with the given client size; an earlier buffer is released.
		public bool CreateDoubleBuffer(Graphics graphics, int width, int height)
		{
			if (g != null)
				g.Dispose();
			if (memoryBitmap != null)
				memoryBitmap.Dispose();
			g = null;
			memoryBitmap = null;
			if (width <= 0 || height <= 0)
				return false;
			memoryBitmap = new Bitmap(width, height, graphics);
			g = Graphics.FromImage(memoryBitmap);
			return true;
		}

		// Releases the buffer.
		public void Dispose()
		{
			CreateDoubleBuffer(null, 0, 0);
		}

		public bool CanDoubleBuffer()
		{
			return g != null;
		}

		// Copies the buffer to the target graphics at the origin.
		public void Render(Graphics graphics)
		{
			if (memoryBitmap != null)
				graphics.DrawImage(memoryBitmap, 0, 0, memoryBitmap.Width, memoryBitmap.Height);
		}
	}
}
