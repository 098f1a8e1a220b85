using System;
using System.Runtime.InteropServices;

namespace DalleRex.CommonLib
{
	/// <summary>
	/// Summary description for FixFPU.
	/// </summary>
	public class FixFPU
	{
		/// <summary>
		/// This field is static, so TestCode reads and writes one value shared by every instance.
		/// </summary>
		private static int mintTestCode;

		// Exception Masks
		public const int _RC_NEAR = 0x0000000;
		public const int _PC_53 = 0x00010000;
		public const int _EM_INVALID = 0x00000010;
		public const int _EM_UNDERFLOW = 0x00000002;
		public const int _EM_ZERODIVIDE = 0x00000008;
		public const int _EM_OVERFLOW = 0x00000004;
		public const int _EM_INEXACT = 0x00000001;
		public const int _EM_DENORMAL = 0x00080000;
		/// <summary>
		/// ORing these flags gives 0x0009001F: 0x10000 | 0x80000 | 0x10 | 0x8 | 0x4 | 0x2 | 0x1.
		/// All six exceptions are masked, with 53-bit precision and round-to-nearest (rounding bits
		/// zero).
		/// </summary>
		public const int _CW_DEFAULT = _RC_NEAR | _PC_53 | _EM_INVALID | _EM_DENORMAL | _EM_ZERODIVIDE | _EM_OVERFLOW | _EM_UNDERFLOW | _EM_INEXACT;

		// Declare the signature that the native C runtime exposes for changing the
		// floating-point control word (FPU).

		// Note:
		// It would seem better to change to using NET runtime's rounding. However,
		//	MainWin's harness is difficult to talk to and it seems the native runtime
		// is required.
		[DllImport("msvcr70.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int _controlfp(int n, int mask);

		// n [in]: The new value of the control word, used to set new control bits.

		// mask [in]: This field masks the bits of n to be set. Only the bits (and their 
		// corresponding hardware) identified in this field are set to the values specified by n. 
		// If mask sub 0, the entire floating-point control word is set to n, which is a 
		// compatibility mode unique to this function.
		// Use _controlfp_s in new code. 

		// _CW_DEFAULT
		// Default 64-bit, Rounding near. All exceptions masked. 
		// this is the default state for both containers on windows.
		// FYI: mask of all but rounding, precision and exception 
		// constants that are defined in C runtime.h is 0x000f003f @ http://msdn.microsoft.com/library/default.asp?url=/library/en-us/vclib/html/_crt__controlfp.2c_._crt__controlfp_s.asp#_crt__controlfp

		/// <summary>
		/// Returns FPU state back to &quot;default&quot; state for Main'win and/or WIN32 Native NET exectuables to
		/// process floating point numbers correctly.
		/// Copy line below without comment symbols.
		/// // Reset FPU back to master code base, handled by MWThread to set FPU before actually
		/// // executing Service thus hiding the func call from code.
		/// // FixFPU.ResetFPU();
		/// </summary>
		public static void ResetFPU()
		{
			// Mask 0xfffff covers bits 0 to 19. Every control bit in that range is overwritten,
			// and bits not set in _CW_DEFAULT are cleared. The returned control word is ignored.
			// The imported DLL has to be loadable when this first runs, or the call throws
			// DllNotFoundException.
			_controlfp(_CW_DEFAULT, 0xfffff);	// set FPU back to default state
		}

		public int TestCode
		{
			get
			{
				return mintTestCode;
			}
			set
			{
				mintTestCode = value;
			}
		}

		public FixFPU()
		{
		}
	}
}
