/*
 * Packs and unpacks the public float, int and uint fields of an object to and from a byte array.
 * It also writes a bit range into an unsigned word and reads signed or unsigned bit fields out of
 * a byte buffer. All members are static and share no state. Fields are packed back to back with no
 * padding, each taking its marshaled size. The bit-field readers turn whole words of the start bit
 * into a byte offset sized by the field's width, read eight bytes in machine byte order, mask out
 * the field and, when asked, sign-extend it.
 */
#region Using

using System;
using System.Reflection;
using System.Text;
using System.Runtime.InteropServices;

#endregion
namespace Valmebex.Utilities
{
	public class BitConverterEx
	{

		#region Byte Array <-> Object

		/// <summary>
		/// Writes each public field in the order reflection returns them, back to back from
		/// iStartIndex, and returns the total bytes written. For a struct holding an int then a
		/// float that total is 8, with the float at iStartIndex + 4. Any field type other than
		/// float, int or uint throws.
		/// </summary>
		public static int GetBytes(ref object objObject, byte[] arBytes, int iStartIndex)
		{
			int iSize = 0;
			foreach (FieldInfo fi in objObject.GetType().GetFields())
			{
				int iFieldSize = Marshal.SizeOf(fi.FieldType);

				if ((iSize + iFieldSize) <= arBytes.Length)
				{
					byte[] arBuffer = null;

					// Get byte array data
					switch (fi.FieldType.FullName)
					{
						case "System.Single": arBuffer = BitConverter.GetBytes((float)fi.GetValue(objObject)); break;
						case "System.Int32": arBuffer = BitConverter.GetBytes((int)fi.GetValue(objObject)); break;
						case "System.UInt32": arBuffer = BitConverter.GetBytes((uint)fi.GetValue(objObject)); break;
						default: throw new Exception(string.Format("Unable to handle object type ({0})", fi.FieldType.FullName));
					}

					// Copy new data to array
					if (arBuffer != null)
						Array.Copy(arBuffer, 0, arBytes, iStartIndex + iSize, arBuffer.Length);

					// Increment size by field size
					iSize += iFieldSize;
				}
				else
					throw new Exception("Attempting to copy array to object caused an overflow");
			}
			return iSize;
		}

		/// <summary>
		/// Fills the public fields of the boxed object in place from arBytes, starting at
		/// iStartIndex, in the same order and layout GetBytes uses, and returns the bytes consumed.
		/// The running size is bounded by the object's marshaled size, so objObject must be a type
		/// Marshal.SizeOf accepts. Reading past the end of arBytes makes BitConverter throw.
		/// </summary>
		public static int ToObject(byte[] arBytes, int iStartIndex, ref object objObject)
		{
			int iSize = 0;
			FieldInfo[] fia = objObject.GetType().GetFields();
			int iObjectSize = Marshal.SizeOf(objObject);

			// Loop through types in structure
			foreach (FieldInfo fi in fia)
			{
				// Set byte buffer size
				int iFieldSize = Marshal.SizeOf(fi.FieldType);

				if ((iSize + iFieldSize) <= iObjectSize)
				{
					// Get byte array data
					switch (fi.FieldType.FullName)
					{
						case "System.Single": fi.SetValue(objObject, BitConverter.ToSingle(arBytes, iStartIndex + iSize)); break;
						case "System.Int32": fi.SetValue(objObject, BitConverter.ToInt32(arBytes, iStartIndex + iSize)); break;
						case "System.UInt32": fi.SetValue(objObject, BitConverter.ToUInt32(arBytes, iStartIndex + iSize)); break;
						default: throw new Exception(string.Format("Unable to handle object type ({0})", fi.FieldType.FullName));
					}

					// Increment size by field size
					iSize += iFieldSize;
				}
				else
					throw new Exception("Attempting to copy array to object caused an overflow");
			}
			return iSize;
		}

		#endregion

		#region Set Bit Flags

