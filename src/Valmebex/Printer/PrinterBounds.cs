using System.Drawing;
using System.Drawing.Printing;

namespace Valmebex.Printer
{
	/// <summary>
	/// The page's margin rectangle in the page Graphics' own coordinates, which start at the
	/// printer's hard margins rather than at the paper's edge.
	/// </summary>
	public class PrinterBounds
	{
		public readonly Rectangle Bounds;

		public PrinterBounds(PrintPageEventArgs e)
		{
			Bounds = e.MarginBounds;
			Bounds.Offset(-(int)e.PageSettings.HardMarginX, -(int)e.PageSettings.HardMarginY);
		}
	}
}
