using System.Globalization;

namespace DalleRex.CommonLib
{
	/// <summary>
	/// Number format for values stored in settings files. It is the invariant one, so a file
	/// written under one culture reads back under any other.
	/// </summary>
	public class LanguageConversion
	{
		public NumberFormatInfo NumberFormat
		{
			get { return NumberFormatInfo.InvariantInfo; }
		}
	}
}
