using System;
using System.Windows.Forms;
using System.Threading;

namespace DalleRex.CommonLib
{
	/// <summary>
	/// Summary description for PWKeyPress.
	/// </summary>
	public class PWKeyPress
	{
		public PWKeyPress()
		{
		}

		public static bool Validate(ComboBox a_objComboBox, char a_chrKeyPress)
		{
			return Validate(a_objComboBox.Text, a_chrKeyPress, true );
		}

		public static bool Validate(TextBox a_objTextBox, char a_chrKeyPress)
		{
			return Validate(a_objTextBox.Text, a_chrKeyPress, true );
		}

		public static bool Validate(String a_strText, char a_chrKeyPress)
		{
			return Validate(a_strText, a_chrKeyPress, true);
		}

		/// <summary>
		/// True means reject the key, and false means accept it. Accepted keys are digits and
		/// backspace, plus '-' if the text has none yet. The decimal separator is also accepted
		/// when bFloat is set and the text has none. The separator is the first character of the
		/// current thread culture's separator, for example ',' under many European cultures.
		/// </summary>
		public static bool Validate(String a_strText, char a_chrKeyPress, bool bFloat)
		{
			string str = "-\b1234567890";
			bool chkKeyPress = true;
			char decSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
			bool existsDecimalSeparator = false;
			bool existsMinus = false;
				
			existsDecimalSeparator = (a_strText.IndexOf(decSeparator) == -1 ? false : true);
			existsMinus = (a_strText.IndexOf('-') == -1 ? false : true);

			if(bFloat) str = decSeparator.ToString() + str;

			if(existsDecimalSeparator) 
			{
				str = str.Remove(0,1);
			}
			if(existsMinus)   str = str.Replace("-","");

			foreach( char c1 in str.ToCharArray() )
			{
				if(a_chrKeyPress == c1)
				{
					chkKeyPress = false;
				}
			}

            if (a_chrKeyPress == '\b')
			{
				chkKeyPress = false;
			}

			return chkKeyPress;
		}

		/// <summary>
		/// True means reject here as well. Accepted keys are digits, '-', ',' and backspace. A '+'
		/// is accepted only as the first pasted character in CopyPasteTextBox.
		/// </summary>
		public static bool ValidatePhoneNumber(char a_chrKeyPress)
		{
			//Validating Non_numeric value.
			char[] c1arr = {'-','\b','1','2','3','4','5','6','7','8','9','0',','};	
			bool chkKeyPress = true;
			foreach( char c1 in c1arr)
			{
				if(a_chrKeyPress == c1)
				{
					chkKeyPress = false;
				}
			}

			return chkKeyPress;
		}

		/// <summary>
		/// Here the sense is reversed: true means accept. False is returned for the characters
		/// Windows forbids in file names.
		/// </summary>
		public static bool ValidateFileName(char a_chrKeyPress)
		{
			char[] c1arr = {'\\','/',':','*','?','\"','<','>','|'};
			bool chkKeyPress = true;
			foreach( char c1 in c1arr)
			{
				if(c1 == a_chrKeyPress)
				{
					chkKeyPress = false;
					break;
				}
			}

			return chkKeyPress;
		}

		/// <summary>
		/// Add Function for copy and paste with Control-C / V
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public static bool CopyPasteTextBox(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Key codes 67 and 86 are Keys.C and Keys.V, and Shift is not checked. The return value
			// is true for any Ctrl chord, but Handled is set only for C and V. The sender has to
			// be a TextBox or the cast throws.
			if(e.Control)
			{
				if((int)e.KeyCode == 67)		// 67 is the value corresponding the "C" key
				{	
					string strSelected = ((TextBox)sender).SelectedText;
					if (strSelected.Length > 0)
						Clipboard.SetText(strSelected);
					e.Handled = true;
				}
				else if((int)e.KeyCode == 86)	// 86 is the value corresponding the "V" key
				{
					e.Handled = true;	// don't process Ctrl-V

					// Handled is already true, so a rejected paste returns false with nothing
					// inserted. An empty clipboard skips the loop and replaces the selection with
					// an empty string.
					for(int i=0; i < Clipboard.GetText().Length; ++i)
					{
						if( i==0 && Clipboard.GetText()[i] == '+')
						{
							continue;
						}
						else if( PWKeyPress.ValidatePhoneNumber(Clipboard.GetText()[i]) )
						{
							return false;
						}
					}

					// If the Clipboard string has passed into prior tests then
					// set the contents of the edit box to the clipboard contents.
					((TextBox)sender).SelectedText = Clipboard.GetText();
				}
				return true;
			}		// end if (System.Control.Control)
            
			return false;
		}

	}
}
