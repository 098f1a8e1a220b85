namespace DalleRex.CommonLib
{
	using System;
	using System.Threading;
	using System.Collections;
	using System.IO;

	/// <summary>
	/// Process-wide log reached through Instance. Messages are queued by callers and written to a
	/// dated file by one background thread at a time.
	/// </summary>
	public class ApplicationLog
	{
		#region Internal Classes
		private class AppLogMessage
		{
			private DateTime m_dtTime;
			private string m_Message = "";
			private string m_Type = "";

			public AppLogMessage(DateTime time, string type, string msg)
			{
				m_dtTime = time;
				m_Type = type;
				m_Message = msg;
			}
			
			public DateTime Time
			{
				get {return m_dtTime;}
			}
			public string Type
			{
				get {return m_Type;}
			}
			public string Message
			{
				get {return m_Message;}
			}
			
			public override string ToString()
			{
				if(Type.Length > 0)
				{
					return string.Format("{0}\t{1}\t{2}", Time.ToString(), Type, Message);
				}

				return string.Format("{0}\t{1}", Time.ToString(), Message);
			}
		}
		#endregion

		#region Delegates
		public delegate void NewMessageArrivedDel(string type, DateTime time, string message);
		#endregion

		#region Events

		public event NewMessageArrivedDel NewMessageArrived;

		#endregion

		#region Statics
		/// <summary>
		/// The constructor is private, so this single instance is the only one the class ever
		/// makes.
		/// </summary>
		private static ApplicationLog m_Log = new ApplicationLog();
		/// <summary>
		/// The writer lock is taken when a file is opened and is held until the writer thread
		/// drains the queue or the date rolls over. Readers wait up to 10 seconds for it.
		/// </summary>
		public static ReaderWriterLock LogFileLock = new ReaderWriterLock();
		#endregion

		#region Const values
		/// <summary> Extension for Log files </summary>
		private const string m_strExt = "log";
		private const string m_strFilter = "*.log";
		private const string m_strConfigSection = "Application Log";
		private const string m_strConfigLocation = "Loctation";
		#endregion

		#region Member variables
		/// <summary>
		/// The default path has no drive letter, so it resolves against the current drive. Setting
		/// Location replaces it and runs Init again.
		/// </summary>
		private string				m_strLocation = @"\Valmebex\Log";
		private string				m_strFile = "";
		private FileSystemWatcher	m_FileWatcher;
		private Thread				m_MsgThread;
		private TextWriter			m_File;
		private DateTime			m_dtFileDate;
		private bool				m_Initialised;
		private bool				m_ConsoleDump;
		private ArrayList			m_Messages = new ArrayList();
		private int					m_nMaxLogFiles = 5;
		#endregion

		#region Constructors
		private ApplicationLog()
		{
		}
		#endregion

		/// <summary>
		/// The file name is fixed from today's date here. A new FileSystemWatcher is made on every
		/// call, and the one watching the previous Location is disposed.
		/// </summary>
		private void Init()
		{
			m_dtFileDate = DateTime.Now;
			m_strFile = FileName();

			if(!Directory.Exists(m_strLocation))
			{
				Directory.CreateDirectory(m_strLocation);
			}

			//Create a new FileSystemWatcher and set its properties.
			if(m_FileWatcher != null) m_FileWatcher.Dispose();
			m_FileWatcher = new FileSystemWatcher(m_strLocation, m_strFilter);

			m_FileWatcher.Created += new FileSystemEventHandler(this.m_FileWatcher_Created);
			m_FileWatcher.EnableRaisingEvents = true;
			
			m_Initialised = true;
		}

		public static ApplicationLog Instance
		{
			get
			{
				return m_Log;
			}
		}

		public bool ConsoleDump
		{
			get
			{
				return m_ConsoleDump;
			}
			set
			{
				m_ConsoleDump = value;
			}
		}

		public string Location
		{
			get
			{
				return m_strLocation;
			}
			set
			{
				m_strLocation = value;

				Init();

				if(ConsoleDump)
				{
					Console.WriteLine("Logging to : " + m_strFile);
				}

			}
		}

		public int MaxLogFiles
		{
			get
			{
				return m_nMaxLogFiles;
			}
			set
			{
				m_nMaxLogFiles = value;
			}
		}

		private string FileName()
		{
			// Gives "<Location>\<long date>.log". The long date format follows the current
			// culture, so the file names change with the regional settings.
			return Path.ChangeExtension(Path.Combine(Location, m_dtFileDate.ToLongDateString()), m_strExt);
		}

		private void Open()
		{
			// The writer lock is acquired here but only released in ProcessMessageProc or at a
			// date rollover, so the thread that opens the file must also be the one that closes
			// it.
			lock(this)
			{
				LogFileLock.AcquireWriterLock(10000);
				try
				{
					m_File = new StreamWriter(m_strFile, true);
				}
				catch
				{
					// No file is open, so the lock is not kept either.
					LogFileLock.ReleaseWriterLock();
					throw;
				}

				PurgeFiles();
			}
		}

		void m_FileWatcher_Created(object sender, FileSystemEventArgs e)
		{
			PurgeFiles();
		}

		/// <summary>
		/// Sorts every .log file except the current one by creation time, oldest first. It then
		/// deletes from the oldest end. Errors are swallowed, so a file that is locked or already
		/// gone stops the purge without any report.
		/// </summary>
		private void PurgeFiles()
		{
			try
			{
				ArrayList files = new ArrayList();

				string[] strFiles = Directory.GetFiles(Location, m_strFilter);
				foreach(string str in strFiles)
				{
					if(String.Compare(str, m_strFile) != 0)
					{
						bool blnInserted = false;
						FileInfo fileInfo = new FileInfo(str);

						for(int i = 0; i < files.Count; i++)
						{
							if(fileInfo.CreationTime < ((FileInfo)files[i]).CreationTime)
							{
								files.Insert(i, fileInfo);
								blnInserted = true;
								break;
							}
						}

						if(!blnInserted)
						{
							files.Add(fileInfo);
						}
					}
				}

				if(files.Count > MaxLogFiles)
				{
					// Only the excess goes. For example, with 7 old files and MaxLogFiles 5,
					// indexes 0 and 1 go and 5 remain, besides the current file.
					for(int i = 0; i < files.Count - MaxLogFiles; i++)
					{
						File.Delete(((FileInfo)files[i]).FullName);
					}
				}
			}
			catch
			{
			}
		}

		public ArrayList MessageList(int nTotalMessages)
		{
			ArrayList msgList = new ArrayList();
			
			lock(this)
			{
				TextReader tfRead = null;
				bool bLocked = false;

				try
				{
					if(File.Exists(m_strFile))
					{
						LogFileLock.AcquireReaderLock(10000);
						bLocked = true;
						tfRead = new StreamReader(m_strFile, true);
						
						string strRead = null;
						do
						{
							strRead = tfRead.ReadLine();

							if(strRead != null)
							{
								msgList.Add(strRead);
							}
						}
						while(strRead != null);

						// Passing -1 returns every line. Any other value keeps only the last
						// nTotalMessages lines, and 0 or a negative value other than -1 leaves an
						// empty list.
						if(nTotalMessages != -1)
						{
							while(msgList.Count > 0 && msgList.Count > nTotalMessages)
							{
								msgList.RemoveAt(0);
							}
						}
					}
				}
				catch
				{
				}
				finally
				{
					// The reader lock is released whenever it was taken, even if the StreamReader
					// constructor threw.
					if(tfRead != null)
					{
						tfRead.Close();
					}
					if(bLocked)
					{
						LogFileLock.ReleaseReaderLock();
					}
				}
			}

			return msgList;
		}

		/// <summary>
		/// Builds the text from message, target method, source and type. Any exception raised while
		/// doing so is dropped so that logging never throws.
		/// </summary>
		public void Error(Exception ex)
		{
			try
			{
				string strMsg = ex.Message;

				if(ex.TargetSite != null)
				{
					strMsg += "\r\n" + ex.TargetSite.ReflectedType.Name + "." + ex.TargetSite.Name + ";\r\n";
				}

				strMsg += ex.Source + "\r\n";

				if(ex.GetType() != null)
				{
					strMsg += ex.GetType().ToString();
				}

				Error(strMsg);
			}
			catch(Exception)
			{
			}
		}

		public void Error(string msg)
		{
			Message(DateTime.Now, "Error", msg);
		}

		/// <summary>
		/// An exception with no TargetSite, such as one that was never thrown, is logged without
		/// its method.
		/// </summary>
		public void Error(DateTime dtTime, Exception ex, object parent)
		{
			string strMsg = ex.Message;

			if(parent != null)
			{
				strMsg += " " + parent.ToString();
			}

			strMsg += "\r\n";
			if(ex.TargetSite != null)
			{
				strMsg += ex.TargetSite.ReflectedType.Name + "." + ex.TargetSite.Name + ";\r\n";
			}
			strMsg += ex.Source + "\r\n";
			strMsg += ex.GetType().ToString() + "\r\n";
			strMsg += ex.StackTrace;

			Message(dtTime, "EXCEPTION", strMsg);
		}

		/// <summary>
		/// Init runs lazily on the first message. Only one writer thread exists at a time; a new
		/// one starts when the previous one has cleared m_MsgThread.
		/// </summary>
		public void Message(DateTime dtTime, string strType, string strMessage)
		{
			lock(m_Messages)
			{
				if(!m_Initialised) Init();

				m_Messages.Add(new AppLogMessage(dtTime, strType, strMessage));

				if(m_MsgThread == null)
				{
					m_MsgThread = new Thread(new ThreadStart(ProcessMessageProc));
					m_MsgThread.Start();
				}
			}
		}

		private void ProcessMessageProc()
		{
			// Count is read outside the lock. A message added just after the loop ends is found
			// under the lock below, which then starts the next writer thread.
			while(m_Messages.Count > 0)
			{
				object aMsg;
				lock(m_Messages)
				{
					aMsg = m_Messages[0];
					m_Messages.RemoveAt(0);
				}

				if(aMsg is AppLogMessage) Log((AppLogMessage)aMsg);
			}

			lock(m_Messages)
			{
				if(m_File != null)
				{
					m_File.Close();
					LogFileLock.ReleaseWriterLock();
				}
				m_File = null;
				m_MsgThread = null;
				if(m_Messages.Count > 0)
				{
					m_MsgThread = new Thread(new ThreadStart(ProcessMessageProc));
					m_MsgThread.Start();
				}
			}
		}


		private void Log(AppLogMessage msg)
		{
			try
			{
				if(NewMessageArrived != null)
				{
					NewMessageArrived(msg.Type, msg.Time, msg.Message);
				}

				// At midnight the old file is closed and its lock released, and the next write
				// opens a file named for the new date.
				if(m_dtFileDate.Date != DateTime.Now.Date && m_File != null)
				{
					m_File.Close();
					LogFileLock.ReleaseWriterLock();
					m_File = null;
					m_dtFileDate = DateTime.Now;
					m_strFile = FileName();
				}

				if(m_File == null)
				{
					Open();
				}

				string strMessage = msg.ToString();

				m_File.WriteLine(strMessage);

				if(ConsoleDump)		Console.WriteLine(strMessage);
			}
			catch(Exception ex)
			{
				// The failure goes to the trace listeners, not through the same queue, where an
				// error that repeats on every write would keep producing more error messages.
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
		}
	}
}
