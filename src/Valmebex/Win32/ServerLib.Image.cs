using System;
using Valmebex.Utilities ;
using System.IO;
using Valmebex.Printer ;
using DalleRex.CommonLib;
using System.Windows.Forms ;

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
			// Only the low 16 bits of each half are kept and joined into one 32-bit value handed
			// to GetDateTimeFromTimeT.
			uint nTimeT = objFindData.creationTime_lowDateTime & 0xffff;
					nTimeT += (objFindData.creationTime_highDateTime & 0xffff) << 16;
			this.dtCreation = DateTimeUtilities.GetDateTimeFromTimeT(nTimeT);
			nTimeT = objFindData.lastAccessTime_lowDateTime & 0xffff;
			nTimeT += (objFindData.lastAccessTime_highDateTime & 0xffff) << 16 ;
			dtLastAccess = DateTimeUtilities.GetDateTimeFromTimeT(nTimeT);
			nTimeT = objFindData.lastWriteTime_lowDateTime &   0xffff;
			nTimeT += (objFindData.lastWriteTime_highDateTime &   0xffff) << 16;
			dtLastWrite = DateTimeUtilities.GetDateTimeFromTimeT(nTimeT) ;
			// The size is built the same way, so only the low 16 bits of each half remain; low
			// 0x12345 and high 0 give 0x2345.
			nTimeT = objFindData.nFileSizeLow &   0xffff;
			nTimeT += (objFindData.nFileSizeHigh &   0xffff) << 16;
			FileSize = nTimeT;
			FileName = objFindData.fileName ;
			
		}
	}
	#endregion
}
