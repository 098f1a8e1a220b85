using System.Threading;
using System.Windows.Forms;

namespace DalleRex.CommonLib
{
	/// <summary>
	/// A message box shown on its own background thread, so the caller goes on at once and the
	/// box does not keep the process alive once the program ends.
	/// </summary>
	public class ModelessMessageBox
	{
		public static void Show(string strText)
		{
			Thread thread = new Thread(delegate() { MessageBox.Show(strText); });
			thread.IsBackground = true;
			thread.Start();
		}
	}
}
