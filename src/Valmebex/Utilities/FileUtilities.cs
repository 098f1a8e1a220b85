using System;
using System.IO;
using System.Windows.Forms;

namespace Valmebex.Utilities
{
	// A recursive directory iterator utility.

	// Search a given directory and its sub-directories for files that satisfy
	// certain criteria. When such a file is found, a user-defined method is called.
	// This continues until all qualifying files are found or the user-defined
	// method indicates that no further scanning is desired.

	public class FileUtilities
	{
		/// <summary>
		/// A handler that returns a non-null FileInfo stops the whole search, and that file is
		/// returned.
		/// </summary>
		public static FileInfo RecurseFolder(RecurseFileHandler OnRecurseFileHandler, DirectoryInfo objDirectoryInfo, object objData)
		{
			return RecurseFolder(OnRecurseFileHandler, new string[]{Path.Combine(objDirectoryInfo.FullName, "*.*")}, objData, true);
		}

		public static FileInfo RecurseFolder(RecurseFileHandler OnRecurseFileHandler, string[] arSearchPatterns, object objData)
		{
			return RecurseFolder(OnRecurseFileHandler, arSearchPatterns, objData, true);
		}

		public static FileInfo RecurseFolder(RecurseFileHandler OnRecurseFileHandler, DirectoryInfo objDirectoryInfo, object objData, bool bRecurseSubdirectories)
		{
			return RecurseFolder(OnRecurseFileHandler, new string[]{Path.Combine(objDirectoryInfo.FullName, "*.*")}, objData, bRecurseSubdirectories);
		}

		//  SearchPattern should be truncated before calling this method.

		public static FileInfo RecurseFolder(RecurseFileHandler OnRecurseFileHandler, string[] arSearchPatterns, object objData, bool bRecurseSubdirectories)
		{
			FileInfo objFileInfo = null;
			
			// Keeps the message loop alive during long searches, so UI events can run in the
			// middle of the search.
			Application.DoEvents();

			if (arSearchPatterns==null)
			{ // Search for every file in subdirectories.
				
				// Every file of the current directory and its subdirectories.
				arSearchPatterns = new string[] {Path.Combine(".", "*.*")};
			}

			for(int s=0; s<arSearchPatterns.Length; s++)
			{
				// Once a pattern finds a file, later patterns are not searched.
				if (objFileInfo != null)
					break;	// Stop processing more search patterns if a qulifying file has been found
				
				string strSearchPattern = arSearchPatterns[s];
				string strPath = "";
				string strName = "";

				SplitDirectoryAndName(strSearchPattern, ref strPath, ref strName);

				DirectoryInfo objDirectoryInfo = new DirectoryInfo(strPath);

				FileInfo[] arFileInfos;

				if (strName.Length>0)
					arFileInfos = objDirectoryInfo.GetFiles(strName);
				else
					arFileInfos = objDirectoryInfo.GetFiles();

				foreach(FileInfo objResultFileInfo in arFileInfos)
				{
					objFileInfo = OnRecurseFileHandler(objResultFileInfo, objData);
                    Application.DoEvents();

					if (objFileInfo != null)
					{
						break;	// A qualifying file has been found
					}
				}

				// Subdirectories are searched only for wildcard patterns with a '*', with the same
				// name pattern.
				if (bRecurseSubdirectories 
					&& objFileInfo==null
					&& strName.IndexOf('*')>=0)
				{
					// Call this method RECURSIVELY on subdirectores.
					
					foreach(DirectoryInfo objSubDirectoryInfo in objDirectoryInfo.GetDirectories())
					{
						objFileInfo = RecurseFolder(OnRecurseFileHandler, new string[]{Path.Combine(objSubDirectoryInfo.FullName, strName)}, objData, bRecurseSubdirectories);
						
						if (objFileInfo != null)
						{
							break;	// A qulifying file has been found in a sub-directory
						}
					}			
				}
			}

			return objFileInfo;
		}

		public static void SplitDirectoryAndName(string strFullPath, ref string strDirectory, ref string strName)
		{
			// Workaround to handle wildcards (*,?) in the file name. System.IO.Path functions behave in unexpected way in such cases

			if (strFullPath.LastIndexOfAny(new char[]{'*', '?'}) >=0)
			{
				// A wildcard pattern must hold a directory separator ('\' on Windows); without one
				// LastIndexOf gives -1 and Substring throws.
				strDirectory = strFullPath.Substring(0, strFullPath.LastIndexOf(Path.DirectorySeparatorChar));
				strName = strFullPath.Substring(strFullPath.LastIndexOf(Path.DirectorySeparatorChar)+1);
			}
			else
			{
				FileInfo objFileInfo = new FileInfo(strFullPath);
			
				strDirectory = objFileInfo.DirectoryName;
				strName = objFileInfo.Name;
			}
		}

		public static void DirectoryCopy(string strOldPath, string strNewPath)
		{
			// Find the directory name.
			string strDirectoryName = strOldPath;
			if (strDirectoryName.EndsWith("\\"))
				strDirectoryName = strDirectoryName.Substring(0, strDirectoryName.Length - 1); // Remove trailing slash

			strDirectoryName = Path.GetFileName(strDirectoryName);

			// Let's create it.
			strNewPath = Path.Combine(strNewPath, strDirectoryName);
			// The copy goes into a new folder named after the source folder's last part, inside
			// strNewPath.
			Directory.CreateDirectory(strNewPath);
			
			// Copy the files from the old directory to the new one.
			String[] arFiles = Directory.GetFiles(strOldPath);
			foreach (string strFile in arFiles)
			{
				string strNewFile = Path.Combine(strNewPath,Path.GetFileName(strFile));
				// File.Copy without overwrite throws if a target file already exists.
				File.Copy(strFile, strNewFile);
			}

			// Now go recursive with the subdirectories.
			String[] arDirectories = Directory.GetDirectories(strOldPath);
			foreach (string strDirectory in arDirectories)
			{
				// Find the directory name.
				string strSubDirectoryName = strDirectory;
				if (strSubDirectoryName.EndsWith("\\"))
					strSubDirectoryName = strSubDirectoryName.Substring(0, strSubDirectoryName.Length - 1); // Remove trailing slash

				strSubDirectoryName = Path.GetFileName(strSubDirectoryName);

				// Each subfolder gets this folder's new copy as its target, so the tree shape is
				// kept.
				DirectoryCopy(Path.Combine(strOldPath, strSubDirectoryName), strNewPath);
			}
		}
	}
}