		/// <summary>
		/// Widens to uint, delegates, and narrows back. Convert.ToUInt16 throws OverflowException
		/// if the result has bits above 15, e.g. when a nonzero value is set at iStartBit 16 or
		/// more.
		/// </summary>
		public static void SetBitFlag(ref ushort iValue, int iStartBit, int iBitCount, int iBitFlagValue)
		{
			uint iV;

			// Set variables
			iV = Convert.ToUInt32(iValue);

			// Call uint SetBitFlag
			SetBitFlag(ref iV, Convert.ToUInt32(iStartBit), Convert.ToUInt32(iBitCount), Convert.ToUInt32(iBitFlagValue));

			// Assign value back to integer
			iValue = Convert.ToUInt16(iV);
		}

		/// <summary>
		/// The casts reinterpret the bits both ways, so a negative iValue or iBitFlagValue keeps
		/// its two's-complement pattern. Convert.ToUInt32 throws for a negative start bit or count.
		/// </summary>
		public static void SetBitFlag(ref int iValue, int iStartBit, int iBitCount, int iBitFlagValue)
		{
			uint iV;

			// Set variables
			iV = (uint)iValue;

			// Call uint SetBitFlag
			SetBitFlag(ref iV, Convert.ToUInt32(iStartBit), Convert.ToUInt32(iBitCount), (uint)iBitFlagValue);

			// Assign value back to integer; bit 31 is the sign bit
			iValue = (int)iV;
		}

		/// <summary>
		/// Builds a mask of iBitCount ones, shifts both mask and value left by iStartBit, clears
		/// those bits and ORs the value in. Example: iValue 0xFF, start 4, count 2, value 1 gives
		/// mask 0x30 and shifted value 0x10; clearing gives 0xCF and the result is 0xDF. The value
		/// is ORed as shifted, so it has to fit in iBitCount bits for the bits around the range to
		/// stay untouched.
		/// </summary>
		public static void SetBitFlag(ref uint iValue, uint iStartBit, uint iBitCount, uint iBitFlagValue)
		{
			// mask to clear bits from startBit to startbit + bitcount
			uint iBitMask = 0;

			// set bitMask
			while (iBitCount-- > 0)
				iBitMask = (iBitMask << 1) + 1;

			// note: startBit is expressed as bit position in word (0 - 31)
			while ((iStartBit--) > 0)
			{
				// shift clear bit mask to appropriate start bit
				iBitMask <<= 1;

				// shift bit mask value to appropriate start bit
				iBitFlagValue <<= 1;
			}

			// clear bits from startBit to (startBit + bitCount)
			iValue = (iValue & ~iBitMask);

			// set bits from startBit to (startBit + bitCount)
			iValue = (iValue | iBitFlagValue);
		}

		#endregion

		#region Get Bit Field

		/// <summary>
		/// Width in bytes of the word GetIntBitField uses to normalize the start bit and to
		/// sign-extend the result.
		/// </summary>
		private enum IntType : int
		{
			Byte = 1,
			Word = 2,
			DWord = 4,
		};

