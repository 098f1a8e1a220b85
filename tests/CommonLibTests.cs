/*
 * Exercises the library's log, settings singleton, timeout flag, dialing-code table and folder
 * watchers, each test working in a fresh folder from TestEnv.NewFolder. ApplicationLog is one
 * shared instance for the whole process, so the log tests repoint Location and detach their
 * handlers in finally blocks; otherwise a later test would inherit this test's folder or handlers.
 * Work that finishes on other threads is awaited by polling a condition with TestEnv.Pump or
 * SpinWait.SpinUntil, each with a limit, so a result that never comes fails an assertion instead
 * of hanging.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using DalleRex.CommonLib;
using Xunit;

public class CommonLibTests
{
	[Fact]
	public void ApplicationLog_WritesDatedFilesRaisesEventsAndPurges()
	{
		// Seven old logs get creation times from ten to four days back, which gives the purge a
		// known age order: old0 is the oldest and old6 the newest.
		string strFolder = TestEnv.NewFolder();
		for (int i = 0; i < 7; i++)
		{
			string strOld = Path.Combine(strFolder, "old" + i + ".log");
			File.WriteAllText(strOld, "");
			File.SetCreationTime(strOld, DateTime.Now.AddDays(i - 10));
		}
		ApplicationLog objLog = ApplicationLog.Instance;
		objLog.Location = strFolder;
		// Seven old files, today's new one and a limit of five: the two oldest, old0 and old1, are
		// the ones expected to go.
		objLog.MaxLogFiles = 5;
		// Wrapped with ArrayList.Synchronized because the handler and the assertions may run on
		// different threads.
		ArrayList alArrived = ArrayList.Synchronized(new ArrayList());
		ApplicationLog.NewMessageArrivedDel objHandler = delegate(string type, DateTime time, string message) { alArrived.Add(type + ":" + message); };
		objLog.NewMessageArrived += objHandler;
		try
		{
			objLog.Message(DateTime.Now, "Info", "first");
			objLog.Error("second");
			// Writing goes through a background writer (the m_MsgThread read in the next test), so
			// the test waits until both lines can be read back through MessageList(-1).
			Assert.True(TestEnv.Pump(() => objLog.MessageList(-1).Count == 2));
		}
		finally
		{
			// Detached in finally because the log is shared with later tests, which would
			// otherwise keep adding to this list.
			objLog.NewMessageArrived -= objHandler;
		}
		// Events arrive in call order, with the type first and the text after it.
		Assert.Equal(new object[] { "Info:first", "Error:second" }, alArrived.ToArray());
		ArrayList alLines = objLog.MessageList(1);
		Assert.Single(alLines);
		// MessageList(1) returns just the last line, and that line's tab-separated fields end with
		// the type and the text.
		Assert.EndsWith("\tError\tsecond", (string)alLines[0]);
		// Today's file name comes from ToLongDateString, so it follows the current culture.
		Assert.True(File.Exists(Path.Combine(strFolder, DateTime.Now.ToLongDateString() + ".log")));
		// The excess goes: the five newest old files stay beside today's.
		Assert.Equal(6, Directory.GetFiles(strFolder, "*.log").Length);
		Assert.False(File.Exists(Path.Combine(strFolder, "old1.log")));
		Assert.True(File.Exists(Path.Combine(strFolder, "old2.log")));
	}

	[Fact]
	public void ApplicationLog_AFileThatCannotBeOpenedEndsTheWriter()
	{
		string strFolder = TestEnv.NewFolder();
		// A directory with exactly the name of today's log file means that file cannot be opened
		// for writing.
		Directory.CreateDirectory(Path.Combine(strFolder, DateTime.Now.ToLongDateString() + ".log"));
		ApplicationLog objLog = ApplicationLog.Instance;
		objLog.Location = strFolder;
		// The writer thread is read by reflection; the field turning null is how the test sees the
		// writer end.
		System.Reflection.FieldInfo objThread = typeof(ApplicationLog).GetField("m_MsgThread", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		try
		{
			objLog.Error("lost");
			Assert.True(TestEnv.Pump(() => objThread.GetValue(objLog) == null, 10));
		}
		finally
		{
			// Repointing the shared log at an empty folder in finally keeps later tests away from
			// the blocking directory.
			objLog.Location = TestEnv.NewFolder();
		}
		// The lock is free again, so the next message is written.
		objLog.Error("kept");
		// A count of one shows that only "kept" reached the new folder's log.
		Assert.True(TestEnv.Pump(() => objLog.MessageList(-1).Count == 1));
	}

	[Fact]
	public void SystemSettings_IsOneInstanceForTheApplication()
	{
		SystemSettings.Instance.Application = SystemSettings.AppType.DalleRexSMS;
		Assert.Same(SystemSettings.Instance, SystemSettings.Instance);
		Assert.Equal(SystemSettings.AppType.DalleRexSMS, SystemSettings.Instance.Application);
		// Pins the enum's numeric value, so reordering AppType fails here.
		Assert.Equal(3, (int)SystemSettings.AppType.DalleRexSMS);
	}

	[Fact]
	public void TimeoutFlag_IsReachedAfterItsIntervalAndRestarts()
	{
		// The flag starts counting when it is constructed: Reached is false at first, turns true
		// once the interval passes, and Started is then false.
		using (TimeoutFlag objFlag = new TimeoutFlag(100))
		{
			Assert.Equal(100, objFlag.Interval);
			Assert.False(objFlag.Reached);
			Assert.True(SpinWait.SpinUntil(() => objFlag.Reached, 10000));
			Assert.False(objFlag.Started);
			objFlag.Interval = 200;
			// Setting Started again after changing Interval restarts the count, so Reached drops
			// back to false.
			objFlag.Started = true;
			Assert.False(objFlag.Reached);
			Assert.True(SpinWait.SpinUntil(() => objFlag.Reached, 10000));
		}
		// Built without an interval, the flag reads as reached until it is started, and is not
		// reached straight after Started is set.
		TimeoutFlag objInfinite = new TimeoutFlag();
		Assert.True(objInfinite.Reached);
		objInfinite.Started = true;
		Assert.False(objInfinite.Reached);
	}

	[Fact]
	public void DialingCodes_LoadsSortedCountriesAndFindsCodes()
	{
		DialingCodes objCodes = new DialingCodes();
		DialingCode[] arCodes = objCodes.AvailableCodes;
		// Expects one DialingCode for each Countries value, ordered by ToString text under the
		// current culture's string comparison.
		Assert.Equal(Enum.GetValues(typeof(DialingCodes.Countries)).Length, arCodes.Length);
		for (int i = 1; i < arCodes.Length; i++)
			Assert.True(string.Compare(arCodes[i - 1].ToString(), arCodes[i].ToString()) <= 0, arCodes[i - 1] + " > " + arCodes[i]);
		Assert.Equal("Afghanistan", arCodes[0].ToString());

		DialingCode objUK = objCodes.GetDialingCode("44");
		Assert.Equal("United Kingdom", objUK.ToString());
		// GetDialingCode accepts either the numeric code or the enum member name, and both lookups
		// return the same instance.
		Assert.Same(objUK, objCodes.GetDialingCode("United_Kingdom"));
		Assert.Equal("0", objUK.NDD);
		Assert.Equal("00", objUK.IDD);
		// Display text turns the enum name round and drops the underscore.
		Assert.Equal("South Korea", objCodes.GetDialingCode("Korea_South").ToString());
		// An empty string gives the first entry in sorted order.
		Assert.Same(arCodes[0], objCodes.GetDialingCode(""));
		Assert.Null(objCodes.GetDialingCode("99999"));
		// An unknown code gives null, and so does a name in the wrong case: name lookup is
		// case-sensitive.
		Assert.Null(objCodes.GetDialingCode("united_kingdom"));
	}

	[Fact]
	public void FileWatchItem_RaisesNewFileArrivedForListedExtensions()
	{
		string strFolder = TestEnv.NewFolder();
		File.WriteAllText(Path.Combine(strFolder, "existing.log"), "");
		File.WriteAllText(Path.Combine(strFolder, "existing.txt"), "");
		using (FileWatchItem objWatch = new FileWatchItem())
		{
			objWatch.Path = strFolder;
			// Several patterns go into one string, separated by semicolons.
			objWatch.Filters = "*.txt;*.csv";
			ArrayList alArrived = ArrayList.Synchronized(new ArrayList());
			objWatch.NewFileArrived += delegate(object sender, string filename) { alArrived.Add(Path.GetFileName(filename)); };
			// Before Started is set, ExistingFiles reports only the files already there that match
			// the filters.
			objWatch.ExistingFiles();
			Assert.Equal(new object[] { "existing.txt" }, alArrived.ToArray());
			alArrived.Clear();

			// Once the watch starts, it meets a matching file, a non-matching one, a directory
			// whose name matches and an upper-case extension.
			objWatch.Started = true;
			File.WriteAllText(Path.Combine(strFolder, "a.txt"), "");
			File.WriteAllText(Path.Combine(strFolder, "b.log"), "");
			Directory.CreateDirectory(Path.Combine(strFolder, "dir.csv"));
			File.WriteAllText(Path.Combine(strFolder, "c.CSV"), "");
			Assert.True(SpinWait.SpinUntil(() => alArrived.Count >= 2, 20000));
			// The wait ends after two arrivals, and the half second after it gives a wrongly
			// reported b.log or dir.csv time to show up before the exact check.
			Thread.Sleep(500);
			alArrived.Sort();
			// Sorted because watcher events may come in any order; c.CSV counts, so extensions
			// match regardless of case, while the directory is not reported.
			Assert.Equal(new object[] { "a.txt", "c.CSV" }, alArrived.ToArray());
		}
	}

	[Fact]
	public void FileWatchItemPoll_ReportsMatchingFilesEachInterval()
	{
		string strFolder = Path.Combine(TestEnv.NewFolder(), "created");
		FileWatchItemPoll objPoll = new FileWatchItemPoll();
		objPoll.Path = strFolder;
		// Setting Path to a folder that does not exist creates it.
		Assert.True(Directory.Exists(strFolder));
		File.WriteAllText(Path.Combine(strFolder, "a.txt"), "");
		File.WriteAllText(Path.Combine(strFolder, "b.dat"), "");
		objPoll.Filters = "*.txt;*.csv";
		// Each scan reports a.txt again, so two arrivals of the same name show that scanning
		// repeats.
		objPoll.Interval = 100;
		ArrayList alArrived = ArrayList.Synchronized(new ArrayList());
		objPoll.NewFileArrived += delegate(object sender, string filename) { alArrived.Add(Path.GetFileName(filename)); };
		objPoll.Started = true;
		try
		{
			Assert.True(SpinWait.SpinUntil(() => alArrived.Count >= 2, 20000));
		}
		finally
		{
			// The same object is started again below after Dispose.
			objPoll.Dispose();
		}
		Assert.Equal("a.txt", alArrived[0]);
		Assert.Equal("a.txt", alArrived[1]);

		// A scan that fails, here on a deleted folder, is logged and the poller goes on.
		ArrayList alErrors = ArrayList.Synchronized(new ArrayList());
		ApplicationLog.NewMessageArrivedDel objHandler = delegate(string type, DateTime time, string message) { alErrors.Add(message); };
		ApplicationLog.Instance.NewMessageArrived += objHandler;
		Directory.Delete(strFolder, true);
		objPoll.Started = true;
		try
		{
			// Two errors are awaited to show that polling goes on after the first failed scan.
			Assert.True(SpinWait.SpinUntil(() => alErrors.Count >= 2, 20000));
		}
		finally
		{
			objPoll.Dispose();
			ApplicationLog.Instance.NewMessageArrived -= objHandler;
		}
		Assert.StartsWith("HuntFiles error", (string)alErrors[0]);
		Directory.CreateDirectory(strFolder);
		File.WriteAllText(Path.Combine(strFolder, "a.txt"), "");

		string strFile = Path.Combine(strFolder, "a.txt");
		// A path below a file cannot be created, so the setter throws a plain Exception whose
		// message names the path.
		Exception objError = Assert.Throws<Exception>(() => objPoll.Path = Path.Combine(strFile, "sub"));
		Assert.Equal("Path not found: " + Path.Combine(strFile, "sub"), objError.Message);
	}
}
