/*
 * Shows hours, minutes and seconds as six DigitalDisplay digits separated by two colons, counting
 * up as a stopwatch or down to zero. A one-second Forms timer calls Step, which moves the hour,
 * minute and second fields by one second and repaints. A half-second timer redraws the colons with
 * a flag that flips on every tick. Time holds the start value that Reset copies back into those
 * fields. PreparePanels lays the displays out at construction, on load and on each resize; after
 * load, drawing goes through a Graphics taken from the window handle, and paint events redraw the
 * digits.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace DalleRex.CommonLib
{
    public class DigitalTimerCtrl : System.Windows.Forms.UserControl
    {
        #region Enumerators ---------------------------------
        public delegate void CountDown();
        #endregion
        #region Member Variables ----------------------------
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer  m_ShowTimer;
        private System.Windows.Forms.Timer  m_ColonTimer;
        private ClockFormat                 m_clockDisplayFormat = ClockFormat.TwelveHourFormat;
        private ClockType                   m_clockType = ClockType.CountDown;
        /// <summary>
        /// Indexes 0 and 1 are the hour digits, 2 and 3 the minutes, and 4 and 5 the seconds; both
        /// arrays are filled before InitializeComponent runs.
        /// </summary>
        private DigitalDisplay[]            m_DigitDisplay;
        private DigitalDisplay[]            m_ColonDisplay;
        /// <summary>
        /// These fields hold the displayed time. m_Sec starts at 30 and the constructor does not
        /// call Reset, so 00:00:30 shows until Time, ClockType or Reset loads the start value.
        /// </summary>
        private int                         m_Hour;
        private int                         m_Min;
        private int                         m_Sec = 30;
        private TimeSpan                    m_tsStart = new TimeSpan(0);
        /// <summary>
        /// Created from the window handle in OnLoad and used for drawing outside paint events; it
        /// stays null until then, which the colon timer and Step both check.
        /// </summary>
        private Graphics                    m_Graphics;
        private bool                        m_Blink;
        private bool                        m_ShowBorder = true;
        private Pen                         m_penBorderOutSide = new Pen(Color.DarkGray);
        private Pen                         m_penBorderInSide = new Pen(Color.WhiteSmoke);
        #endregion ------------------------------------------
        #region Public Events -------------------------------
        public event CountDown  CountDownDone;
        #endregion ---------------------------------
        #region Construction ---------------------------------------------------

        public DigitalTimerCtrl()
        {
            // The displays must exist before InitializeComponent, because it sets BackColor and
            // the overridden setter loops over both arrays.
            m_DigitDisplay = new DigitalDisplay[6];
            m_ColonDisplay = new DigitalDisplay[2];
            for (int i = 0; i < m_DigitDisplay.Length; i++)
            {
                m_DigitDisplay[i] = new DigitalDisplay();
            }
            for (int i = 0; i < m_ColonDisplay.Length; i++)
            {
                m_ColonDisplay[i] = new DigitalDisplay();
            }

            InitializeComponent();

            // Initial settings
            BackColor = Color.SkyBlue;
            NumberColor = Color.GreenYellow;
            // This layout uses the designer size of 354 by 70; OnLoad runs it again with whatever
            // size the control has by then.
            PreparePanels();

            // Clock
            m_ShowTimer.Interval = 1000;
            // The colon timer ticks twice for each clock tick, so the colon flag goes through one
            // full on-and-off cycle each second.
            m_ColonTimer.Interval = 500;
        }
        #endregion -------------------------------
        #region Private Functions ----------------------------------------------
        /// <summary>
        /// Each digit is Width/5.5 minus 8 pixels wide and twice that high, narrowed so that it
        /// fits the height less 8 pixels above and below. For example, at 354 by 70: 354/5.5 = 64,
        /// minus 8 gives 56, narrowed to 27 wide by 54 high, with colons 9 wide.
        /// </summary>
        private Rectangle PreparePanels()
        {
            Rectangle total = new Rectangle(0, 0, Width, Height);

            // Calculate all dimensions and positions
            int widthSpace = 8;
            int height, width;
            int colonWidth;
            int space;

            width = (int)(total.Width / 5.5);
            width -= widthSpace;
            width = Math.Min(width, (total.Height - 2 * widthSpace) / 2);

            space = 2;
            // make minimum space
            if (space < 1) space = 1;
            height = 2 * width; // twice width as height
            colonWidth = width / 3; // colon width
            Rectangle digitSize = new Rectangle(0, 0, width, height);  // digit size
            // Starting at widthSpace minus space puts the first digit at x = 8. At 354 by 70 the
            // traced positions are: hours at 8 and 37, first colon at 66, minutes at 79 and 108,
            // second colon at 137, and seconds at 150 and 179. The digit after each colon gets a
            // doubled gap of 4 pixels.
            int x = widthSpace - space;
            int y = widthSpace;

            // hour
            for (int i = 0; i < 2; i++)
            {
                x += space;
                Rectangle newPos = digitSize;
                newPos.Offset(x, y);
                x += width;
                m_DigitDisplay[i].CalculateAllParameters(newPos);
            }
            // colon
            x += space;
            Rectangle colonSize = digitSize;
            colonSize.Width = colonWidth;
            colonSize.Offset(x, y);
            m_ColonDisplay[0].CalculateAllParameters(colonSize);
            x += colonWidth;

            // minute
            x += space;
            for (int i = 2; i < 4; i++)
            {
                x += space;
                Rectangle newPos = digitSize;
                newPos.Offset(x, y);
                x += width;
                m_DigitDisplay[i].CalculateAllParameters(newPos);
            }
            // colon
            x += space;
            colonSize = digitSize;
            colonSize.Width = colonWidth;
            colonSize.Offset(x, y);
            m_ColonDisplay[1].CalculateAllParameters(colonSize);
            x += colonWidth;

            // seconds
            x += space;
            for (int i = 4; i < 6; i++)
            {
                x += space;
                Rectangle newPos = digitSize;
                newPos.Offset(x, y);
                x += width;
                m_DigitDisplay[i].CalculateAllParameters(newPos);
            }

            return total;
        }
        #endregion ----------------------------
        #region Public Properties ----------------------------------------------
        public TimeSpan Time
        {
            get { return m_tsStart; }
            set
            {
                m_tsStart = value;
                // Setting Time loads it into the displayed fields at once, even while the clock is
                // running, but does not repaint; the next Step or paint shows it.
                Reset();
            }
        }

        /// <summary>
        /// Gets or Sets the ShowBorder status
        /// This must be set to true if you wish to show border
        /// </summary>
        public bool ShowBorder
        {
            get { return m_ShowBorder; }
            set { m_ShowBorder = value; }
        }

        /// <summary>
        /// Gets or Sets the BackColor of the control
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                for (int i = 0; i < m_DigitDisplay.Length; i++)
                {
                    m_DigitDisplay[i].DimPen = value;
                }
                for (int i = 0; i < m_ColonDisplay.Length; i++)
                {
                    m_ColonDisplay[i].DimPen = value;
                }
            }
        }

        public ClockFormat ClockDisplayFormat
        {
            set { m_clockDisplayFormat = value; }
        }

        /// <summary>
        /// Gets or Sets the Clock Type, ClockType switches between ClockType.StopWatch & ClockType.CountDown
        /// </summary>
        public ClockType ClockType
        {
            get 
            { 
                return m_clockType; 
            }  
            set
            {
                m_clockType = value;
                // Either clock type resets the displayed time to Time, so switching mode in the
                // middle of a count restarts from the start value.
                switch (m_clockType)
                {
                    case ClockType.StopWatch:
                        Reset();
                        break;
                    case ClockType.CountDown:
                        Reset();
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the NumberColor of the control
        /// </summary>
        public Color NumberColor
        {
            get
            {
                // Reads digit 0 only, since the setter gives every display the same colour.
                return m_DigitDisplay[0].PenColor;
            }
            set
            {
                // Invalidate only queues a repaint, so the colours set below are already in place
                // when it runs.
                Invalidate();
                foreach (DigitalDisplay d in m_DigitDisplay)
                {
                    if (d != null)
                    {
                        d.PenColor = value;
                    }
                }
                for (int i = 0; i < m_ColonDisplay.Length; i++)
                {
                    m_ColonDisplay[i].PenColor = value;
                }
            }
        }
        #endregion --------------------------------

        #region Overriden Members ----------------------------------------------

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                m_ShowTimer.Stop();
                m_ColonTimer.Stop();
                if (components != null)
                {
                    components.Dispose();
                }
                if (m_Graphics != null)
                {
                    m_Graphics.Dispose();
                }
            }
            base.Dispose( disposing );
            // The timers are also owned by components, which is disposed above when disposing is
            // true; these calls dispose them in either case.
            m_ShowTimer.Dispose();
            m_ColonTimer.Dispose();
        }
        #endregion
        #region Private Members ------------------------------------------------

        /// <summary>
        /// Both timers are created in the components container. Load and Paint are wired here, but
        /// Resize is wired only in OnLoad, once m_Graphics exists.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            //
            // m_ShowTimer
            //
            this.m_ShowTimer = new System.Windows.Forms.Timer(this.components);
            this.m_ShowTimer.Tick += new System.EventHandler(OnClockTimer);

            //
            // m_ColonTimer
            //
            this.m_ColonTimer = new System.Windows.Forms.Timer(this.components);
            this.m_ColonTimer.Tick += new System.EventHandler(OnColonTimer);

            //
            // DigitalClockCtrl
            //
            this.BackColor = System.Drawing.Color.Black;
            this.Name = "DigitalClockCtrl";
            this.Size = new System.Drawing.Size(354, 70);

            this.Load += new System.EventHandler(this.OnLoad);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);

        }

        private void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // lock to get exclusive access
            lock (this)
            {
                DisplayTime(e.Graphics);
            }
        }

        private void DisplayTime(Graphics g)
        {
            // The whole client area is cleared first, which also wipes the colons; they come back
            // at the next colon timer tick.
            using (SolidBrush brush = new SolidBrush(BackColor))
                g.FillRectangle(brush, 0, 0, Width, Height);

            // Each pair draws tens then units, so 7 minutes shows as 0 and 7. Hours come from
            // TimeSpan.Hours or DateTime.Hour, so they stay within 0 to 23.
            m_DigitDisplay[0].Draw(m_Hour / 10, g);
            m_DigitDisplay[1].Draw(m_Hour % 10, g);
            m_DigitDisplay[2].Draw(m_Min / 10, g);
            m_DigitDisplay[3].Draw(m_Min % 10, g);
            m_DigitDisplay[4].Draw(m_Sec / 10, g);
            m_DigitDisplay[5].Draw(m_Sec % 10, g);

            DrawBorder(g);
        }

        /// <summary>
        /// Will Draw the border around the control if the ShowBorder property is set to true
        /// </summary>
        private void DrawBorder(Graphics g)
        {
            if (m_ShowBorder)
            {
                // The outer rectangle traces the last pixel row and column in DarkGray. The inner
                // one starts one pixel in but is as big as the control, so its right and bottom
                // sides fall outside and only its top and left edges show, in WhiteSmoke.
                Rectangle rcOut = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
                Rectangle rcIn = new Rectangle(1, 1, this.Width, this.Height);

                g.DrawRectangle(m_penBorderOutSide, rcOut);
                g.DrawRectangle(m_penBorderInSide, rcIn);
            }
        }

        private void OnClockTimer(object sender, System.EventArgs e)
        {
            Step();
        }

        private void OnColonTimer(object sender, System.EventArgs e)
        {
            // Draws straight to the window graphics outside OnPaint. m_Graphics is only set in
            // OnLoad, so before the control loads nothing is drawn.
            if (m_Graphics != null)
            {
                m_ColonDisplay[0].DrawColon(m_Graphics, ColonType.Rectangular, m_Blink);
                m_ColonDisplay[1].DrawColon(m_Graphics, ColonType.Rectangular, m_Blink);
            }
            // The flag flips after drawing, so consecutive ticks draw the colons with alternating
            // values.
            m_Blink = !m_Blink;
        }

        private void OnLoad(object sender, System.EventArgs e)
        {
            // This Graphics belongs to the window and is kept until Dispose.
            m_Graphics = Graphics.FromHwnd(Handle);

            PreparePanels();

            // Subscribing here rather than in InitializeComponent keeps OnResize, which draws
            // through m_Graphics, from running before that object exists.
            Resize += new System.EventHandler(this.OnResize);
        }

        private void OnResize(object sender, System.EventArgs e)
        {
            // lock to get exclusive access
            lock (this)
            {
                PreparePanels();
            }
            // Drawn at once through the window Graphics instead of waiting for a paint event.
            DisplayTime(m_Graphics);
        }
        #endregion ----------------------------
        #region Public Functions -----------------------------------------------

        public void Start()
        {
            m_ShowTimer.Start();
            // Calling StartColon on its own makes the colons blink without the time moving.
            StartColon();
        }

        public void StartColon()
        {
            m_ColonTimer.Start();
        }

        public void Stop()
        {
            m_ShowTimer.Stop();
            m_ColonTimer.Stop();
        }

        /// <summary>
        /// Only the Hours, Minutes and Seconds parts are copied, so a Time of one day and two hours
        /// shows as 02:00:00.
        /// </summary>
        public void Reset()
        {
            m_Hour = m_tsStart.Hours;
            m_Min = m_tsStart.Minutes;
            m_Sec = m_tsStart.Seconds;
        }
        
        public void Step()
        {
            DateTime currentTime = DateTime.Now;
            // The digits are put on today's date so that DateTime arithmetic handles carries and
            // borrows: counting down from 01:00:00 gives 00:59:59, and a stopwatch at 23:59:59
            // rolls over to 00:00:00.
            currentTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, m_Hour, m_Min, m_Sec, m_Min);
            switch (ClockType)
            {
                case ClockType.StopWatch:
                    currentTime = currentTime.Add(new TimeSpan(0, 0, 0, 1));
                    break;
                case ClockType.CountDown:
                    currentTime = currentTime.Subtract(new TimeSpan(0, 0, 0, 1));
                    // Reaching 00:00:00 raises CountDownDone and then stops both timers. A
                    // countdown started at 00:00:00 instead moves to 23:59:59 of the previous day
                    // and keeps running.
                    if ((currentTime.Hour == 0) && (currentTime.Minute == 0) && (currentTime.Second == 0) && (currentTime.Millisecond == 0))
                    {
                        if (CountDownDone != null)
                        {
                            // Handlers run on the UI thread inside the timer tick, before the
                            // timers are stopped.
                            CountDownDone();
                        } // End if there are subscribers
                        Stop();
                    }
                    break;
            } // End switch

            m_Hour = currentTime.Hour;
            m_Min = currentTime.Minute;
            m_Sec = currentTime.Second;
            // Repaints through m_Graphics once the control is loaded; OnPaint shows the time after.
            if (m_Graphics != null)
                DisplayTime(m_Graphics);
        }

        #endregion ---------------------------------
    }
}
