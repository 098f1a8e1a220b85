using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace DalleRex.CommonLib
{	
	/// <summary>
	/// Summary description for LabelEx.
	/// </summary>
	public class LabelEx : System.Windows.Forms.Label
	{
		/// <summary>
		/// Draws two vertical gradients in the caption colours: ActiveCaption to InactiveCaption
		/// over the top half, then back again. All coordinates come from the whole label, so a
		/// repainted strip matches the rest. For a 20-pixel label, the first band starts at 0 and
		/// the second at 10.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs a_PEvent)
		{
			try
			{
				Rectangle TheRectangle = this.ClientRectangle;
				System.Drawing.Drawing2D.LinearGradientBrush TheLinearGradientBrush;
				
				TheLinearGradientBrush = new LinearGradientBrush(	new Point(TheRectangle.X, TheRectangle.Y),											
					new Point(TheRectangle.X, TheRectangle.Y + TheRectangle.Height / 2),
					System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ActiveCaption),
					System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.InactiveCaption ));

				a_PEvent.Graphics.FillRectangle(TheLinearGradientBrush, 
					TheRectangle.X, TheRectangle.Y,
					TheRectangle.X + TheRectangle.Width,
					TheRectangle.Y + TheRectangle.Height / 2);
				TheLinearGradientBrush.Dispose();

				TheLinearGradientBrush = new LinearGradientBrush(	new Point(TheRectangle.X, TheRectangle.Y + TheRectangle.Height/ 2 - 1),											
					new Point(TheRectangle.X, TheRectangle.Y + TheRectangle.Height),
					System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.InactiveCaption),
					System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ActiveCaption ));

				a_PEvent.Graphics.FillRectangle(TheLinearGradientBrush,  
					TheRectangle.X, TheRectangle.Y + TheRectangle.Height / 2,
					TheRectangle.X + TheRectangle.Width,
					TheRectangle.Y + TheRectangle.Height);
				TheLinearGradientBrush.Dispose();
			}
			catch
			{
				// Any painting exception falls back to a plain BackColor fill. A label 1 pixel
				// high, for example, makes both brush points equal since 1/2 is 0, and
				// LinearGradientBrush throws for equal points.
				using (SolidBrush TheBrush = new SolidBrush(this.BackColor))
					a_PEvent.Graphics.FillRectangle(TheBrush, a_PEvent.ClipRectangle);
			}
		}
	}
}
