#region Using
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Valmebex.Win32;
#endregion
namespace Valmebex.Utilities
{
	/// <summary>
	/// Hosts the native SysAnimate32 window inside a UserControl. It plays a clip either from an
	/// AVI file or from a resource in shell32.dll.
	/// </summary>
	public class AnimationCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The animation style for AVI clips inside shell32.dll
		/// </summary>
		public enum AnimationStyle : int
		{
			ExternalFile = 0,
			/// <summary>
			/// Every value other than ExternalFile is passed as the lParam of ACM_OPEN, with the
			/// shell32 module handle as wParam. ExternalFile (0) makes Open use m_fileName instead.
			/// </summary>
			SearchFolder = 0x96,
			SearchFile = 0x97,
			SearchComputer = 0x98,
			MoveFile = 0xA0,
			CopyFile = 0xA1,
			RecycleBin1 = 0xA2,
			RecycleBin2 = 0xA3,
			DeleteFile = 0xA4,
			CheckFiles = 0xA5,
			WebSearch = 0xA6,
			Copy1 = 0xA7,
			Copy2 = 0xA8,
			DeleteFile2 = 0xA9,
			WebCopy = 0xAA
		}
		bool m_isPlaying;
		// Is the control playing the clip?

		bool m_isOpen;
		// Is the control open?

		string m_fileName;
		// The filename of the AVI clip

		AnimationStyle m_aviAnimationStyle;
		// The AVI animation style (if not playing a file)		

		int m_hShellModule;
		// Handle to the DLL containing the animation

		private System.Windows.Forms.GroupBox groupBox1;

		/// <summary>
		/// Constructor
		/// </summary>
		public AnimationCtrl()
		{
			InitializeComponent();
			// The native animate control draws itself, so WinForms painting is switched off.
			SetStyle(ControlStyles.Selectable,false);
			SetStyle(ControlStyles.UserPaint,false);
			SetStyle(ControlStyles.ResizeRedraw,true);
			SetStyle(ControlStyles.SupportsTransparentBackColor,false);
		}

		/// <summary>
		/// Playing the AVI clip?
		/// </summary>
		public bool IsPlaying
		{
			get { return m_isPlaying; }
		}

		/// <summary>
		/// Is the AVI clip open?
		/// </summary>
		public bool IsOpen
		{
			get { return m_isOpen; }
		}

		/// <summary>
		/// Adjust the Background Color.
		/// Recreate the handle, this caused a slight flickering when changing the color.
		/// </summary>
		public override Color BackColor
		{
			get { return base.BackColor; }
			set 
			{
				if (base.BackColor == value)
					return;
				base.BackColor = value;
				// The new color only reaches the native window when it is created, so the handle
				// is rebuilt. The equality check above skips a rebuild, and its flicker, when the
				// color is unchanged.
				RecreateHandle();
			}
		}

		/// <summary>
		/// Get or set the filename of the AVI clip.
		/// Stops and closes any existing clip before assigning and opening the new clip.
		/// </summary>
		public string FileName
		{
			get { return m_fileName; }
			set
			{
				m_fileName = value;
				// Choosing a file resets the style, so Open takes the file branch.
				m_aviAnimationStyle = AnimationStyle.ExternalFile;
				
				// Stop the clip, if we have one
				if (IsPlaying)
					Stop();
				
				// Close the existing clip, if we have one
				if (IsOpen)
					Close();

				// Open the new clip
				Open();
			}
		}

		/// <summary>
		///  Get or set the internal animation clip to play.
		/// Stops and closes any existing clip before assigning and opening the new clip.
		/// </summary>
		public AnimationStyle AVIAnimationStyle
		{
			get { return m_aviAnimationStyle; }
			set
			{
				m_aviAnimationStyle = value;
				// Choosing a built-in clip clears the file name, so exactly one source is active
				// at a time.
				m_fileName = "";

				// Stop the clip, if we have one
				if (IsPlaying)
					Stop();
				
				// Close the existing clip, if we have one
				if (IsOpen)
					Close();

				// Open the new clip
				Open();
			}
		}
	
		/// <summary>
		/// Create Parameter
		/// </summary>
		protected override CreateParams CreateParams 
		{ 
			get 
			{
				// The designer keeps the plain UserControl window, so the placeholder group box is
				// what shows at design time.
				if(!DesignMode)	
				{
					CreateParams cp = base.CreateParams;
					cp.ClassName = "SysAnimate32";
					cp.Style |= 0x1;	// ACS_CENTER
					cp.Style |= 0x4;	// ACS_AUTOPLAY
					cp.Style |= 0x2;	// ACS_TRANSPARENT
					return cp;
				}
				return base.CreateParams;
			}
		}

		/// <summary>
		/// Override this method to initialize the animation control.
		/// </summary>
		protected override void CreateHandle() 
		{
			// Registers the animate window class before the first handle is created. A recreated
			// handle reuses the registration.
			if(!RecreatingHandle && !DesignMode)
			{
				Win32API.INITCOMMONCONTROLSEX icex = new Win32API.INITCOMMONCONTROLSEX(Win32API.ICC_ANIMATE_CLASS);
				Win32API.InitCommonControls(icex);
			}
			base.CreateHandle();
		}
		
