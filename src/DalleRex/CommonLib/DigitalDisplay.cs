using System.Drawing;

namespace DalleRex.CommonLib
{
	public enum ClockFormat
	{
		TwelveHourFormat,
	}

	public enum ClockType
	{
		StopWatch,
		CountDown,
	}

	public enum ColonType
	{
		Rectangular,
	}

	/// <summary>
	/// One seven-segment cell of the digital timer, or one colon cell. Lit segments are painted
	/// in PenColor and unlit ones in DimPen.
	/// </summary>
	public class DigitalDisplay
	{
		// Segments a to g (top, top right, bottom right, bottom, bottom left, top left, middle),
		// one bit each, for the digits 0 to 9.
		private static readonly int[] m_arDigitSegments = { 0x3F, 0x06, 0x5B, 0x4F, 0x66, 0x6D, 0x7D, 0x07, 0x7F, 0x6F };

		private Rectangle[] m_arSegments = new Rectangle[7];
		private Rectangle[] m_arDots = new Rectangle[2];
		private Color m_PenColor = Color.GreenYellow;
		private Color m_DimPen = Color.Black;

		public Color PenColor
		{
			get { return m_PenColor; }
			set { m_PenColor = value; }
		}

		public Color DimPen
		{
			get { return m_DimPen; }
			set { m_DimPen = value; }
		}

		public void CalculateAllParameters(Rectangle rect)
		{
			int t = System.Math.Max(1, rect.Width / 5);
			int half = rect.Height / 2;
			int x = rect.Left, y = rect.Top, w = rect.Width, h = rect.Height;

			m_arSegments[0] = new Rectangle(x + t, y, w - 2 * t, t);
			m_arSegments[1] = new Rectangle(x + w - t, y + t, t, half - t);
			m_arSegments[2] = new Rectangle(x + w - t, y + half, t, half - t);
			m_arSegments[3] = new Rectangle(x + t, y + h - t, w - 2 * t, t);
			m_arSegments[4] = new Rectangle(x, y + half, t, half - t);
			m_arSegments[5] = new Rectangle(x, y + t, t, half - t);
			m_arSegments[6] = new Rectangle(x + t, y + half - t / 2, w - 2 * t, t);

			// A colon cell has one dot at a third and one at two thirds of its height.
			int dot = System.Math.Max(1, System.Math.Min(w, h / 6));
			m_arDots[0] = new Rectangle(x + (w - dot) / 2, y + h / 3 - dot / 2, dot, dot);
			m_arDots[1] = new Rectangle(x + (w - dot) / 2, y + 2 * h / 3 - dot / 2, dot, dot);
		}

		public void Draw(int iDigit, Graphics g)
		{
			int iSegments = m_arDigitSegments[iDigit];
			using (SolidBrush brushOn = new SolidBrush(m_PenColor), brushOff = new SolidBrush(m_DimPen))
			{
				for (int i = 0; i < m_arSegments.Length; i++)
					g.FillRectangle((iSegments & (1 << i)) != 0 ? brushOn : brushOff, m_arSegments[i]);
			}
		}

		public void DrawColon(Graphics g, ColonType type, bool bOn)
		{
			using (SolidBrush brush = new SolidBrush(bOn ? m_PenColor : m_DimPen))
			{
				g.FillRectangles(brush, m_arDots);
			}
		}
	}
}
