/*
 * Declares Win32 constants, a find-data layout and P/Invoke entry points for common-control setup,
 * library loading and window messages, plus a helper packing two 16-bit halves into one int.
 */
using System;
using System.Runtime.InteropServices;

namespace Valmebex.Win32
{
	/// <summary>
	/// Win32 declarations used by the animation control and FindData.
	/// </summary>
	public class Win32API
	{
		/// <summary>
		/// Bit set in INITCOMMONCONTROLSEX.dwICC to register the animation control class.
		/// </summary>
		public const int ICC_ANIMATE_CLASS = 0x00000080;
		public const int ACM_OPEN = 0x0464;	// WM_USER + 100 (ACM_OPENA)
		public const int ACM_PLAY = 0x0465;	// WM_USER + 101
		public const int ACM_STOP = 0x0466;	// WM_USER + 102

		/// <summary>
		/// The fields of WIN32_FIND_DATA that FindData reads, in that structure's order (its two
		/// reserved fields and the alternate name are left out).
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		public struct Win32FindData
		{
			public uint FileAttributes;
			public uint creationTime_lowDateTime;
			public uint creationTime_highDateTime;
			public uint lastAccessTime_lowDateTime;
			public uint lastAccessTime_highDateTime;
			public uint lastWriteTime_lowDateTime;
			public uint lastWriteTime_highDateTime;
			/// <summary>
			/// The file size is split into two 32-bit halves: size = nFileSizeHigh * 2^32 +
			/// nFileSizeLow.
			/// </summary>
			public uint nFileSizeHigh;
			public uint nFileSizeLow;
			/// <summary>
			/// ByValTStr marshals an inline fixed buffer of 260 characters, one byte each under
			/// CharSet.Ansi.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string fileName;
		}

		/// <summary>
		/// Declared as a class, so the P/Invoke call receives a pointer to it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class INITCOMMONCONTROLSEX
		{
			public int dwSize;
			public int dwICC;

			public INITCOMMONCONTROLSEX(int iICC)
			{
				// Two ints give 8.
				dwSize = Marshal.SizeOf(this);
				dwICC = iICC;
			}
		}

		[DllImport("comctl32.dll", EntryPoint = "InitCommonControlsEx")]
		public static extern bool InitCommonControls(INITCOMMONCONTROLSEX icc);

		[DllImport("kernel32.dll")]
		public static extern int LoadLibraryEx(string lpFileName, int hFile, int dwFlags);

		[DllImport("kernel32.dll")]
		public static extern bool FreeLibrary(int hModule);

		[DllImport("user32.dll")]
		public static extern int SendMessage(HandleRef hWnd, int msg, int wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern int SendMessage(HandleRef hWnd, int msg, int wParam, string lParam);

		[DllImport("user32.dll")]
		public static extern int SendMessage(HandleRef hWnd, int msg, int wParam, int lParam);

		public static int MakeLong(int iLow, int iHigh)
		{
			// MakeLong(3, 2) yields 0x00020003; masking stops a negative low word from overwriting
			// the high bits.
			return (iHigh << 16) | (iLow & 0xffff);
		}
	}
}
