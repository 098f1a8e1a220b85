/*
 * Paints a numeric value between a start and an end point as a filled bar, with optional range
 * labels, title, position text, marker lines for the Good and Bad thresholds, and a status image.
 * The bar colour comes from comparing the value with the Good and Bad thresholds. Setting
 * StatusPosition or Updating, or calling Step or Reset, calls RefreshDisplay. So do the Paint,
 * Resize and LocationChanged handlers, which draw in the order DrawStatus (with DrawBitmaps and
 * DrawMarkers), DrawText, then DrawBorder. Each drawing step recomputes the bar rectangle through
 * StatusRect, so they agree on layout for the current AnimationStyle. A mouse press raises ClickEx
 * with the control as sender.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Valmebex.Utilities; 
namespace DalleRex.CommonLib
{
	/// <summary>
	/// Control that displays a value as a coloured status bar with
	/// good/bad markers, range labels and status images.
	/// </summary>
	public class StatusControl : System.Windows.Forms.UserControl
	{
		#region Fields
		/// <summary>
		/// Required designer variable
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Selects the layout branch in StatusRect, DrawStatus, DrawText and DrawMarkers; the
		/// constructor replaces this initial value with StyleBottomToTop.
		/// </summary>
		private int m_animationStyle = StatusControl.StyleLeftToRightVertText;
		/// <summary>
		/// StartPoint and EndPoint define the drawn range; the stored position is not limited to
		/// it, only clamped to it while drawing the bar.
		/// </summary>
		private long m_startPoint = 0 ;
		private long m_stepSize = 1;
		private double m_endPoint = 100;
		private double m_currentPosition = 0;
		/// <summary>
		/// IsExcellent holds at or above Good, IsGood from Bad up to but excluding Good, and IsBad
		/// below Bad; with 25 and 20, a position of 30 is excellent, 22 good and 10 bad.
		/// </summary>
		private long m_Good = 25 ;
		private long m_Bad = 20 ;
		/// <summary>
		/// The control owns these brushes and pens and releases them in Dispose; the colour
		/// properties change their Color rather than replacing them.
		/// </summary>
		private SolidBrush m_brushExcellent = new SolidBrush(Color.LimeGreen);
		private SolidBrush m_brushGood = new SolidBrush(Color.Orange);
		private SolidBrush m_brushBad = new SolidBrush(Color.Red);
		private SolidBrush m_textBrush = new SolidBrush(Color.Black);
		private SolidBrush m_statusBackground = new SolidBrush(Color.White);
		
		/// <summary>
		/// Used both to measure text for the layout in StatusRect and to draw it, so changing
		/// TextFont changes the bar's size.
		/// </summary>
		private Font m_textFont = new System.Drawing.Font("Arial", 8, FontStyle.Regular);
		/// <summary>
		/// Offset of the bar from the top-left corner, also subtracted from the available size in
		/// StatusRect; DrawBorder draws the inner line only when it is above 1.
		/// </summary>
		private int m_BorderSize = 8;
		private string m_Title = "Status";
		private	string m_DataUnit = "%";
		private bool m_DisplayImages = true;
		private Pen m_penBorderOutSide = new Pen(Color.DarkGray);
		private Pen m_penBorderInSide = new Pen(Color.WhiteSmoke);
		private bool m_ShowBorder = true;
		private bool m_ShowMarkers = true;
		private bool m_ShowText = true;
		/// <summary>
		/// While true, DrawBitmaps shows the updating image instead of the no-status image.
		/// </summary>
		private bool m_Updating=false;
		/// <summary>
		/// Replaces the position text whenever it is non-empty and the position is exactly 0.
		/// </summary>
		private string m_HelpText = "";
		#endregion

		#region Events
		/// <summary>
		/// Raised from MouseDown for any button, passing this control.
		/// </summary>
		public delegate void dClick(StatusControl sender);
		public event StatusControl.dClick ClickEx;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates a new StatusControl
		/// </summary>
		public StatusControl() 
		{
			m_animationStyle = StatusControl.StyleBottomToTop;
			InitializeComponent();
			// DrawBitmaps skips an image that is null; DrawText also uses whether the updating
			// image is null to choose where the position text goes.
			m_bmpNoStatus = GetImage("NoStatus");
			m_bmpUpdating = GetImage("Updating");

			this.MouseDown += new MouseEventHandler(StatusControl_MouseDown);
		}
        #endregion

		#region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit dispose releases the component container, brushes and pens; the
			// base call runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				m_brushExcellent.Dispose();
				m_brushGood.Dispose();
				m_brushBad.Dispose();
				m_textBrush.Dispose();
				m_statusBackground.Dispose();
				m_penBorderOutSide.Dispose();
				m_penBorderInSide.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

        #region Properties

        /// <summary>
        /// Decides in CurrentPositionText whether the position shows two decimals or is cut to a
        /// whole number.
        /// </summary>
        [Category("Text")]
        public Type DataUnitType
        {
            get { return m_DataUnitType; }
            set { m_DataUnitType = value; }
        }
        Type m_DataUnitType = typeof(Int32);
        /// <summary>
        /// Set or get the status title
        /// </summary>
		[Category("Text")]
		public string Title
		{
			get{ return m_Title ; }
			set{ m_Title = value ; }
		}
        /// <summary>
        /// Set or get the help text shown while the position is zero
        /// </summary>
		[Category("Text")]
		public string HelpText
		{
			get{ return m_HelpText ; }
			set{ m_HelpText = value ; }
		}
        /// <summary>
        /// Set show text
        /// </summary>
		[Category("Text")]
		public bool ShowText
		{
			get{ return m_ShowText ; }
			set{ m_ShowText = value ; }
		}
        /// <summary>
        /// Set or get the status data unit
        /// </summary>
		[Category("Text")]
		public string DataUnit
		{
			get{ return m_DataUnit; }
			set{ m_DataUnit = value; }
		}
        /// <summary>
        /// Set show border
        /// </summary>
		[Category("Drawing")]
		public bool ShowBorder
		{
			get{ return m_ShowBorder ; }
			set{ m_ShowBorder = value ; }
		}
		/// <summary>
		/// Set show markers
		/// </summary>
		[Category("Drawing")]
		public bool ShowMarkers
		{
			get{ return m_ShowMarkers ; }
			set{ m_ShowMarkers = value ; }
		}
		/// <summary>
		/// Set or get the border size
		/// </summary>
		[Category("Drawing")]
		public int BorderSize
		{
			get{ return m_BorderSize ; }
			set{ m_BorderSize = value ; }
		}
        /// <summary>
        /// Set or get whether the status is being updated
        /// </summary>
		[Category("Upadate")]
		public bool Updating
		{
			get{ return m_Updating ; }
			// Unlike most setters, this one repaints at once so the status image follows the new
			// state.
			set
			{ 
				m_Updating = value;
				RefreshDisplay();
			}
        }
        /// <summary>
        /// Set or get the status background colour
        /// </summary>
        [Category("Drawing")]
        public 	System.Drawing.Color StatusBackground
        {
            // Colour and layout setters like this one do not repaint; the change shows at the next
            // paint.
            get	{ return m_statusBackground.Color; }
            set	{ m_statusBackground.Color = value;	}
        }
        /// <summary>
        /// Set or get whether status images are displayed
        /// </summary>
        [Category("Drawing")]
        public	bool DisplayImages
        {
            get	{ return m_DisplayImages; }
            set	{ m_DisplayImages = value;	}
        }
        /// <summary>
        /// Set or get the text colour
        /// </summary>
        [Category("Drawing")]
        public System.Drawing.Color TextColor
        {
            get	{ return m_textBrush.Color; }
            set	{ m_textBrush.Color = value; }
        }
        /// <summary>
        /// Set or get the colour of an excellent status
        /// </summary>
        [Category("Drawing")]
        public System.Drawing.Color ExcellentColor
        {
            get	{ return m_brushExcellent.Color; }
            set	{ m_brushExcellent.Color = value; }
        }
        /// <summary>
        /// Set or get the colour of a good status
        /// </summary>
        [Category("Drawing")]
        public System.Drawing.Color GoodColor
        {
            get	{ return m_brushGood.Color; }
            set	{ m_brushGood.Color = value; }
        }
        /// <summary>
        /// Set or get the colour of a bad status
        /// </summary>
        [Category("Drawing")]
        public System.Drawing.Color BadColor
        {
            get	{ return m_brushBad.Color;	}
            set	{ m_brushBad.Color = value; }
        }

        /// <summary>
        /// Set or get the good threshold
        /// </summary>
        [Category("Ranges")]
        public	long Good
        {
            get	{ return m_Good;		}
            set	{ m_Good = value;		}
        }
        /// <summary>
        /// Set or get the bad threshold
        /// </summary>
        [Category("Ranges")]
        public long Bad
        {
            get	{ return m_Bad;	}
            set	{ m_Bad = value;	}
        }

		/// <summary>
		/// Gets the current status position
		/// </summary>
		[Category("Text")]
		public string CurrentPositionText
		{
			get
			{
                // Double or float shows two decimals, so 12.5 with unit "%" reads "12.50%"; any
                // other type casts to long, which drops the fraction toward zero, so 12.9 reads
                // "12%".
                if (DataUnitType == m_typeDouble || DataUnitType == m_typeFloat)
                    return m_currentPosition.ToString("0.00") + DataUnit;

                return ((long) m_currentPosition).ToString() +  DataUnit;
			}
        }
		/// <summary>
		/// typeof(float) is System.Single, so setting DataUnitType to Single also selects the
		/// decimal format.
		/// </summary>
		Type m_typeDouble = typeof(Double);
		Type m_typeFloat = typeof(float);
		
		/// <summary>
		/// Animation styles for the status bar.
		/// </summary>
		public const int StyleLeftToRight = 2;
		public const int StyleBottomToTop = 1;
		public const int StyleLeftToRightVertText = 3;
		/// <summary>
		/// Gets or sets the animation style for the status bar.
		/// </summary>
		[Category("Drawing")]
		public int AnimationStyle
        {
			get{ return m_animationStyle; }
			set{ m_animationStyle = value ; }
		}
		
		/// <summary>
		/// Gets or sets the step size for progression.
		/// </summary>
		[Category("Ranges")]
		public long StepSize
		{
			get{ return m_stepSize; }
			set{ m_stepSize = value; }
		}
		
		/// <summary>
		/// Gets or sets the start point for progression.
		/// </summary>
		[Category("Ranges")]
		public long StartPoint
		{
			get{ return m_startPoint; }
			set{ m_startPoint = value; }
		}
		
		/// <summary>
		/// Gets or sets the end point for progression.
		/// </summary>
		[Category("Ranges")]
		public double EndPoint
        {
            get	{ return m_endPoint;	}
            set	{ m_endPoint = value;	}
        }

        /// <summary>
        /// Set or get the text font
        /// </summary>
        [Category("Text")]
        public System.Drawing.Font TextFont
        {
            get { return m_textFont; }
            set { m_textFont = value; }
        }
		
		/// <summary>
		/// Gets or sets the current position.
		/// </summary>
		[Category("Ranges")]
        public double StatusPosition
        {
            get	{ return m_currentPosition;	}
            set	
			{ 
				m_currentPosition = value;
				RefreshDisplay();
			}
		}
		#endregion
	
        #region Methods
		
		/// <summary>
		/// Performs a progression step.
		/// </summary>
		public void Step()
		{
			// The position stops at EndPoint; with end 100, step 30 and position 90 it becomes
			// 100.
			if(m_currentPosition< m_endPoint)
				m_currentPosition = Math.Min(m_currentPosition + m_stepSize, m_endPoint);
			// Repaints even when the position was already at or past EndPoint and did not change.
			RefreshDisplay();
		}
		
		/// <summary>
		/// Resets the status.
		/// </summary>
		public void Reset()
		{
			// Returns to StartPoint, not to zero, so HelpText shows after a reset only when
			// StartPoint is 0.
			m_currentPosition = m_startPoint;
			RefreshDisplay();
		}
		
        private void DrawBorder(Graphics g)
		{
            if (m_ShowBorder)
			{
                // Both frames are drawn from the control's top-left corner, not offset by
                // BorderSize.
                Rectangle outSide = new Rectangle(0, 0, Width - 4, Height - 4);
                Rectangle inSide = new Rectangle(1, 1, Width - 3, Height - 3);

                g.DrawRectangle(this.m_penBorderOutSide, outSide);
                if (this.BorderSize > 1)
                    g.DrawRectangle(m_penBorderInSide, inSide);
			}
		}

		private void StatusControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			RefreshDisplay(e.Graphics);
		}
		
		/// <summary>
		/// Refreshes the display.
		/// </summary>
        public void RefreshDisplay()
		{
			if(this != null)
			{
                // Draws at once on a new Graphics, then Invalidate and Refresh force a synchronous
                // Paint, which runs the same drawing again through StatusControl_Paint.
                using (Graphics g = CreateGraphics())
					RefreshDisplay(g);
				Invalidate();
				Refresh();
            }
        }
		private void RefreshDisplay(Graphics g)
		{
			// DrawStatus replaces this rectangle with StatusRect; DrawText uses its Top and Right
			// to place the position or help text.
			Rectangle rectBorder = new Rectangle( m_BorderSize,m_BorderSize,Width- m_BorderSize,Height- m_BorderSize);
			// The bar is drawn first, the text over it and the border last, so later steps paint
			// on top of earlier ones.
			DrawStatus(rectBorder, g);
			DrawText(rectBorder, g);
			DrawBorder(g);
		}

		private void DrawStatus(Rectangle bounds, Graphics g)
		{
			bounds = StatusRect(g);
			Rectangle rectTotal = bounds;
			// Clamping only affects the bar length: with end 100 and position 130 the bar is full,
			// while the colour and text still use 130.
			float pos = (float)m_currentPosition;
			if(pos < m_startPoint)
				pos = m_startPoint;
			else if(pos > m_endPoint)
				pos = (float)m_endPoint;

			// The fraction is (pos - start) divided by the span; with start 50, end 100 and pos 70
			// it is 0.4.
			float nPercentage = GetPercent(pos);
			
			// The colour uses the unclamped position, because the threshold methods read
			// m_currentPosition directly.
			System.Drawing.Brush brush = this.GetStatusBrush();
			// The whole bar area is filled with the background first, so the unfilled part of the
			// range shows that colour.
			g.FillRectangle(m_statusBackground, bounds);
			
			switch (AnimationStyle)
			{
				case StyleBottomToTop:
					// The bar grows up from the bottom: with height 200 and fraction 0.4, nNewPos
					// is 80 and then 120, giving a filled rectangle 120 pixels down and 80 high.
					int nNewPos =  (int)(nPercentage * bounds.Height);
					nNewPos = bounds.Height - nNewPos;
					bounds = new Rectangle(bounds.Left, bounds.Top + nNewPos, bounds.Width , bounds.Height - nNewPos );
					break;
				case StyleLeftToRight:
				case StyleLeftToRightVertText:
					// The filled width is the fraction of the full width, anchored at the left
					// edge.
					bounds.Width = (int)( nPercentage * bounds.Width) ;
					break;
				default:
					brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DiagonalCross, Color.Black, Color.WhiteSmoke);		
					break;
			}
            g.FillRectangle(brush, bounds);
            // A 2-pixel black frame is drawn around the full bar, independent of the fill length.
            using (Pen pen = new Pen(Color.Black, 2))
                g.DrawRectangle(pen , rectTotal);
			
			// Image and markers come after the fill so they remain visible on top of it.
			DrawBitmaps(g);
			DrawMarkers(g);
		}
		private Rectangle StatusRect(Graphics g)
		{
			// The end point's text size sets the bar's thickness: the vertical bar is this text's
			// width plus 4, the horizontal bars its height plus 2 or 4.
			SizeF size = g.MeasureString(m_endPoint.ToString(),this.m_textFont);
			Rectangle rect = new Rectangle( m_BorderSize , m_BorderSize ,Width,Height); 
			switch (AnimationStyle)
			{
				case StyleBottomToTop:
					int nTitleHeight = 0;
					if(this.ShowText)
					{
						// The title is measured wrapped to the control width, plus 2 pixels, and
						// takes no space when Title is empty.
						nTitleHeight = (int)g.MeasureString(this.Title, this.m_textFont, Width).Height+2;
						if(Title.Length == 0)
							nTitleHeight = 0;
					}
					// With height 224, border 8 and a 15-pixel title, the bar starts at 23 and is
					// 224 - 15 - 16 - 2 = 191 high.
					rect= new Rectangle(rect.Left , rect.Top + nTitleHeight, (int)size.Width + 4, Height - nTitleHeight- m_BorderSize * 2 - 2);
					break;
				case StyleLeftToRight:
					rect= new Rectangle(rect.Left, rect.Top + (int)size.Height + 4 , rect.Width - m_BorderSize * 2, (int)size.Height + 2);
					break;
				case StyleLeftToRightVertText:
					if(ShowText)
					{
                        SizeF sizeT = g.MeasureString(this.Title, this.m_textFont);
                        SizeF sizeD = g.MeasureString(this.CurrentPositionText, this.m_textFont);
                        // The title sits to the left and the position text to the right; with
                        // width 300, border 8, title 40 and position text 30, the bar starts at 53
                        // and is 300 - 53 - 5 - 30 = 212 wide.
                        int nLeft = rect.Left + (int)sizeT.Width + 5;
                        rect = new Rectangle(nLeft, m_BorderSize, rect.Width - nLeft - 5 - (int)sizeD.Width , (int)size.Height + 4);
					}
					else
					{
						// Without text the bar takes the control width less both borders and 2
						// pixels.
						rect= new Rectangle(rect.Left , rect.Top + 1, rect.Width - m_BorderSize * 2-2 , (int)size.Height + 2);
					}
					break;
				default:
					break;
			}
			return rect;
		}
		/// <summary>
		/// Draws the status text
		/// </summary>
		public void DrawText(Rectangle bounds, Graphics g)
		{
			Rectangle rectTotal = StatusRect(g);
			String strStart		= m_startPoint.ToString();
			String strEnd		= m_endPoint.ToString() ;
			
			SizeF sizeText		= g.MeasureString(strEnd, m_textFont);
			
			// Default placement puts the start label at the bar's top-left, the end label
			// right-aligned inside it and the position text below it; the styles below adjust
			// these.
			Point pntStart		= new Point(rectTotal.Left, rectTotal.Top);
			Point pntEnd		= new Point(rectTotal.Right - (int)sizeText.Width - 2, rectTotal.Top);
			Point pntPosition	= new Point(rectTotal.Right / 2 , rectTotal.Bottom + 2);
			switch(m_animationStyle)
			{
				case StyleBottomToTop:
					// In the vertical bar the end label is at the top, the start label at the
					// bottom, and the position text to the right of the bar.
					pntEnd		= new Point(rectTotal.Left + 2, rectTotal.Top);
					pntStart	= new Point(rectTotal.Left + 2, rectTotal.Bottom - (int)sizeText.Height);
					pntPosition.X = rectTotal.Right + 2 ;	
					pntPosition.Y = rectTotal.Bottom / 2;
					break;
				case StyleLeftToRight:
					pntEnd		= new Point(rectTotal.Right - (int)sizeText.Width - 2, rectTotal.Top);
					pntStart	= new Point(rectTotal.Left + 2, rectTotal.Top);
					break;
				case StyleLeftToRightVertText:
					pntPosition.X = rectTotal.Right + 2 ;	
					// Centres the labels vertically: a 20-pixel bar and 14-pixel text give an
					// offset of 3.
					pntPosition.Y = rectTotal.Top + (int)(rectTotal.Height / 2 - sizeText.Height / 2);
					pntStart.Y = pntPosition.Y;
					pntEnd.Y = pntPosition.Y;
					break;
				default:
					break;
			}
			
			if(this.ShowText)
			{
			
				g.DrawString(strStart, m_textFont, m_textBrush, pntStart.X, pntStart.Y);
				g.DrawString(strEnd, m_textFont, m_textBrush, pntEnd.X, pntEnd.Y);

				// The title is drawn in a band two text lines high from the top-left border
				// offset, wrapping inside the control width.
				Rectangle rectText = new Rectangle(m_BorderSize, m_BorderSize, Width - m_BorderSize , (int)sizeText.Height * 2);
				g.DrawString(Title, m_textFont, m_textBrush, rectText);
			}

			String text = "";
            System.Drawing.Brush brush = m_textBrush;
			System.Drawing.Font font = m_textFont;
			// The test is for a position of exactly zero, so a value such as 0.001 already shows
			// the number.
			if(HelpText.Length > 0 && this.StatusPosition == 0)
			{
				text		= HelpText;
				pntPosition.X	= pntStart.X +4;
				pntPosition.Y	= bounds.Top/2 + 2 ;
                // A separate dark red brush and bold italic font are created for the help text and
                // disposed below; the font comparison identifies this case.
                brush = new SolidBrush(Color.DarkRed);
                font = new Font( m_textFont.Name, m_textFont.Size, FontStyle.Bold | FontStyle.Italic);
			}
			else
			{
				// Without an updating image, the position text is moved to half of the passed
				// rectangle's right edge and top.
				if(m_bmpUpdating == null)
				{
					pntPosition.X	= bounds.Right/2 ;
					pntPosition.Y	= bounds.Top/2 + 2 ;
				}
				text = CurrentPositionText;			

			}
			
            // The layout rectangle spans the full control width from the text position, so long
            // text wraps rather than clipping at the bar.
            g.DrawString(text, font, brush, new RectangleF(pntPosition.X, pntPosition.Y, this.Width, rectTotal.Height));
            if (font != m_textFont)
            {
                brush.Dispose();
                font.Dispose();
            }

		}
		
		private System.Drawing.Bitmap m_bmpNoStatus = null;
		private System.Drawing.Bitmap m_bmpUpdating = null;

		
        /// <summary>
        /// Draws the status bitmaps.
        /// </summary>
		public void DrawBitmaps(Graphics g)
		{
			Rectangle rectTotal = StatusRect(g);

            if (m_DisplayImages == false)
				return ;

			// The image is square with the bar's smaller side: a 40 by 191 bar gives a 40 by 40
			// image.
			int nSize= rectTotal.Height;
			
			int nWidth = rectTotal.Width;
			if(nWidth > nSize)
				nWidth = nSize;
			else
				nSize= nWidth;
			
			Rectangle bitmapRect = new Rectangle( 0, 0, 20, 20);
			// The vertical bar places the image at its left edge halfway down; other styles place
			// it halfway across at the bar's top.
			if(AnimationStyle == StyleBottomToTop)
				bitmapRect = new Rectangle(rectTotal.Left, rectTotal.Bottom/2 , nWidth, nSize);
			else
				bitmapRect = new Rectangle(rectTotal.Right/2, rectTotal.Top , nWidth, nSize);

			System.Drawing.Bitmap bmpImage = null;
			
			// Updating takes precedence; the no-status image shows only when the position equals
			// StartPoint exactly, otherwise no image is drawn.
			if(Updating)
				bmpImage = m_bmpUpdating;
			else if(m_currentPosition == m_startPoint)
				bmpImage = m_bmpNoStatus;
			
			if(bmpImage != null)
                g.DrawImage(bmpImage, bitmapRect.Left, bitmapRect.Top, bitmapRect.Width, bitmapRect.Height);
		}
		
        /// <summary>
        /// Draws the markers.
        /// </summary>
		public void DrawMarkers(Graphics g)
		{
			
			if(!ShowMarkers)
				return ;
			
			Rectangle rectTotal = StatusRect(g);
			// Once either threshold is above StartPoint, both lines are drawn, using GetPercent
			// without clamping.
			if(Bad > StartPoint || Good > StartPoint)
			{
				Point point1	= new Point(0,0);
				Point point2	= new Point(0,0);
				Point point3	= new Point(0,0);
				Point point4	= new Point(0,0);
			
				switch (AnimationStyle)
				{
					case StyleBottomToTop:
                        // With start 0, end 100, Bad 20 and height 200, the fraction 0.2 gives 40,
                        // so the Bad line is 160 pixels below the bar's top.
                        int nY = (int)(GetPercent(Bad) * rectTotal.Height);
                        int nYBad = rectTotal.Top + (rectTotal.Height - nY);

                        nY = (int)(GetPercent(Good) * rectTotal.Height);
                        int nYGood = rectTotal.Top + (rectTotal.Height - nY);

                        point1 = new Point(rectTotal.Left, nYGood);
                        point2 = new Point(rectTotal.Right, nYGood);
                        point3 = new Point(rectTotal.Left, nYBad);
                        point4 = new Point(rectTotal.Right, nYBad);
                        break;
					case StyleLeftToRight:
					case StyleLeftToRightVertText:
                        // With start 0, end 100, Bad 20 and width 150, the Bad line is 30 pixels
                        // right of the bar's left edge.
                        int nX = (int)(GetPercent(Bad) * rectTotal.Width);
                        int nXBad = rectTotal.Left + nX;

                        nX = (int)(GetPercent(Good) * rectTotal.Width);
                        int nXGood = rectTotal.Left + nX;

                        point1 = new Point(nXGood, rectTotal.Top );
                        point2 = new Point(nXGood, rectTotal.Bottom);
                        point3 = new Point(nXBad, rectTotal.Top);
                        point4 = new Point(nXBad, rectTotal.Bottom);
                        break;
					// Other styles leave all points at the origin, so both lines have zero length.
					default:
						break;
				}

				using (Pen pen = new Pen(Color.Black))
				{
					g.DrawLine(pen , point1.X, point1.Y, point2.X, point2.Y);
					g.DrawLine(pen ,point3.X, point3.Y, point4.X, point4.Y);
				}
			}
		}
		
		private float GetPercent(float val)
		{
			// Maps a value to its fraction of the range: with start 50 and end 100, 75 gives 0.5.
			// Values outside the range give results below 0 or above 1, and EndPoint must differ
			// from StartPoint.
			return (val - m_startPoint)/((float)m_endPoint - m_startPoint);
		}
		
        private System.Drawing.Brush GetStatusBrush()
		{
			// With markers hidden the thresholds are ignored and the bar always uses the excellent
			// colour.
			if(!ShowMarkers)
				return this.m_brushExcellent;
			if(this.IsExcellent())
				return this.m_brushExcellent;
			else if(IsGood())
				return this.m_brushGood;
			else
				return this.m_brushBad;
		}

		public bool IsExcellent()
		{
			if(m_currentPosition >= Good)
				return true;
			return false;
        }
        public bool IsGood()
        {
            // When Bad is not above Good, exactly one of IsExcellent, IsGood and IsBad holds for
            // any position.
            if ((m_currentPosition >= Bad && m_currentPosition < Good))
                return true;
            return false;
        }
        public bool IsBad()
        {
            if ((m_currentPosition < Bad))
                return true;
            return false;
        }
		#endregion


		/// <summary>
		/// Sets the default size of 64 by 224 and wires the Paint, Resize and LocationChanged
		/// handlers into the drawing path.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// StatusControl
			// 
			this.Name = "StatusControl";
			this.Size = new System.Drawing.Size(64, 224);
			this.LocationChanged += new System.EventHandler(this.StatusControl_LocationChanged);
			this.Resize += new System.EventHandler(this.StatusControl_Resize);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.StatusControl_Paint);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// A size change alters every rectangle derived in StatusRect, so the whole control is
		/// redrawn.
		/// </summary>
		private void StatusControl_Resize(object sender, EventArgs e)
		{
			RefreshDisplay();
		}

		private void StatusControl_LocationChanged(object sender, EventArgs e)
		{
			RefreshDisplay();
		}
		private System.Drawing.Bitmap GetImage(string id)
		{
            // Loads a named image through the shared resource helper; the result is stored for
            // DrawBitmaps.
            return Valmebex.Utilities.ResourceManagerEx.GetImage(id);
		}

		private void StatusControl_MouseDown(object sender, MouseEventArgs e)
		{
			// With no subscriber a mouse press does nothing beyond the control's default handling.
			if(ClickEx != null)
				ClickEx(this);
        }
    }
}
