using System;
using System.Runtime.InteropServices;

namespace Valmebex.GDI
{
    /// <summary>
    /// Pen Styles for the LOGPEN structure
    /// </summary>
    public enum PenStyles : int
    {
        /// <summary>
        /// These values match the Win32 pen style constants of the same names.
        /// </summary>
        PS_SOLID = 0x00000000,
        PS_DASH = 0x00000001,
        PS_DOT = 0x00000002,
        PS_DASHDOT = 0x00000003,
        PS_DASHDOTDOT = 0x00000004,
    }

    /// <summary>
    /// A point with x and y 32 bit ints
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct POINT
    {
        /// <summary>
        /// Two ints with Pack 1 give an 8-byte layout matching the Win32 POINT.
        /// </summary>
        public int x;
        public int y;
    }


    /// <summary>
    /// Raster Operation Codes (ROP_CODE) for the BitBlt method.
    /// </summary>
    [Flags]
    public enum RasterOperationCodes : int
    {
        /// <summary>
        /// These values match the Win32 BitBlt raster operation codes of the same names.
        /// </summary>
        SRCCOPY = 0x00CC0020, /* dest = source                   */
        SRCPAINT = 0x00EE0086, /* dest = source OR dest           */
        SRCAND = 0x008800C6, /* dest = source AND dest          */
        SRCINVERT = 0x00660046, /* dest = source XOR dest          */
        SRCERASE = 0x00440328, /* dest = source AND (NOT dest )   */
        DSTINVERT = 0x00550009, /* dest = (NOT dest)               */
    }


    /// <summary>
    /// The Device Context (GetDeviceCaps/GetDeviceCapsEx) index
    /// </summary>
    public enum PrinterCapabilities : int
    {
        /// <summary>
        /// These are GetDeviceCaps indexes for a printer's physical offset from the page edge, in
        /// device units.
        /// </summary>
        PhysicalOffsetX = 112,
        PhysicalOffsetY = 113,
    }
}
