/*
 * Sets application paths and file names in static fields when an instance is constructed, so the
 * statics hold null until a ConfigData has been created. It creates the Quick Setups, Projects and
 * Temp folders under the current working directory. It then loads the Quick_Setups/Default
 * configuration section into quickSetupFileList and writes a default packet data file into the
 * Projects folder.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Configuration;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Multiband_OFDM_UWB
{
	public class ConfigData 
	{
		public static string appFilePath;
		public static string appQuickSetupsPath;
		public static string appProjectsPath;
		public static string appTempPath;
		public static NameValueCollection quickSetupFileList;	

		public static string wfCoreProjectFilename;
		public static string wfCoreProjectOutputFilename;
		public static string wfCoreProjectMarkerOutputFilename;
		public static string wfCoreProjectResponseFilename;
		public static string wfCoreProjectMBOAPacketDataFilename;

		public ConfigData()
		{
			//App File Path
			appFilePath = Directory.GetCurrentDirectory()+@"\";
			appQuickSetupsPath = appFilePath + @"Quick Setups\";
			appProjectsPath = appFilePath + @"Projects\";
			appTempPath  = appFilePath + @"Temp\";
			quickSetupFileList = new NameValueCollection();
			
			try
			{
				if(!Directory.Exists(appFilePath)) Directory.CreateDirectory(appFilePath);
				if(!Directory.Exists(appQuickSetupsPath)) Directory.CreateDirectory(appQuickSetupsPath);
				if(!Directory.Exists(appProjectsPath)) Directory.CreateDirectory(appProjectsPath);
				if(!Directory.Exists(appTempPath)) Directory.CreateDirectory(appTempPath);

				quickSetupFileList = (NameValueCollection)ConfigurationSettings.GetConfig("Quick_Setups/Default");
			}catch
			{
				// A failure while creating folders or reading the section lands here; construction
				// carries on, and quickSetupFileList keeps the empty collection assigned above if
				// the read did not complete.
				MessageBox.Show("Error Reading Configuration File.");
			}
			
			wfCoreProjectFilename = "mbofdmuwb.txt";
			wfCoreProjectOutputFilename = "mbofdmuwb.bin";
			wfCoreProjectMarkerOutputFilename = "mbofdmuwb.marker";
			wfCoreProjectResponseFilename = "mbofdmuwb.response";
			wfCoreProjectMBOAPacketDataFilename = "MBOAPacketDefaultData.txt";

			string defaultMBOAPacketData = "C3 FF CC 50 6B C4 58 E1 95 20 EF DA 65 8A A2 B2 86 77 "
				+"44 B6 5A 8F A8 90 B8 BF 18 89 54 2B 7C 33 71 DD 1E 2A AF FC 72 21";
			try
			{
				if(File.Exists(appProjectsPath+wfCoreProjectMBOAPacketDataFilename))
					File.Delete(appProjectsPath+wfCoreProjectMBOAPacketDataFilename);
				using (StreamWriter sw = new StreamWriter(appProjectsPath+wfCoreProjectMBOAPacketDataFilename))
				{
					// Splitting on single spaces gives 40 two-character tokens, each written on
					// its own line.
					string[] dataByte = Regex.Split(defaultMBOAPacketData, " ");
					foreach(string data in dataByte)
						sw.WriteLine(data);
				}
				// Any error while deleting, writing or marking the file is swallowed, so the
				// constructor still completes.
				File.SetAttributes(appProjectsPath+wfCoreProjectMBOAPacketDataFilename, FileAttributes.ReadOnly);
			} catch{}
		}
	}
}
