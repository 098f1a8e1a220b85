using System;
using System.IO;
using System.Security;

using HANDLE = System.IntPtr;


namespace Valmebex.Win32
{
    /// <summary>
    /// Flags affecting file access
    /// </summary>
    [Flags]
    public enum GenericRights : long
    {
        /// <summary>
        /// The underlying type is long because 0x80000000 does not fit in a signed int.
        /// </summary>
        Read = 0x80000000,
        Write = 0x40000000,
        Execute = 0x20000000,
        All = 0x10000000,
    }

    /// <summary>
    /// Methods on opening an existing file
    /// </summary>
    public enum CreationDisposition : int
    {
        /// <summary>
        /// These values match the CreateFile creation disposition constants. They are single
        /// choices and are not combined.
        /// </summary>
        CreateNew = 1,
        CreateAlways = 2,
        OpenExisting = 3,
        OpenAlways = 4,
        TruncateExisting = 5,
    }

    /// <summary>
    /// Flags affecting sharing of a file
    /// </summary>
    [Flags]
    public enum ShareMode : int
    {
        /// <summary>
        /// These flags combine, so Read | Write gives 3.
        /// </summary>
        Read = 1,
        Write = 2,
        Delete = 4,
    }

    /// <summary>
    /// Flags affecting the access and caching of a file being opened
    /// </summary>
    [Flags]
    public enum FileAttributes : int
    {
        /// <summary>
        /// Attribute bits and the overlapped flag occupy the same 32-bit field. Overlapped is
        /// 0x40000000, above every attribute bit.
        /// </summary>
        None = 0,
        // File attribute flags
        ReadOnly = 0x00000001,
        Hidden = 0x00000002,
        System = 0x00000004,
        Directory = 0x00000010,
        Archive = 0x00000020,
        Encrypted = 0x00004000,
        Normal = 0x00000080,
        Temporary = 0x00000100,
        SparseFile = 0x00000200,
        ReparsePoint = 0x00000400,
        Compressed = 0x00000800,
        Offline = 0x00001000,
        NotContentIndexed = 0x00002000,

        // File flag flags
        FileFlagOverlapped = 0x40000000,
    }


    /// <summary>
    /// Security Attributes for things like files, threads, events, 
    /// semophores, mutex's etc.
    /// </summary>
    public struct SecurityAttributes
    {
        /// <summary>
        /// Length of this structure
        /// </summary>
        public uint Length;

        /// <summary>
        /// A pointer to a Security Descriptor
        /// </summary>
        public IntPtr SecurityDescriptor;

        /// <summary>
        /// Whether or not the handle is inheritable
        /// </summary>
        public bool bInheritHandle;
    }

    /// <summary>
    /// Windows NT/2000 Structure for overlapped I/O
    /// </summary>
    public struct OVERLAPPED {
        /// <summary>
        /// Field order gives the native layout. Offset and OffsetHigh form a 64-bit file position,
        /// so position 0x100000000 is Offset 0 with OffsetHigh 1.
        /// </summary>
        public UIntPtr Internal;
        public UIntPtr InternalHigh;
        public UInt32 Offset;
        public UInt32 OffsetHigh;
        public IntPtr hEvent;

    }

    /// <summary>
    /// The top two bits give severity: 0 for success, 0x4 for information, 0x8 for warning, and 0xC
    /// for error.
    /// </summary>
    internal enum Status : uint {
        Wait0               = 0x00000000,
        AbandonedWait0      = 0x00000080,
        UserAPC             = 0x000000C0,
        TimeOut             = 0x00000102,
        Pending             = 0x00000103,
        SegmentNotification = 0x40000005,
        GuardPageViolation  = 0x80000001,
        DataTypeMisalignment = 0x80000002,
        Breakpoint           = 0x80000003,
        SingleStep           = 0x80000004,
        AccessViolation      = 0xC0000005,
        InPageError          = 0xC0000006,
        InvalidHandle        = 0xC0000008,
        NoMemory             = 0xC0000017,
        IllegalInstruction   = 0xC000001D,
        NoncontinuableException = 0xC0000025,
        InvalidDisposition   = 0xc0000026,
        ArrayBoundsExceeded  = 0xC000008C,
        FloatDenormalOperand = 0xC000008D,
        FloatDivideByZero    = 0xC000008E,
        FloatEnexactResult   = 0xC000008F,
        FloatInvalidOperation = 0xC0000090,
        FloatOverflow        = 0xC0000091,
        FloatStackCheck      = 0xC0000092,
        FloatUnderflow       = 0xC0000093,
        IntegerDivideByZero  = 0xC0000094,
        IntegerOverflow      = 0xC0000095,
        PrivilegedInstruction = 0xC0000096,
        StackOverflow        = 0xC00000FD,
        ControlCExit         = 0xC000013A,
        FloatMultipleFaults  = 0xC00002B4,
        FloatMultipleTraps   = 0xC00002B5,
        IllegalVLMReference  = 0xC00002C0,
    }
}
