/*
 * Unit tests for the utility layer: ConfigFile's typed XML settings, file and string helpers, date
 * and bit conversion, small collections, reflection checks, events raised on a new thread, error
 * logging, embedded resources and Win32 find data. ConfigFile values are read back through a new
 * ConfigFile on the same folder, so the checks cover what reached the file rather than what one
 * instance holds. Shared switches (ErrorLogger's fields, the thread culture and the current
 * directory) are set and then restored in finally blocks, since other tests depend on them.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Xml;
using DalleRex.CommonLib;
using Valmebex.Utilities;
using Valmebex.Win32;
using Xunit;

public class UtilitiesTests
{
	[Fact]
	public void ConfigFile_TypedValuesSurviveANewConfigFile()
	{
		string strFolder = TestEnv.NewFolder();
		ConfigFile objConfig = new ConfigFile(strFolder);
		// A slash makes a nested section: B is the single child node counted under A at the end.
		objConfig.SetByte("A/B", "byte", 7);
		objConfig.SetInteger("A/B", "int", -5);
		objConfig.SetDouble("A", "double", 1.5);
		objConfig.SetBoolean("A", "bool", true);
		objConfig.SetDate("A", "date", new DateTime(2020, 2, 3));
		objConfig.SetDateTime("A", "datetime", new DateTime(2020, 2, 3, 4, 5, 6));
		objConfig.SetTime("A", "time", new TimeSpan(1, 30, 0));
		objConfig.SetString("A", "string", "text");
		// The encrypted value reads back through GetString as other text and through Decrypt as
		// the original.
		objConfig.Encrypt("A", "secret", "password");
		XmlElement objElement = objConfig.CreateElement("Printer");
		objElement.SetAttribute("name", "PDF");
		// A whole element is stored and fetched back by its name.
		objConfig.SetXMLElement(objElement);

		ConfigFile objAgain = new ConfigFile(strFolder);
		Assert.Equal(Path.Combine(strFolder, System.Windows.Forms.Application.ProductName + ".settings.xml"), objAgain.FileName);
		Assert.Equal(7, objAgain.GetByte("A/B", "byte", 0));
		Assert.Equal(-5, objAgain.GetInteger("A/B", "int", 0));
		Assert.Equal(1.5, objAgain.GetDouble("A", "double", 0));
		Assert.True(objAgain.GetBoolean("A", "bool", false));
		// A value saved with SetDate comes back through GetDateTime at midnight.
		Assert.Equal(new DateTime(2020, 2, 3), objAgain.GetDateTime("A", "date", DateTime.MinValue));
		Assert.Equal(new DateTime(2020, 2, 3, 4, 5, 6), objAgain.GetDateTime("A", "datetime", DateTime.MinValue));
		Assert.Equal(new TimeSpan(1, 30, 0), objAgain.GetTime("A", "time", TimeSpan.Zero));
		Assert.Equal("text", objAgain.GetString("A", "string", ""));
		Assert.NotEqual("password", objAgain.GetString("A", "secret", ""));
		Assert.Equal("password", objAgain.Decrypt("A", "secret", ""));
		Assert.True(objAgain.SectionExists("A/B"));
		Assert.True(objAgain.AttributeExists("A", "double"));
		Assert.False(objAgain.AttributeExists("A", "none"));
		Assert.Equal(1, objAgain.GetXMLChildNodes("A").Count);
		Assert.Equal("PDF", objAgain.GetXMLElement("Printer").GetAttribute("name"));
	}

	[Fact]
	public void ConfigFile_DefaultsForMissingValuesAndUnreadableText()
	{
		ConfigFile objConfig = new ConfigFile(TestEnv.NewFolder());
		// Missing sections and attributes give the caller's default.
		Assert.Equal(3, objConfig.GetInteger("None", "int", 3));
		Assert.Equal(2.25, objConfig.GetDouble("None", "double", 2.25));
		Assert.Equal(new DateTime(2021, 1, 2, 3, 4, 5), objConfig.GetDateTime("None", "dt", new DateTime(2021, 1, 2, 3, 4, 5)));
		Assert.False(objConfig.SectionExists("None"));
		// A missing section gives null, not an empty list.
		Assert.Null(objConfig.GetXMLChildNodes("None"));
		Assert.Equal("fallback", objConfig.Decrypt("None", "secret", "fallback"));
		objConfig.SetString("A", "secret", "not base64!");
		// Text that cannot be decoded gives the default instead of throwing.
		Assert.Equal("fallback", objConfig.Decrypt("A", "secret", "fallback"));
		// The static Encrypt turns null into an empty string.
		Assert.Equal("", ConfigFile.Encrypt(null));
	}

	[Fact]
	public void ConfigFile_ValuesGoToTheConfigFilesOwnSection()
	{
		string strFolder = TestEnv.NewFolder();
		ConfigFile objConfig = new ConfigFile(false, ".xml", "Custom", "App", strFolder);
		objConfig.SetInteger("A", "int", 1);
		// Setting the same attribute twice leaves one node holding the latest value.
		objConfig.SetInteger("A", "int", 2);
		ConfigFile objAgain = new ConfigFile(false, ".xml", "Custom", "App", strFolder);
		Assert.Equal(2, objAgain.GetInteger("A", "int", 0));
		Assert.Single(objAgain.GetXMLChildNodes());

		// A second section in the same file lies under the first, not at the document's root.
		ConfigFile objOther = new ConfigFile(false, ".xml", "Settings", "App", strFolder);
		objOther.SetInteger("B", "int", 3);
		objOther.SetInteger("B", "int", 4);
		Assert.Equal(4, new ConfigFile(false, ".xml", "Settings", "App", strFolder).GetInteger("B", "int", 0));
		// objOther still sees one child, B, although Custom's A is in the same file.
		Assert.Single(objOther.GetXMLChildNodes());
	}

	[Fact]
	public void ConfigFile_NumbersAndDatesAreWrittenInvariantUnderAnyCulture()
	{
		string strFolder = TestEnv.NewFolder();
		System.Globalization.CultureInfo objCulture = Thread.CurrentThread.CurrentCulture;
		try
		{
			// de-DE writes 1.5 with a comma, so saving under it shows whether the stored text is
			// culture-independent.
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			new ConfigFile(strFolder).SetDouble("A", "double", 1.5);
			// de-DE writes dates with '.', which GetDateTime does not split on.
			new ConfigFile(strFolder).SetDateTime("A", "datetime", new DateTime(2020, 2, 3, 4, 5, 6));
			Assert.Equal(new DateTime(2020, 2, 3, 4, 5, 6), new ConfigFile(strFolder).GetDateTime("A", "datetime", DateTime.MinValue));
			Assert.Equal(new DateTime(2021, 1, 2), new ConfigFile(strFolder).GetDateTime("A", "none", new DateTime(2021, 1, 2)));
			// GetString returns the stored text unchanged, which shows the point was written.
			Assert.Equal("1.5", new ConfigFile(strFolder).GetString("A", "double", ""));
			Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
			// The same text read under the invariant culture parses to 1.5.
			Assert.Equal(1.5, new ConfigFile(strFolder).GetDouble("A", "double", 0));
		}
		finally
		{
			Thread.CurrentThread.CurrentCulture = objCulture;
		}
	}

	[Fact]
	public void FileUtilities_RecurseFolderSplitDirectoryAndNameDirectoryCopy()
	{
		string strFolder = TestEnv.NewFolder();
		Directory.CreateDirectory(Path.Combine(strFolder, "sub"));
		File.WriteAllText(Path.Combine(strFolder, "a.txt"), "a");
		File.WriteAllText(Path.Combine(strFolder, "sub", "b.txt"), "b");
		File.WriteAllText(Path.Combine(strFolder, "sub", "c.log"), "c");

		ArrayList alVisited = new ArrayList();
		// The delegate is called for each file, and subfolders are walked too; when every call
		// returns null, the result is null.
		Assert.Null(FileUtilities.RecurseFolder(delegate(FileInfo fi, object o) { alVisited.Add(fi.Name); return null; }, new DirectoryInfo(strFolder), null));
		alVisited.Sort();
		Assert.Equal(new object[] { "a.txt", "b.txt", "c.log" }, alVisited.ToArray());

		// A name pattern holds in the subfolders too.
		alVisited.Clear();
		FileUtilities.RecurseFolder(delegate(FileInfo fi, object o) { alVisited.Add(fi.Name); return null; }, new string[] { Path.Combine(strFolder, "*.txt") }, null);
		alVisited.Sort();
		Assert.Equal(new object[] { "a.txt", "b.txt" }, alVisited.ToArray());

		// No patterns: every file below the current directory.
		alVisited.Clear();
		string strCurrent = Environment.CurrentDirectory;
		try
		{
			Environment.CurrentDirectory = strFolder;
			// The cast picks the string[] overload for a null argument.
			FileUtilities.RecurseFolder(delegate(FileInfo fi, object o) { alVisited.Add(fi.Name); return null; }, (string[])null, null);
		}
		finally
		{
			Environment.CurrentDirectory = strCurrent;
		}
		Assert.Equal(3, alVisited.Count);

		// The first non-null answer stops the search.
		int iCalls = 0;
		FileInfo objFound = FileUtilities.RecurseFolder(delegate(FileInfo fi, object o) { iCalls++; return fi; }, new DirectoryInfo(strFolder), null);
		// The search stops at the first non-null answer and returns that FileInfo; one call shows
		// that no other file was visited.
		Assert.Equal(1, iCalls);
		Assert.NotNull(objFound);

		alVisited.Clear();
		// With false as the last argument, only the top folder is visited.
		FileUtilities.RecurseFolder(delegate(FileInfo fi, object o) { alVisited.Add(fi.Name); return null; }, new DirectoryInfo(strFolder), null, false);
		Assert.Equal(new object[] { "a.txt" }, alVisited.ToArray());

		string strDirectory = "", strName = "";
		FileUtilities.SplitDirectoryAndName(Path.Combine(strFolder, "*.txt"), ref strDirectory, ref strName);
		Assert.Equal(strFolder, strDirectory);
		Assert.Equal("*.txt", strName);
		FileUtilities.SplitDirectoryAndName(Path.Combine(strFolder, "a.txt"), ref strDirectory, ref strName);
		// The path is split at its last separator, whether the name holds wildcards or not, and
		// both parts come back through ref.
		Assert.Equal("a.txt", strName);

		string strTarget = TestEnv.NewFolder();
		FileUtilities.DirectoryCopy(strFolder, strTarget);
		// The source folder itself is copied into the target, so its name appears below strTarget.
		Assert.Equal("b", File.ReadAllText(Path.Combine(strTarget, Path.GetFileName(strFolder), "sub", "b.txt")));
	}

	[Fact]
	public void StringUtilities_EscapeUnescapeRemoveIllegalAndLiterals()
	{
		// ':' becomes %3A, a newline %0A and '%' %25 (two upper-case hex digits of the code), and
		// Unescape reverses this.
		Assert.Equal("a%3Ab%0A%2541", StringUtilities.Escape("a:b\n%41"));
		Assert.Equal("a:b\n%41", StringUtilities.Unescape("a%3Ab%0A%2541"));
		// A doubled %% also unescapes to a single %.
		Assert.Equal("a%b", StringUtilities.Unescape("a%%b"));
		// The characters < > | : are removed, while the tab is kept.
		Assert.Equal("abc\t", StringUtilities.RemoveIllegalCharacterrs("a<b>|c:\t"));
		// \t and \n become a tab and a newline; \d is not an escape and is left as it is.
		Assert.Equal("a\tb\nc\\d", StringUtilities.ConvertLiteralToRegular("a\\tb\\nc\\d"));
	}

	[Fact]
	public void DateTimeUtilities_RoundDownAndTimeT()
	{
		DateTime dt = new DateTime(2024, 5, 16, 10, 7, 45, 500);	// a Thursday
		Assert.Equal(new DateTime(2024, 5, 16, 10, 5, 0), DateTimeUtilities.RoundDateTimeDown(dt, TimeSpan.FromMinutes(5)));
		Assert.Equal(new DateTime(2024, 5, 16), DateTimeUtilities.RoundDateTimeDown(dt, TimeSpan.FromDays(1)));
		Assert.Equal(new DateTime(2024, 5, 13), DateTimeUtilities.RoundDateTimeDown(dt, TimeSpan.FromDays(7)));
		// A Sunday goes back six days, so weeks start on Monday.
		Assert.Equal(new DateTime(2024, 5, 13), DateTimeUtilities.RoundDateTimeDown(new DateTime(2024, 5, 19, 10, 0, 0), TimeSpan.FromDays(7)));	// a Sunday
		Assert.Equal(new DateTime(2024, 5, 1), DateTimeUtilities.RoundDateTimeDown(dt, TimeSpan.FromDays(30)));
		// From 10:07:45.5, five minutes rounds to 10:05 and one day to midnight; seven days goes
		// back to Monday, thirty to the month's first day and 365 to the year's first day, so the
		// long spans follow calendar units rather than fixed lengths.
		Assert.Equal(new DateTime(2024, 1, 1), DateTimeUtilities.RoundDateTimeDown(dt, TimeSpan.FromDays(365)));

		// 86400 seconds is one day after the Unix epoch.
		Assert.Equal(new DateTime(1970, 1, 2), DateTimeUtilities.GetDateTimeFromTimeT(86400));
		Assert.Equal(new DateTime(0), DateTimeUtilities.GetDateTimeFromTimeT(86400, 1));
		Assert.Equal(86400u, DateTimeUtilities.GetTimeTFromDateTime(new DateTime(1970, 1, 2)));
	}

	/// <summary>
	/// Three four-byte fields, 12 bytes, used to check copying a struct to bytes and back.
	/// </summary>
	public struct Record
	{
		public int Signed;
		public uint Unsigned;
		public float Single;
	}

	[Fact]
	public void BitConverterEx_ObjectBytesAndBitFields()
	{
		object objRecord = new Record { Signed = -2, Unsigned = 7, Single = 1.5f };
		byte[] arBytes = new byte[12];
		Assert.Equal(12, BitConverterEx.GetBytes(ref objRecord, arBytes, 0));
		object objCopy = new Record();
		// Both calls return the byte count, 12 for Record; the boxed values go through ref object.
		Assert.Equal(12, BitConverterEx.ToObject(arBytes, 0, ref objCopy));
		Assert.Equal(objRecord, objCopy);

		uint iValue = 0;
		// The arguments are: value, first bit, bit count, new value. Setting bit 3 gives 8.
		BitConverterEx.SetBitFlag(ref iValue, 3, 1, 1);
		Assert.Equal(8u, iValue);
		Assert.Equal(1, BitConverterEx.GetBitField(BitConverter.GetBytes(iValue), 3, 1, false, 0));
		BitConverterEx.SetBitFlag(ref iValue, 0, 1, 1);
		Assert.Equal(9u, iValue);
		int iSigned = 0xFF;
		BitConverterEx.SetBitFlag(ref iSigned, 4, 4, 2);	// clears bits 4 to 7 first
		// 0xFF with bits 4 to 7 cleared is 0x0F; 2 moved up four bits adds 0x20, giving 0x2F.
		Assert.Equal(0x2F, iSigned);
		iSigned = 0;
		BitConverterEx.SetBitFlag(ref iSigned, 31, 1, 1);	// the sign bit
		Assert.Equal(int.MinValue, iSigned);
		iSigned = -1;
		BitConverterEx.SetBitFlag(ref iSigned, 0, 1, 0);
		// Clearing bit 0 of -1 gives -2, so negative values work.
		Assert.Equal(-2, iSigned);

		// Bits 1 to 3 hold 111: 7 unsigned, -1 signed; bit 9 lies in the next byte.
		Assert.Equal(7, BitConverterEx.GetBitField(new byte[] { 0x0E }, 1, 3, false, 0));
		Assert.Equal(-1, BitConverterEx.GetBitField(new byte[] { 0x0E }, 1, 3, true, 0));
		Assert.Equal(1, BitConverterEx.GetBitField(new byte[] { 0x00, 0x02 }, 9, 1, false, 0));
		// More than 32 bits is refused with a plain Exception.
		Assert.Throws<Exception>(() => BitConverterEx.GetBitField(arBytes, 0, 33, false, 0));
	}

	[Fact]
	public void Sort_QuickSortOrdersComparablesAndRefusesOthers()
	{
		ArrayList alValues = new ArrayList(new object[] { 5, 3, 8, 1, 3 });
		// Sorts in place and keeps duplicates.
		Sort.QuickSort(alValues);
		Assert.Equal(new object[] { 1, 3, 3, 5, 8 }, alValues.ToArray());
		// A plain object, which has no ordering, makes it throw a plain Exception.
		Assert.Throws<Exception>(() => Sort.QuickSort(new ArrayList(new object[] { new object() })));
	}

	[Fact]
	public void GenericDictionary_StringKeysWithMaximumLength()
	{
		// The argument is the longest key allowed: "abc" fits and a fourth character is refused.
		GenericDictionary objDictionary = new GenericDictionary(3);
		objDictionary.Add("abc", 1);
		objDictionary["abc"] = 2;
		Assert.Equal(2, objDictionary["abc"]);
		Assert.True(objDictionary.ContainsKey("abc"));
		Assert.Throws<ArgumentException>(() => objDictionary.Add("abcd", 1));
		// Through IDictionary, a key that is not a string is refused with ArgumentException.
		Assert.Throws<ArgumentException>(() => ((IDictionary)objDictionary).Add(1, 1));
		objDictionary.Remove("abc");
		Assert.Empty(objDictionary);
		// Without a limit, a 100-character key is accepted.
		new GenericDictionary().Add(new string('x', 100), 1);
	}

	/// <summary>
	/// Records each hook call as text so that the order can be asserted; OnValidate refuses a null
	/// key.
	/// </summary>
	class HookedDictionary : WinCEDictionaryBase
	{
		public ArrayList Hooks = new ArrayList();
		protected override void OnInsert(object key, object value) { Hooks.Add("insert " + key); }
		protected override void OnSet(object key, object oldValue, object newValue) { Hooks.Add("set " + key + " " + oldValue + ">" + newValue); }
		protected override void OnRemove(object key, object value) { Hooks.Add("remove " + key); }
		protected override void OnValidate(object key, object value) { if (key == null) throw new ArgumentNullException("key"); }
		protected override void OnClear() { Hooks.Add("clear"); }
	}

	[Fact]
	public void WinCEDictionaryBase_CallsTheSubclassHooks()
	{
		HookedDictionary objHooked = new HookedDictionary();
		IDictionary objDictionary = objHooked;
		objDictionary.Add("a", 1);
		objDictionary.Add("b", 2);
		objDictionary["a"] = 3;
		// The indexer calls only OnSet, also for a new key, where the old value shows as empty;
		// OnInsert is not called.
		objDictionary["missing"] = 4;	// added
		Assert.Equal(3, objDictionary["a"]);
		Assert.Equal(4, objDictionary["missing"]);
		// Setting a moved it after b, so the keys come back as b, a, missing.
		Assert.Equal(new object[] { "b", "a", "missing" }, new ArrayList(objDictionary.Keys).ToArray());
		objDictionary.Remove("b");
		Assert.False(objDictionary.Contains("b"));
		// The ArgumentNullException from OnValidate comes out of Add unchanged.
		Assert.Throws<ArgumentNullException>(() => objDictionary.Add(null, 1));
		object[] arEntries = new object[2];
		objDictionary.CopyTo(arEntries, 0);
		Assert.Equal(new DictionaryEntry("a", 3), arEntries[0]);
		// CopyTo writes DictionaryEntry values in key order, and a negative index throws
		// ArgumentOutOfRangeException.
		Assert.Throws<ArgumentOutOfRangeException>(() => objDictionary.CopyTo(arEntries, -1));
		objDictionary.Clear();
		Assert.Empty(objDictionary);
		// Remove calls OnRemove, and Clear calls OnClear once.
		Assert.Equal(new object[] { "insert a", "insert b", "set a 1>3", "set missing >4", "remove b", "clear" }, objHooked.Hooks.ToArray());
	}

	[Fact]
	public void ReflectionUtilities_SupportsInterfaceByFullName()
	{
		Assert.True(ReflectionUtilities.DoesObjectSupportInterface(new MemoryStream(), "system.idisposable"));
		// Interfaces are matched by full name, ignoring case; the short name alone does not match.
		Assert.False(ReflectionUtilities.DoesObjectSupportInterface(new MemoryStream(), "IDisposable"));
		Assert.True(ReflectionUtilities.DoesTypeSupportInterface(typeof(ArrayList), typeof(IList)));
		// A null type gives false instead of throwing.
		Assert.False(ReflectionUtilities.DoesTypeSupportInterface(null, "System.IDisposable"));
	}

	[Fact]
	public void EventTriggerThread_RaisesTheEventOnANewThread()
	{
		ManualResetEvent objDone = new ManualResetEvent(false);
		int iThread = 0;
		object objSender = null;
		// The handler sets an event because it runs on another thread; the wait lets the test read
		// that thread's id.
		EventHandler objHandler = delegate(object sender, EventArgs e) { iThread = Thread.CurrentThread.ManagedThreadId; objSender = sender; objDone.Set(); };
		EventTriggerThread.Trigger(objHandler, this, EventArgs.Empty);
		Assert.True(objDone.WaitOne(10000));
		Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, iThread);
		Assert.Same(this, objSender);
		// A null handler is accepted without an exception.
		EventTriggerThread.Trigger(null, this, EventArgs.Empty);
	}

	[Fact]
	public void ErrorLogger_AppendsOnlyWhenWriteToDebugFileIsSet()
	{
		string strFile = Path.Combine(TestEnv.NewFolder(), "ErrorLog.txt");
		ErrorLogger.ERROR_LOG_FILENAME = strFile;
		ErrorLogger.LogError("not written");
		// With the flag off, nothing is written and the file is not even created.
		Assert.False(File.Exists(strFile));
		ErrorLogger.WRITE_TO_DEBUG_FILE = true;
		try
		{
			ErrorLogger.LogError("first");
			ErrorLogger.LogError("second");
		}
		finally
		{
			// Both fields are static, so the flag is reset in finally for other tests.
			ErrorLogger.WRITE_TO_DEBUG_FILE = false;
		}
		string[] arLines = File.ReadAllLines(strFile);
		Assert.Equal(2, arLines.Length);
		Assert.EndsWith(" - first", arLines[0]);
		// Each call appends one line that ends with " - " and the message.
		Assert.EndsWith(" - second", arLines[1]);
	}

	[Fact]
	public void ResourceManagerEx_StringsImagesAndIcons()
	{
		System.Reflection.Assembly objAssembly = typeof(ConfigFile).Assembly;
		ResourceManagerEx objResources = new ResourceManagerEx("DalleRex.CommonLib.Language", objAssembly);
		Assert.Equal("Print", objResources.GetString("srPrint"));
		// A missing string key gives an empty string, not null.
		Assert.Equal("", objResources.GetString("srMissing"));
		System.Drawing.Bitmap objImage = ResourceManagerEx.GetImage("Status", objAssembly, false);
		Assert.Equal(16, objImage.Width);
		Assert.NotNull(ResourceManagerEx.GetImage("Updating", objAssembly, true));
		Assert.Null(ResourceManagerEx.GetImage("Missing", objAssembly, true));
		// A missing image gives null, and so does NoStatus when fetched as an icon.
		Assert.Null(ResourceManagerEx.GetIcon("NoStatus", objAssembly));
		Assert.NotNull(ResourceManagerEx.GetImage("Upper", typeof(UtilitiesTests).Assembly, false));	// Tests.Images.Upper.PNG
	}

	[Fact]
	public void FindData_TakesItsFieldsFromWin32FindData()
	{
		// FILETIMEs count 100 ns from 1601: 1970-01-02 is 116445600000000000, high 0x19DB2A7, low 0xFFA84000.
		Win32API.Win32FindData objWin32 = new Win32API.Win32FindData();
		// The assertion below maps these flags to ReadOnly, Archive and Encrypted.
		objWin32.FileAttributes = 0x4021;
		objWin32.creationTime_lowDateTime = 0xFFA84000;
		objWin32.creationTime_highDateTime = 0x19DB2A7;
		// Only the low half is set: 600000000 units of 100 ns is 60 seconds, one minute after the
		// FILETIME start.
		objWin32.lastWriteTime_lowDateTime = 600000000;
		objWin32.nFileSizeLow = 0x12345;
		objWin32.nFileSizeHigh = 1;
		objWin32.fileName = "a.txt";
		FindData objFindData = new FindData(objWin32);
		Assert.Equal(Valmebex.Win32.FileAttributes.ReadOnly | Valmebex.Win32.FileAttributes.Archive | Valmebex.Win32.FileAttributes.Encrypted, objFindData.FileAttributes);
		Assert.Equal(new DateTime(1970, 1, 2), objFindData.dtCreation);
		// An all-zero last-access time gives the FILETIME start rather than an error.
		Assert.Equal(new DateTime(1601, 1, 1), objFindData.dtLastAccess);
		Assert.Equal(new DateTime(1601, 1, 1, 0, 1, 0), objFindData.dtLastWrite);
		// The size joins the two halves: a high part of 1 puts 0x1 above the low 0x12345.
		Assert.Equal(0x100012345ul, objFindData.FileSize);
		Assert.Equal("a.txt", objFindData.FileName);
	}
}
