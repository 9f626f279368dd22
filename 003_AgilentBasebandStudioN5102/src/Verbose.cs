/*
 * ErrorSystem prints the name of each nonzero error code. Verbose_Debug logs only when
 * "Verbose_debug.txt" exists in the working directory at construction. It writes to
 * "Verbose_<address>.txt", deleting that file first on each construction.
 */
using System;
using System.IO;

namespace Agilent.BasebandStudio.N5102
{
	public class ErrorSystem
	{
		public ErrorSystem()
		{
		}
		public void Report(int errorEnum)
		{
			// Zero means no error, so nothing is printed for it.
			if (errorEnum != 0) {
				Console.WriteLine(((Err)errorEnum).ToString());
			}
		}
	}

	public class Verbose_Debug
	{
		private StreamWriter m_file;
		string m_name;
		bool mIsVerboseDebuging;

		public Verbose_Debug(UInt16 address) 
		{
			m_name = "Verbose_debug.txt";
			mIsVerboseDebuging = false;

			if (File.Exists(m_name))
			{
				mIsVerboseDebuging = true;
			}

			// For example, address 5 gives "Verbose_5.txt".
			m_name = m_name.Replace("debug", address.ToString());
			
			// Purge runs even when logging is off, so any old log for this address is deleted.
			Purge();

			initialize();
		}

		void initialize()
		{
			if (!mIsVerboseDebuging) {
				return;
			}

			System.IO.FileStream logFile = new System.IO.FileStream(m_name, System.IO.FileMode.Append, FileAccess.Write);
			m_file = new System.IO.StreamWriter(logFile);
			if (m_file == null) {
				throw new ApplicationException("Failed to open a verbose log file.");
			}
		}

		public void debug_print(string s)
		{
			if (mIsVerboseDebuging)
			{
				// The check reopens the file after Purge has closed it.
				if (m_file == null) {
					initialize();
				}
			    m_file.WriteLine(s);
				m_file.Flush();
			}
		}

		/// <summary>
		/// Closes the writer and deletes the log; a later debug_print reopens a new, empty file.
		/// </summary>
		public void Purge()
		{
			if (m_file != null) {
				m_file.Close();
			}
			m_file  = null;
			if(m_name != null) {
				File.Delete(m_name);
			}
		}
	}
}
