using System;
using System.Threading;
using System.IO;

namespace DalleRex.CommonLib
{
	/// <summary>
	/// Summary description for FileWatchItem.
	/// </summary>
	public class FileWatchItem : FileSystemWatcher
	{
		public event NewFileEvent NewFileArrived;
		private object mobjPayload;
		private string mstrFilters = "";

		/// <summary>
		/// Only Created is subscribed, so a rename or an overwrite of an existing file raises
		/// nothing here. The NotifyFilter flags do not widen that.
		/// </summary>
		public FileWatchItem()
		{		
			NotifyFilter = NotifyFilters.FileName | 
				NotifyFilters.DirectoryName | 
				NotifyFilters.LastWrite |
				NotifyFilters.LastAccess;
			Created += new FileSystemEventHandler(OnChanged);
			Filter = "*.*";
		}

		private class NewFileState
		{
			public object Sender;
			public string Filename;

			public NewFileState(object aobjSender, string astrFilename)
			{
				Sender = aobjSender;
				Filename = astrFilename;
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

		/// <summary>
		/// Runs synchronously on the caller's thread and matches against the base Filter, or with a
		/// ';' list against each pattern of the list.
		/// </summary>
		public void ExistingFiles()
		{
			DirectoryInfo objDirInfo = new DirectoryInfo(Path);
			foreach (string strFilter in (mstrFilters != "" ? mstrFilters : Filter).Split(new char[]{';'}, 100))
			foreach (FileInfo objFileInfo in objDirInfo.GetFiles(strFilter))
			{		
				if (NewFileArrived != null)
				{
					// an existing file has been found - do NOT execute a new thread
					// by using BeginInvoke because we want normal program behaviour
					// to be in place when this file is processed
					NewFileArrived(this,
						objFileInfo.FullName);
				}
			}	
		}

		public string Filters
		{
			get
			{
				return mstrFilters;
			}
			set
			{
				// A single pattern goes to the base Filter as it is. A ';' list makes the base
				// watch everything, and OnChanged then matches by extension. The split keeps at
				// most 100 parts.
				if(value.Split(new char[]{';'}, 100).Length == 1)
				{
					mstrFilters = "";
					Filter = value;
				}
				else
				{
					mstrFilters = value;
					Filter = "*.*";
				}
			}
		}

		public bool Started
		{
			get
			{
				return EnableRaisingEvents;
			}
			set
			{
				EnableRaisingEvents = value;
			}
		}
		
		private void OnChanged(Object source, FileSystemEventArgs e)
		{
			string strPathname;
			bool bolOk = true;

			if (NewFileArrived == null) return;

            strPathname = e.FullPath;

			FileInfo objFileinfo = new FileInfo(strPathname);
			if ((objFileinfo.Attributes & FileAttributes.Directory) > 0)
				return;

			// If user has specified filters skip file if it is not a valid filter.
			if (mstrFilters != "")	
			{	
				string [] strFilters;
				strFilters = mstrFilters.Split(new char[]{';'}, 100);
				if (strFilters.Length > 0)
				{
					bolOk = false;
					// Only extensions are compared, case-insensitively. With "a*.txt;*.csv", the
					// file "b.TXT" passes.
					string strExt = System.IO.Path.GetExtension(strPathname).ToUpper();
					foreach (string strFilter in strFilters)
					{
						if (System.IO.Path.GetExtension(strFilter).ToUpper() == strExt)
						{
							bolOk = true;
							break;
						}
					}
				}
			}

			if (bolOk)
				MarshallNewFileArrived(this, strPathname);
		}

		private void MarshallNewFileArrived(object aobjSender, string astrFilename)
		{
			if (NewFileArrived != null)
			{	
				// Invoke blocks the watcher thread until the handler has returned on the
				// synchronizing thread.
				if (SynchronizingObject != null)
				{
					NewFileState objNewFileState = new NewFileState(aobjSender, astrFilename);
					SynchronizingObject.Invoke(new WaitCallback(RaiseMyEvent), new object[]{objNewFileState});
				}	
				else
					NewFileArrived(this, astrFilename);
			}
		}

		private void RaiseMyEvent(object aobjState)
		{
			NewFileState objNewFileState = (NewFileState) aobjState;
			if (NewFileArrived != null)
				NewFileArrived(objNewFileState.Sender, objNewFileState.Filename);
		}
	}
}
