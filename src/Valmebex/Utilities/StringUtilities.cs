/*
 * Rewrites strings for file names and stored text: removing characters not allowed in file names,
 * percent-escaping and unescaping them, and turning backslash escape sequences into the characters
 * they name.
 */
using System;

namespace Valmebex.Utilities
{
	public class StringUtilities
	{
		private class CharSub 
		{
			public readonly string Literal = "";
			public readonly string Normal = "";

			public CharSub(string strLiteral, string strNormal)
			{
				this.Literal = strLiteral;
				this.Normal = strNormal;
			}
		}
	
		/// <summary>
		/// Applied in order by ConvertLiteralToRegular, so a two-character backslash-n becomes a
		/// newline.
		/// </summary>
		private static CharSub[] CharSubTable = new CharSub[]
			{
				new CharSub("\\a",  "\a"),
				new CharSub("\\n",  "\n"),
				new CharSub("\\r",  "\r"),
				new CharSub("\\t",  "\t"),
				new CharSub("\\",  "\\"),
			};


        public static string RemoveIllegalCharacterrs(string a_strValue)
        {
            string retVal = "";

            for (int i = 0; i < a_strValue.Length; i++)
            {
                // "a:b?c" becomes "abc".
                if ("\\/:*?\"<>|".IndexOf(a_strValue[i]) == -1)
                {
                    retVal = retVal + a_strValue[i];
                }
            }
            return retVal;
        }

		public static string Escape(string strValue)
		{
			string retVal = "";

			for(int i = 0; i < strValue.Length; i ++)
			{
				if ((strValue[i] >= (char)0x20) && ("\\/:*?\"<>|%".IndexOf(strValue[i]) == -1))
				{
					retVal += strValue[i];
				}
				else
				{
					// Control characters, characters forbidden in file names and '%' itself become
					// %XX in hex, so ':' becomes %3A and '%' becomes %25.
					retVal += string.Format("%{0:X2}", (int)strValue[i]);
				}
			}

			return retVal;
		}

		public static string Unescape(string strValue)
		{
			string retVal = "";

			for(int i = 0; i < strValue.Length; i++)
			{
				// "%3A" becomes ':' and "%%" becomes '%'; a trailing '%' is copied as is, and a
				// single hex digit at the end is read alone. Escape writes '%' as %25, which this
				// reads back too.
				if  ((strValue[i] == '%') && (i < strValue.Length - 1))
				{
					if (strValue[i + 1] != '%')
					{
						string tmp = Convert.ToString(strValue[++i]);

						if(i < strValue.Length - 1)
							tmp += strValue[++i];

						retVal += Convert.ToChar(Convert.ToUInt32(tmp, 16));
					}
					else
					{
						retVal += strValue[i ++];
					}

				}
				else
				{
					retVal += strValue[i];
				}
			}

			return retVal;
		}

		public static string ConvertLiteralToRegular(string strValue)
		{
			foreach(CharSub cs in CharSubTable)
			{
				strValue = strValue.Replace(cs.Literal, cs.Normal);
			}
			return strValue;
		}

	}
}
