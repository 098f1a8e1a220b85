using System;

namespace Valmebex.Win32
{
	#region FindData
	/// <summary>
	/// FindData contains information about a file found in the FindFirstFile or FindNextFile functions. 
	/// This structure includes file attributes, file sizes, and file names
	/// </summary>
	public class FindData
	{
		public FileAttributes FileAttributes ;
		public DateTime dtCreation ;
		public DateTime dtLastAccess;
		public DateTime dtLastWrite;
		public ulong FileSize ;
		public string FileName = "" ;

		public FindData(Win32API.Win32FindData objFindData)
		{
			FileAttributes = (FileAttributes) objFindData.FileAttributes;
			// Each time is a 64-bit FILETIME, UTC 100-nanosecond intervals since 1601, split
			// into a low and a high 32-bit half.
			ulong nValue = objFindData.creationTime_lowDateTime;
					nValue += (ulong)objFindData.creationTime_highDateTime << 32;
			this.dtCreation = DateTime.FromFileTimeUtc((long)nValue);
			nValue = objFindData.lastAccessTime_lowDateTime;
			nValue += (ulong)objFindData.lastAccessTime_highDateTime << 32 ;
			dtLastAccess = DateTime.FromFileTimeUtc((long)nValue);
			nValue = objFindData.lastWriteTime_lowDateTime;
			nValue += (ulong)objFindData.lastWriteTime_highDateTime << 32;
			dtLastWrite = DateTime.FromFileTimeUtc((long)nValue) ;
			// The size is joined the same way from its two 32-bit halves.
			nValue = objFindData.nFileSizeLow;
			nValue += (ulong)objFindData.nFileSizeHigh << 32;
			FileSize = nValue;
			FileName = objFindData.fileName ;
			
		}
	}
	#endregion
}