		/// <summary>
		/// Returns the iBitCount bits starting at iStartBit, counted from byte iByteOffset,
		/// optionally sign-extended to the width of eIntType. Eight bytes are always read, so a
		/// field that runs past the end of its word is still extracted whole.
		/// </summary>
		private static long GetIntBitField(byte[] arBuffer, int iStartBit, int iBitCount, bool bSignedValue, int iByteOffset, IntType eIntType)
		{
			// Get size of type work with (for bit masking, etc...)
			int iIntTypeBitCount = (int)eIntType * 8;

			// Start bitfield value
			long iBitField = 0;

			// Ensure Startbit is within byte count
			while (iStartBit >= iIntTypeBitCount)
			{
				// Each pass moves one word forward. With Byte width, a start bit of 10 becomes bit
				// 2 at iByteOffset + 1.
				iStartBit -= iIntTypeBitCount;
				iByteOffset += iIntTypeBitCount >> 3;
			}

			// Check buffer size
			if (arBuffer.Length < 8 + iByteOffset)
			{
				// Create new buffer
				byte[] arTempBuffer = new byte[8 + iByteOffset];
				// Pads a copy with zeros to at least 8 + iByteOffset bytes so ToInt64 never reads
				// past the end. The caller's array is left unchanged.
				Array.Copy(arBuffer, 0, arTempBuffer, 0, arBuffer.Length);
				Array.Clear(arTempBuffer, arBuffer.Length, arTempBuffer.Length - arBuffer.Length);

				// Assign new buffer
				arBuffer = arTempBuffer;
			}

			// Set 'Sign' Bit Value & Bit Field Value	
			iBitField = BitConverter.ToInt64(arBuffer, iByteOffset);

			// Set masking bit values
			long iBitMask = 1;
			// iBitFieldMask ends as iBitCount ones and iBitMask as the field's top bit, which is
			// its sign bit.
			long iBitFieldMask = 1;
			for (int i = 0; i < (iBitCount - 1); i++)
			{
				iBitFieldMask = (iBitFieldMask << 1) | 1;
				iBitMask = (iBitMask << 1);
			}

			// Shift to position of interest
			for (int i = 0; i < iStartBit; i++)
				iBitFieldMask = (iBitFieldMask << 1);

			// Mask out remaining bits
			iBitField = (iBitField & iBitFieldMask) >> iStartBit;

			// Check sign bit?
			if (bSignedValue)	// Signed value - So check sign bit and mask field
			{
				// When the sign bit is set, ones are filled from the sign bit to the top of the
				// word, and the cast to sbyte, short or int carries the sign into the long.
				// Example: Byte width and the 4-bit field 1010 (10) give iBitMask 8 and mask 0xF8.
				// Then 10 | 0xF8 = 0xFA, which cast to sbyte is -6.
				if ((iBitField & iBitMask) == iBitMask)
				{
					// Mask bits by 1s to, setting the value to its negative correct value
					iBitFieldMask = iBitMask;
					// Each pass adds the next higher bit. After iIntTypeBitCount - iBitCount
					// passes the mask covers bits iBitCount-1 through iIntTypeBitCount-1.
					for (int i = 0; i < (iIntTypeBitCount) - iBitCount; i++)
						iBitFieldMask = ((iBitFieldMask << 1) + iBitMask);

					// Ensure bits above bit count are toggled upwards (top-endian)
					switch (eIntType)
					{
						case IntType.Byte: iBitField = unchecked((sbyte)(iBitField | iBitFieldMask)); break;
						case IntType.Word: iBitField = unchecked((short)(iBitField | iBitFieldMask)); break;
						case IntType.DWord: iBitField = unchecked((int)(iBitField | iBitFieldMask)); break;
					}
				}
			}

			return iBitField;
		}


		/// <summary>
		/// Chooses the word width from the field size: 1 to 8 bits use Byte, 9 to 16 use Word, 17
		/// to 32 use DWord. For example, start 20 with count 12 uses Word, so reading begins two
		/// bytes past iByteOffset at bit 4. Wider fields throw.
		/// </summary>
		public static int GetBitField(byte[] arBuffer, int iStartBit, int iBitCount, bool bSignedValue, int iByteOffset)
		{
			int iBitField = 0;

			if (iBitCount <= 8)
				iBitField = (int)GetIntBitField(arBuffer, iStartBit, iBitCount, bSignedValue, iByteOffset, IntType.Byte);
			else if (iBitCount <= 16)
				iBitField = (int)GetIntBitField(arBuffer, iStartBit, iBitCount, bSignedValue, iByteOffset, IntType.Word);
			else if (iBitCount <= 32)
				iBitField = (int)GetIntBitField(arBuffer, iStartBit, iBitCount, bSignedValue, iByteOffset, IntType.DWord);
			else
				throw new Exception("Bit fields greater than 32 bits not supported");

			return iBitField;
		}



		#endregion

	}

}
