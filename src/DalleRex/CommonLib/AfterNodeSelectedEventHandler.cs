using System.Windows.Forms;

namespace DalleRex.CommonLib
{
	/// <summary>
	/// Raised by PropertiesControl after a page's node has been selected.
	/// </summary>
	public delegate void AfterNodeSelectedEventHandler(object sender, TreeViewEventArgs e);
}
