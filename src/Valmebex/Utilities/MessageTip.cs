/*
 * Shows a short message in a bordered box holding a read-only, centered, borderless text box,
 * placed at the mouse cursor inside its parent and hidden again by a 10-second timer. Setting Text
 * sizes the box to the measured message and shows it in light yellow; setting Alert keeps the
 * current size and shows it in red. Each showing restarts the timer, so the box stays up for a
 * full interval after the latest message.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Valmebex.Utilities
{
	public class MessageTip : Control
	{

		TextBox m_Text = new TextBox();

		Timer m_Timer = new Timer() ;


		public MessageTip()
		{
			base.Text = "";
			this.Size = new Size(300, 80);
			this.Visible = false;
			this.m_Text.Visible = true;

			this.BackColor = Color.LightYellow;
			this.m_Text.BackColor = this.BackColor;
			this.m_Text.BorderStyle = BorderStyle.None;
			this.m_Text.Multiline = true;
			this.m_Text.ReadOnly = true;
			this.m_Text.TextAlign = HorizontalAlignment.Center;
			this.Controls.Add(this.m_Text);
			this.Resize += new EventHandler(MessageTip_Resize);

			this.m_Timer.Interval = 10000;
			this.m_Timer.Tick += new EventHandler(m_Timer_Tick);

			// Size was set before the Resize handler was attached, so the text box is laid out
			// here once by hand.
			MessageTip_Resize(null, null);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Draw(e.Graphics);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_Timer.Dispose();
			base.Dispose(disposing);
		}


		private void Draw(Graphics g)
		{
			// Fills light yellow whatever BackColor holds; the text box, inset by 2 pixels, covers
			// all but the outer ring.
			using (SolidBrush brush = new SolidBrush(Color.LightYellow))
				g.FillRectangle(brush, this.ClientRectangle);
			using (Pen pen = new Pen(Color.Black))
				g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
		}


		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
                // An empty string changes nothing. Text wraps at 200 pixels and the box adds 20
                // and 5 pixels of margin: a measured 150 by 30 gives 170 by 35.
                if (value.Length > 0)
                {
                    SizeF sizeF;
                    using (Graphics g = this.CreateGraphics())
                        sizeF = g.MeasureString(value, this.Font, 200);

                    base.Text = value;
                    this.m_Text.Text = value;
                    int w = (int)sizeF.Width + 20;
                    int h = (int)sizeF.Height + 5;

                    this.Width = w;
                    this.Height = h;

                    this.Show(Color.LightYellow);

                }
			}
		}

        public string Alert
        {
            set
            {
                this.m_Text.Text = value;
                this.Show(Color.IndianRed);
            }
        }

		private void Show(Color bkColor)
		{
			this.BackColor = bkColor;
			this.m_Text.BackColor = bkColor;

			this.m_Timer.Stop();

            if (this.Parent != null)
            {
                // Falls back to (5, 5) when the cursor position lands outside the checked bounds
                // or there is no parent.
                this.Location = this.Parent.PointToClient(Cursor.Position);

                if (this.Location.X < 0 || this.Location.Y < 0 || this.Location.X > this.Parent.Right || this.Location.Y > this.Parent.Bottom)
                {
                    this.Location = new Point(5, 5);
                }
            }
            else
            {
                this.Location = new Point(5, 5);
            }
			this.Visible = true;
			this.BringToFront();

			this.m_Timer.Start();

			this.Invalidate();
			this.Refresh();
		}

		void MessageTip_Resize(object sender, EventArgs e)
		{
			this.m_Text.Location = new Point(2, 2);
			this.m_Text.Size = new Size(this.Width - 4, this.Height - 4);
		}

		void m_Timer_Tick(object sender, EventArgs e)
		{
			if ( this.Visible )
			{
				this.Visible = false;
				this.m_Timer.Stop();
			}
		}

	}
}
