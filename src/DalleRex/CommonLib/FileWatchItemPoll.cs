using System;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using Valmebex.Utilities;

namespace DalleRex.CommonLib
{
	/// <summary>
	/// Summary description for FileWatchItemPoll.
	/// </summary>
	public class FileWatchItemPoll
	{
		public event NewFileEventPoll NewFileArrived;		// the file arrived event handler
		private object mobjPayload;							// a user property
		private string mstrFilters = "";					// the user selected filters string
		private string mstrPath = "";						// the user selected path to search
		private bool mbolStarted = false;					// true if user has selected started to allow searching
		private int mintInterval = 1000 * 60;				// the polling tick interval, default once per minute
		private string[] mstrWilds;							// the list of filters to search for as a string array
		private ListBox mobjBox;							// the optional user selected message listbox
		private System.Threading.Timer mobjTimer;			// the threaded timer for polling times
		private ISynchronizeInvoke mobjMarshall;			// the invoking object to synchronize timer event on
		// We are holding these as object scope variables in case we intend
		// to asynchronously get the files based on file size and file name.
		private DirectoryInfo m_objDir;
		private FileInfo[] m_objFiles;

		#region ResourceManager

		ResourceManagerEx resourceManager = new ResourceManagerEx("DalleRex.CommonLib.Language", Assembly.GetExecutingAssembly());

		#endregion

		public FileWatchItemPoll()
		{
		}

		public void Dispose()
		{
			// Dispose only stops the timer; nothing else is released.
			Started = false;
		}

		private class FileArrivedState
		{
			public object Sender;
			public string Filename;

			public FileArrivedState(object aobjSender, string astrFilename)
			{
				Sender = aobjSender;
				Filename = astrFilename;
			}
		}

		public System.Windows.Forms.ListBox Box
		{
			set
			{
				mobjBox = value;
			}
		}

		public string Path
		{
			get
			{
				return mstrPath;
			}
			set
			{
				// A missing folder is created rather than rejected. If that fails, the thrown
				// message carries only the path.
				if(Directory.Exists(value))
				{
					// use the path because if no dir error will be thrown here.
					mstrPath = value;
					m_objDir = new DirectoryInfo(mstrPath);
				}
				else
				{
					try
					{
						m_objDir = Directory.CreateDirectory(value);
						mstrPath = value;
					}
					catch
					{
						throw new Exception(String.Format(Language.srPathNotFound, value));
					}
				}
			}
		}

		public string Filters
		{
			// To mimic FSW then use multiple Filters will require creating Filter objects much as
			// was done in mstrFilters above. However, we differ by allowing multiple wildcard filters.
			// Here we will search for multiple wildcard filters as they are defined in string.
			get
			{
				return mstrFilters;
			}
			set
			{
				mstrFilters = value;
				// Each part is passed to GetFiles as its own wildcard. An empty value still gives
				// one empty entry, so after this setter the array is never empty.
				mstrWilds = value.Split(new char[]{';'}, 100);
			}
		}

		public int Interval
		{
			get
			{
				return mintInterval;
			}
			set
			{
				// A running timer is not changed here. The new value applies the next time Started
				// goes from false to true.
				mintInterval = value;
			}
		}

		public bool Started
		{
			get
			{
				return mbolStarted;
			}

            set
            {
                try
                {
                    // Only a change of state creates or disposes the timer, so setting true twice
                    // never makes a second timer.
                    if (mbolStarted != value)
                    {
                        mbolStarted = value;
                        if (mbolStarted)
                        {
                            TimerCallback objCallback = new TimerCallback(this.TimerHandler);
                            // Due time equals period, so the first scan comes one interval after
                            // start. With the default that is 60000 ms, not at once.
                            mobjTimer = new System.Threading.Timer(objCallback, null, mintInterval, mintInterval);
                        }
                        else
                        {
                            if (mobjTimer != null)
                            {
                                mobjTimer.Dispose();
                                mobjTimer = null;
                            }
                        }
                    }
                }
                catch(Exception e)
                {
                    throw new FileWatchItemPollException("Started::set error interval " + mintInterval, e );
                }
            }
		}

		public object Payload
		{
			get
			{
				return mobjPayload;
			}
			set
			{
				mobjPayload = value;
			}
		}

		public ISynchronizeInvoke SynchronizingObject
		{
			get
			{
				return mobjMarshall;
			}
			set
			{
				mobjMarshall = value;
			}
		}

		public void ExistingFiles()
		{
			// We are not going to use this method because we want to
			// check file system after things have started.
			// The Polling Tick will handle this.
		}

		/// <summary>
		/// Every file matching a pattern is reported on every tick, including files already
		/// reported. A file that matches two patterns is reported twice per tick.
		/// </summary>
		private void HuntFiles()
		{
			try
			{
				// With no subscribers the directory is not read at all.
				if (NewFileArrived == null)
					return;

				if(mstrWilds.Length == 0)
				{
					throw new FileWatchItemPollException("No wildcard filter patterns have been setup");
				}

				if(mstrPath == "")
				{
					throw new FileWatchItemPollException("No watch path has been setup");
				}

				foreach(string strFilter in mstrWilds)
					{
						try
						{
							// grab a list of all the files that match the wildcard filter
							m_objFiles = m_objDir.GetFiles(strFilter);

							// throw an event for each
							foreach(FileInfo objFileInfo in m_objFiles)
							{
								MarshallFileArrived(this, objFileInfo.FullName);
							}

							// prompt cleanup
							GC.Collect();
						}
						catch(Exception e)
						{
							throw new FileWatchItemPollException("HuntFiles error with filter " + strFilter + " and path " + mstrPath, e );
						}
					}
			}
			catch(FileWatchItemPollException e1)
			{
				throw e1;
			}
			catch (Exception e2)
			{
				throw new FileWatchItemPollException("HuntFiles error", e2);
			}
		}

		/// <summary>
		/// Timer callbacks run on pool threads and can overlap when a scan outlasts Interval. The
		/// lock makes overlapping scans run one after another. A failed scan is logged, since an
		/// exception left on a pool thread ends the process, and the next tick tries again.
		/// </summary>
		private void TimerHandler(Object stateInfo)
		{
			// Lock to allow existing thread to complete.
			lock (this)
			{
				try
				{
					HuntFiles();
				}
				catch (FileWatchItemPollException e)
				{
					ApplicationLog.Instance.Error(e);
				}
			}
		}

		private void MarshallFileArrived(object aobjSender, string astrFilename)
		{
			FileArrivedState objNewFileState = new FileArrivedState(aobjSender, astrFilename);
			// Invoke blocks this timer thread while the handler runs, and it still holds the lock
			// taken in TimerHandler.
			if (mobjMarshall != null)
			{
				// a marshalling interface has been provided to revert to main thread
				mobjMarshall.Invoke(new WaitCallback(RaiseMyEvent), new object[]{objNewFileState});
			}	
			else
			{
				// no marshalling provided, cross fingers and connect
				RaiseMyEvent(objNewFileState);
			}
		}

		private void RaiseMyEvent(object aobjState)
		{
			FileArrivedState objNewFileState = (FileArrivedState)aobjState;
			if (NewFileArrived != null)
				NewFileArrived(objNewFileState.Sender, objNewFileState.Filename);
		}
	}
}
