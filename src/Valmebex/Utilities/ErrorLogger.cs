/*
 * Appends timestamped messages to a text log file, but only while WRITE_TO_DEBUG_FILE is true. On
 * the first call with an empty ERROR_LOG_FILENAME, it builds the file name from the location of
 * the assembly that holds this class.
 */
using System;
using System.IO;
using System.Reflection;

namespace Valmebex.Utilities
{
	public class ErrorLogger
	{
		public static string ERROR_LOG_FILENAME = "";
		public static bool WRITE_TO_DEBUG_SCREEN = true;
		public static bool WRITE_TO_DEBUG_FILE = false;

		public static void LogError(string strMessage)
		{
			// The name is built only once, and only if it is still empty, so a caller can set
			// ERROR_LOG_FILENAME first to pick another file. Example: a location of
			// c:\apps\Tool.dll becomes c:\apps\Tool, then Tool, then c:\ToolErrorLog.txt.
			if (ERROR_LOG_FILENAME.Length==0)
			{
				ERROR_LOG_FILENAME = Assembly.GetExecutingAssembly().Location;

				int i = ERROR_LOG_FILENAME.LastIndexOf('.');	// Discard the ".exe" at the end
				ERROR_LOG_FILENAME = ERROR_LOG_FILENAME.Substring(0, i);

				i=ERROR_LOG_FILENAME.LastIndexOf("\\");			// Discard the full path of the file
				ERROR_LOG_FILENAME = ERROR_LOG_FILENAME.Substring(i+1);

				ERROR_LOG_FILENAME = @"c:\" + ERROR_LOG_FILENAME + @"ErrorLog.txt";	// Add back the drive letter
			}

			if (WRITE_TO_DEBUG_FILE)
			{
				// OpenOrCreate followed by the seek to the end appends to any existing log.
				// FileShare.None keeps other opens out while the write is in progress.
				using (FileStream objFileStream = File.Open( ERROR_LOG_FILENAME, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None))
				{
					objFileStream.Seek(0, SeekOrigin.End); //  Go to the end of the file.

					strMessage = DateTime.Now.ToString() + " - " + strMessage + "\n";
					// Each character is cast to its low byte, so the byte count equals the
					// character count.
					byte[] bytArray = new byte[strMessage.Length];

					for(int i=0; i<bytArray.Length; i++)
						bytArray[i] = (byte)strMessage[i];

					objFileStream.Write(bytArray, 0, bytArray.Length);
					
					objFileStream.Close();
				}
			}
		}

		public static void Open()
		{
		}

		public static void Close()
		{
		}

		public static void WriteLine(string astrBuf)
		{
		}

		public static void WriteException(Exception e)
		{
		}
	}
}