		/// <summary>
		/// Clean up any resources being used, and release the shell32.dll library
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// The clip is closed before shell32 is freed, so the control no longer refers to the
			// module's resources when it is released.
			Close();
			if (m_hShellModule != 0)
			{
				Win32API.FreeLibrary(m_hShellModule);
				m_hShellModule = 0;
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Animation_Load
		/// </summary>
		private void AnimationCtrl_Load(object sender, System.EventArgs e)
		{
			try
			{
				if(!DesignMode)
				{
					// The group box exists only as a design-time placeholder.
					groupBox1.Visible = false;
				}
			}
			catch(Exception)
			{}
		
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(272, 80);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Animation Control";
			// 
			// AnimationCtrl
			// 
			this.Controls.Add(this.groupBox1);
			this.Name = "AnimationCtrl";
			this.Size = new System.Drawing.Size(280, 88);
			this.Load += new System.EventHandler(this.AnimationCtrl_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Methods

		/// <summary>
		/// Open either the AVI clip "m_fileName" or the internal animation chosen by m_aviAnimationStyle
		/// </summary>
		public void Open()
		{
			try
			{
				// Does nothing in the designer. The OpenAVI overloads also do nothing before the
				// handle exists, so a source assigned earlier is not opened by this call.
				if(DesignMode)
					return;
				// Call the appropriate method depending on the type of animation to open
				if (AVIAnimationStyle != AnimationStyle.ExternalFile)
					OpenAVI(m_aviAnimationStyle);
				else
					OpenAVI(m_fileName);
			}
			catch(Exception)
			{}
		}
		
		/// <summary>
		/// Close the currently opened AVI clip
		/// </summary>
		public void Close()
		{
			try
			{
				if (!IsHandleCreated || !IsOpen)
					return;
							
				// Stop the existing animation
				Stop();
				
				// Close the file
				m_isOpen = false;
				// ACM_OPEN with a null lParam closes the current clip.
				Win32API.SendMessage(new HandleRef(this,this.Handle),Win32API.ACM_OPEN, 0, IntPtr.Zero); 
	
				// Repaint the control
				this.Invalidate();
			}
			catch(Exception)
			{}
		}

		/// <summary>
		/// Stop playing the currently open AVI clip
		/// </summary>
		public void Stop()
		{
			try
			{
				if (!IsHandleCreated || !IsOpen)
					return;
			
				Win32API.SendMessage(new HandleRef(this,this.Handle),Win32API.ACM_STOP , 0, IntPtr.Zero);
				m_isPlaying = false;
			}
			catch(Exception)
			{}

		}

		/// <summary>
		/// Play the currently open AVI clip indefinately
		/// </summary>
		public void Play()
		{
			try
			{
				Play(-1);
			}
			catch(Exception)
			{}

		}
	
		/// <summary>
		/// Play the currently open AVI clip the specified number of repetitions
		/// </summary>
		public void Play(int repetitions)
		{
			// Unlike the other public methods this one has no catch, so a failing SendMessage
			// reaches the caller.
			if (!IsHandleCreated || !IsOpen)
				return;

			// Frames 0 to 0xFFFF, where 0xFFFF means the last frame. A repetitions value of -1
			// loops forever.
			int lParam = Win32API.MakeLong(0, 0xFFFF);
			if (Win32API.SendMessage(
				new HandleRef(this,this.Handle),
				Win32API.ACM_PLAY,
				repetitions,
				lParam) != 0)
			{
				// Fine its now playing
				m_isPlaying = true;
			}
			else
			{
				m_isPlaying = false;
			}
		}

		/// <summary>
		/// Opens an AVI from a file
		/// </summary>
		/// <param name="fileName"></param>
		private void OpenAVI(string fileName)
		{
			try
			{
				// Play runs even when the open failed. It then returns at once because m_isOpen is
				// false.
				if (!IsHandleCreated)
					return;
				// Close down the current AVI file (if there is one)
				Close();         
				
				// Open the AVI file
				if (Win32API.SendMessage(
					new HandleRef(this, this.Handle),
					Win32API.ACM_OPEN, 0, fileName) != 0)
				{
					m_isOpen = true;
				}
				else
				{
					m_isOpen = false;
				}

				//Play if we are open
				Play();
			}
			catch(Exception)
			{}
		}
	
		/// <summary>
		/// Open an AVI by type from shell32.dll instead of the file
		/// </summary>
		private void OpenAVI(AnimationStyle type)
		{
			try
			{
				if (!IsHandleCreated)
					return;
				// Close down the current AVI file (if there is one)
				Close();         
				
				// shell32 is loaded once as a data file and kept until Dispose frees it. Later
				// built-in clips reuse the same handle.
				if (m_hShellModule == 0)
					m_hShellModule = Win32API.LoadLibraryEx("shell32.dll", 0 , 0x2);	// LOAD_LIBRARY_AS_DATAFILE
				// Open the AVI file
				if (Win32API.SendMessage(
					new HandleRef(this,this.Handle),
					Win32API.ACM_OPEN, m_hShellModule, (int) type) != 0)
				{
					m_isOpen = true;
				}
				else
				{
					m_isOpen = false;
				}
				//Play if we are open
				Play();
				
			}
			catch(Exception)
			{}
		}


		#endregion
	}
}
