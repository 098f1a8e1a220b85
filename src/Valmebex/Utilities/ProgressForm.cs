/*
 * Shows progress for a long file operation as a dialog with a bar, a subtitle, a file-name label,
 * an animation and a cancel button. Callers advance the bar through Increment, UpdateNameOfFile or
 * NoOfItems; Increment closes the form once the bar reaches its maximum. Closing is refused unless
 * the one-shot m_blnAllowClose flag is set, which CloseEx does, and every close attempt saves the
 * window position that Load restores. Increment(string) and CloseEx marshal calls from other
 * threads onto the form's thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading ;

namespace Valmebex.Utilities
{
	public class ProgressForm : Form
    {
        private System.Windows.Forms.Label m_lblFileName;
        private System.Windows.Forms.ProgressBar m_objProgressBar;
		private ProcessType m_enProcessType;
		private Label m_lblSubTitle;
		private const int LABEL_GAP = 2;
		private AnimationCtrl m_animation;
		private Button m_btnCancel;
		private const string FILE_COPY_AVI = "filecopy.avi";
		private bool m_blnAllowClose;
		private TableLayoutPanel tableLayoutPanel1;
		private FlowLayoutPanel flowLayoutPanel1;
		private System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("DalleRex.CommonLib.Language", System.Reflection.Assembly.GetExecutingAssembly());
		/// <summary>
		/// Item count kept beside the bar; it starts at 1, NoOfItems sets it and UpdateNameOfFile
		/// adds to it, while Increment() leaves it alone.
		/// </summary>
		private int m_intNoOfItems = 1 ;
		private AnimationCtrl.AnimationStyle m_AVIStyle = AnimationCtrl.AnimationStyle.CopyFile;

		public ProgressForm()
		{
			InitializeComponent();
		}

		public ProgressForm(int a_intNoOfItems)
		{
			InitializeComponent();
			this.m_objProgressBar.Maximum = a_intNoOfItems;
		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
			this.m_lblSubTitle = new System.Windows.Forms.Label();
			this.m_lblFileName = new System.Windows.Forms.Label();
			this.m_objProgressBar = new System.Windows.Forms.ProgressBar();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_animation = new Valmebex.Utilities.AnimationCtrl();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.tableLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_lblSubTitle
			// 
			resources.ApplyResources(this.m_lblSubTitle, "m_lblSubTitle");
			this.m_lblSubTitle.BackColor = System.Drawing.SystemColors.Control;
			this.m_lblSubTitle.Name = "m_lblSubTitle";
			// 
			// m_lblFileName
			// 
			resources.ApplyResources(this.m_lblFileName, "m_lblFileName");
			this.m_lblFileName.BackColor = System.Drawing.SystemColors.Control;
			this.m_lblFileName.Name = "m_lblFileName";
			// 
			// m_objProgressBar
			// 
			resources.ApplyResources(this.m_objProgressBar, "m_objProgressBar");
			this.m_objProgressBar.Name = "m_objProgressBar";
			// 
			// m_btnCancel
			// 
			resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_animation
			// 
			this.m_animation.AVIAnimationStyle = Valmebex.Utilities.AnimationCtrl.AnimationStyle.ExternalFile;
			resources.ApplyResources(this.m_animation, "m_animation");
			this.m_animation.FileName = "";
			this.m_animation.Name = "m_animation";
			this.m_animation.TabStop = false;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.m_btnCancel, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.m_objProgressBar, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.m_lblSubTitle);
			this.flowLayoutPanel1.Controls.Add(this.m_lblFileName);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// ProgressForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.m_animation);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgressForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.ProgressForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ProgressForm_Closing);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressForm_FormClosing);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region events
		public bool AllowClose
		{
			get
			{
				return m_blnAllowClose;
			}
			set
			{
				m_blnAllowClose = value;
			}
		}

		public int ProgressBarMaximum
		{
			get
			{
				return m_objProgressBar.Maximum;
			}
			set
			{
				m_objProgressBar.Maximum = value ;
			}
		}

		public int MaxItems
		{
			set
			{
				m_objProgressBar.Maximum = value ;
			}
		}

		public int NoOfItems
		{
			get
			{
				return m_intNoOfItems ;
			}
			set
			{
				// Values at or above Maximum are dropped, so this setter never fills the bar or
				// closes the form: with Maximum 10, 9 is shown and 10 is ignored. Each accepted
				// value blocks the caller for 10 ms.
				if ( value < m_objProgressBar.Maximum )
				{
					m_intNoOfItems = value ;
					m_objProgressBar.Value = m_intNoOfItems ;
					m_objProgressBar.Invalidate();
					Thread.Sleep(10);
				}
			}
		}

		public int Value
		{
			get
			{
				return NoOfItems;
			}
			set
			{
				NoOfItems = value;
			}
		}

		/// <summary>
		/// Applied to the animation only in Load, so it must be set before the form is first shown.
		/// </summary>
		public AnimationCtrl.AnimationStyle AnimationStyle
		{
			get
			{
				return m_AVIStyle;
			}
			set
			{
				m_AVIStyle = value;
			}
		}

		public string Title
		{
			get
			{
				return this.Text;
			}
			set
			{
				if ( value != null )
				   this.Text = value;
			}
		}

		public bool SubTitleOnOff
		{
			get
			{
				return m_lblSubTitle.Visible;
			}
			set
			{
				m_lblSubTitle.Visible = value;
			}
		}

		public string Message
		{
			set
			{
                this.UpdateNameOfFile(value, false);
			}
		}

        public void Increment( string msg)
        {
            if ( this.InvokeRequired )
            {
                // Off the form's thread the call is queued and returns at once; the update runs
                // later on the UI thread.
                this.BeginInvoke(new IncrementDelegate(Increment), msg);
                return;
            }
            this.Message = msg;
            this.Increment();
        }

        public void Increment()
        {
            // The bar clamps at Maximum, so with Maximum 3 the third call reaches 3 and closes the
            // form; m_intNoOfItems is not changed here.
            m_objProgressBar.Increment(1);
            if (this.m_objProgressBar.Value >= this.m_objProgressBar.Maximum)
            {
                CloseEx();
            }
        }

		public bool AllowCancel
		{
			get
			{
				return m_btnCancel.Visible ;
			}
			set
			{
				m_btnCancel.Visible = value ;
			}
		}

		public delegate void Cancel() ;
		/// <summary>
		/// Raised by the cancel button and by a refused ordinary close.
		/// </summary>
		public event Cancel evtCancel ;
		#endregion

		#region methods
		private void ProgressForm_Closing(object sender, CancelEventArgs e)
		{
			// The flag is spent by one allowed close, so a later close needs CloseEx or AllowClose
			// again. Save runs even when the close is refused.
			if ( m_blnAllowClose )
			{
				e.Cancel = false;
				m_blnAllowClose = false;
			}
			else
			{
				e.Cancel = true ;
			}
			Save();
		}

		public void ShowMarquee()
		{
			m_objProgressBar.Style = ProgressBarStyle.Marquee;
		}
		public void HideAnimation()
		{
			m_animation.Visible = false;
		}
		/// <summary>
		/// Updates the type of the process and label visible
		/// </summary>
		/// <param name="a_enProcessType">process type</param>
		/// <param name="a_blnLabelVisible">label visibility</param>
		public void UpdateProcessType( ProcessType a_enProcessType, bool a_blnLabelVisible )
		{
			// With the subtitle hidden the call returns before recording the process type, so the
			// earlier type stays in effect.
			if(!m_lblSubTitle.Visible)
				return;

			m_enProcessType = a_enProcessType;
			switch ( m_enProcessType )
			{
				case ProcessType.Checking:
					SetTextAndLength(resourceManager.GetString("srChecking"),	a_blnLabelVisible);
					break;
				case ProcessType.ClearUp:
					SetTextAndLength(resourceManager.GetString("srClearUp"), a_blnLabelVisible);
					break;
				case ProcessType.BackUp:
					SetTextAndLength(resourceManager.GetString("srBackUp"), a_blnLabelVisible);
					break;
				case ProcessType.CreateRestore:
					SetTextAndLength(resourceManager.GetString("srCreateRestore"), a_blnLabelVisible);
					break;
				case ProcessType.Delete:
					SetTextAndLength(resourceManager.GetString("srDelete"), a_blnLabelVisible);
					break;
			}
		}

		/// <summary>
		/// Updates the name of the file
		/// </summary>
		/// <param name="a_strFileName">File Name</param>
		public void UpdateNameOfFile(string a_strFileName)
		{
			UpdateNameOfFile(a_strFileName, true);
		}

        /// <summary>
        /// Advancing here never closes the form, unlike Increment(), even when the bar reaches
        /// Maximum.
        /// </summary>
        public void UpdateNameOfFile(string a_strFileName, bool increment)
        {
            if (this.m_enProcessType != ProcessType.ClearUp || this.m_enProcessType != ProcessType.Checking) 
            {
                m_lblFileName.Text = a_strFileName;
            }
            // Each call advances the bar by one step and counts one more item.
            if ( increment )
            {
                this.m_objProgressBar.Increment(1);
                this.m_intNoOfItems++;
            }
        }

		/// <summary>
		/// sets the text and visibility of the label
		/// </summary>
		/// <param name="a_strText">text</param>
		/// <param name="a_blnLabelVisible">label visibility</param>
		public void SetTextAndLength(string a_strText, bool a_blnLabelVisible)
		{
			this.m_lblSubTitle.Text = a_strText;  
			m_lblFileName.Visible = a_blnLabelVisible;
		}


		private void Save()
		{
			ConfigFile cfg = new ConfigFile();

			cfg.SetInteger("ProgressDialog", "X", this.Location.X);
			cfg.SetInteger("ProgressDialog", "Y", this.Location.Y);
		}


		private void ProgressForm_Load(object sender, EventArgs e)
		{
			ConfigFile cfg = new ConfigFile();

			// -1 marks a missing setting: Y is read only when X was saved, and a saved X with no Y
			// puts the form at Y = -1.
			Point p = new Point(-1, -1);

			p.X = cfg.GetInteger("ProgressDialog", "X", -1);
			if ( p.X != -1 )
			{
				p.Y = cfg.GetInteger("ProgressDialog", "Y", -1);

				this.Location = p;
			}
			

			// Replaces the ExternalFile style set in InitializeComponent with the chosen
			// AnimationStyle.
			m_animation.AVIAnimationStyle = m_AVIStyle ;
			m_lblFileName.Text = "";
		}

		private void m_btnCancel_Click(object sender, EventArgs e)
		{
			// Subscribers run first, synchronously; the close is queued so it runs after this
			// click handler returns.
			if ( evtCancel != null )
				evtCancel();
            BeginInvoke( new CloseExDelegate(CloseEx));
		}

		public void CloseEx()
		{
            // From another thread Invoke blocks until the close has run on the form's thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new CloseExDelegate(CloseEx));
                return;
            }

			// Setting the flag before Close lets the Closing handler accept this close and then
			// clear the flag.
			m_blnAllowClose = true ;
			this.Close();
		}

        private delegate void CloseExDelegate();
        private delegate void IncrementDelegate( string msg );

		private Form m_Parent ;
		/// <summary>
		/// Shows the form modelessly, owned by parent, and returns at once; m_Parent holds the
		/// owner only during the call.
		/// </summary>
		public void ShowDialogEx( Form parent )
		{
			this.FormBorderStyle = FormBorderStyle.FixedDialog ;
			
			m_Parent = parent;
			base.Show(m_Parent);
			m_Parent = null;
		}

		private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing runs first and has already reset the flag, so e.Cancel tells a refused plain
			// close, which asks to cancel, from one through CloseEx.
			if  ( m_blnAllowClose )
				e.Cancel = true ;
			else if ( e.Cancel && evtCancel != null )
				evtCancel(); 
		}


		#endregion methods
	}
}
