using System;
namespace Valmebex.Utilities
{
	/// <summary>
	/// An application exception that is thrown whenever we
	/// incounter some exceptional situation only we know about
	/// </summary>
	public class ConfigFileException : ApplicationException
	{
		/// <summary>
		/// Use when no underlying exception caused the failure.
		/// </summary>
		public ConfigFileException(string strMessage) : base(strMessage) { }
		/// <summary>
		/// Keeps the causing exception reachable through InnerException.
		/// </summary>
		public ConfigFileException(string strMessage, Exception innerException) : base(strMessage, innerException) { }
	}
}
