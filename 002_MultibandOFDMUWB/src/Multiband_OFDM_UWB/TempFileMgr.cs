using System.IO;


namespace Multiband_OFDM_UWB
{
	public class TempFileMgr
	{
		public const string tempFilename = "temp.bin";

		public static void Create(string infile)
		{	
			// Open input binary file
			using (FileStream fs = new FileStream(infile, FileMode.Open))
			using (BinaryReader br = new BinaryReader(fs))
			{
				// Nuke old temp file if it exists.
				CleanUp();

				// Open temp file
				using (FileStream fs2 = new FileStream(tempFilename, FileMode.Create))
				{
					File.SetAttributes(tempFilename, FileAttributes.Hidden | FileAttributes.System | FileAttributes.Temporary |
						FileAttributes.NotContentIndexed );
					using (BinaryWriter bw = new BinaryWriter(fs2))
					{
						uint rand = 0x43431652;
						uint multiplier = 0x33F9A32B;
						uint increment = 0x391C57A2;

						for (int i=0;i<fs.Length;i++) // read file
						{
							rand = rand*multiplier + increment;
							bw.Write((byte)( (br.ReadByte()) ^ (byte)(rand & 0xFF) ) );
						}

						br.Close();
						bw.Close();

						fs.Close();
						fs2.Close();
					}
				}
			}
		}


		// Clean up files when program ends gracefully.
		public static void CleanUp()
		{
			// Delete the file
			if (File.Exists(tempFilename))
			{
 				File.Delete(tempFilename); 
			}

		}

	public TempFileMgr() {}
	}
}
