/*
 * Keeps application settings as attributes on elements below a named section element of an XML
 * document, stored in a .settings.xml file. The constructor resolves the file's location and moves
 * an older copy there when one exists. It then loads the document, or starts a new one, and stamps
 * application and version attributes on the section. Typed getters and setters go through
 * GetString and SetString, which address elements by XPath below the section. Every set saves the
 * whole file at once, and a static reader/writer lock shared by all instances guards each load and
 * save. Static Encrypt and Decrypt turn values into Base64 DES cipher text and back.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Security.Cryptography;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
namespace Valmebex.Utilities
{
	/// <summary>
	/// Manager XML config files.
	/// </summary>
	public class ConfigFile : System.MarshalByRefObject
	{
		/// <summary>
		/// Supplies the number format used by both GetDouble and SetDouble, so doubles are written
		/// and read back in the same format whatever the thread culture.
		/// </summary>
		private DalleRex.CommonLib.LanguageConversion lc = new DalleRex.CommonLib.LanguageConversion();
		/// <summary>
		/// Final location of the settings file, assigned at the end of the constructor. Every Load
		/// and Save uses it.
		/// </summary>
		readonly string m_FilePath = "";
		/// <summary>
		/// Name of the section element. Every XPath the getters and setters build starts with
		/// //m_strSectionName, so the first element of that name anywhere in the document is the
		/// one used.
		/// </summary>
		readonly string m_strSectionName = "";

		public string FileName
		{
			get { return m_FilePath; }
		}
		const string CONFIG_EXTENSION = ".settings.xml";
		const string CONFIG_SECTION = "Settings";
		const string DATE_FORMAT = "yyyy/MM/dd";	// Date format to use for reading / writing xml document

		#region Constructor

		/// <summary>
		/// Constructor - blank file, uses the assembly name instead for app name
		/// </summary>
		public ConfigFile() 
			: this(false)
		{ 
		}


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="a_strPath">Path</param>
		public ConfigFile(string a_strPath) 
			: this(false, CONFIG_EXTENSION, CONFIG_SECTION, Application.ProductName,a_strPath)
		{ 
		}


		/// <summary>
		/// Constructor - optionally store the config for the executing assembly
		/// </summary>
		public ConfigFile(bool bStoreConfigForAssembly) : this(bStoreConfigForAssembly, CONFIG_EXTENSION, CONFIG_SECTION, Application.ProductName,"")
		{ 
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="strExtension">File Extension</param>
		/// <param name="strSection">Section Name</param>
		/// <param name="strAppName">Application Name</param>
		protected ConfigFile(string strExtension, string strSection, string strAppName) : this(false, strExtension, strSection, strAppName,"")
		{ 
		}
		/// <summary>
		/// When true the target folder is named after the executing assembly, and SetXMLElement
		/// refuses to change the document.
		/// </summary>
		readonly bool m_bStoreConfigForAssembly;
		protected readonly XmlDocument m_objXMLDocument = new XmlDocument(); 
		/// <summary>
		/// The section element, found on load or created by the constructor. SetXMLElement replaces
		/// children below it, and the constructor stamps its attributes.
		/// </summary>
		protected readonly XmlElement m_objConfigXmlElement;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="bStoreConfigForAssembly">Config For Assembly</param>
		/// <param name="strExtension">File Extension</param>
		/// <param name="strSection">Section Name</param>
		/// <param name="strAppName">Application Name</param>
		/// <param name="a_strPath">Path</param>
		public ConfigFile(bool bStoreConfigForAssembly, string strExtension, string strSection, string strAppName ,string a_strPath)
		{
			string strDirectory = "";

			m_strSectionName = strSection;
			m_bStoreConfigForAssembly = bStoreConfigForAssembly;
			//Get Default Path
			strDirectory = a_strPath;
			// Without a custom path, the older file is looked for in the folder of the executing
			// assembly or of the entry executable.
			if(string.IsNullOrEmpty(strDirectory))
			{
				strDirectory	= Path.GetDirectoryName(bStoreConfigForAssembly ? Assembly.GetExecutingAssembly().Location : Application.ExecutablePath);
			}

			string strFileName = strAppName + strExtension;
			// The target folder is LocalApplicationData plus the executing or entry assembly name.
			// It is used only when no custom path is given.
			string strConfigFile = bStoreConfigForAssembly ?	Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Assembly.GetExecutingAssembly().GetName().Name):
															Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Assembly.GetEntryAssembly().GetName().Name);

			strDirectory = Path.Combine(strDirectory, strFileName);
			// Example: product Foo with no path gives a source of Foo.settings.xml beside the
			// executable and a target of Foo.settings.xml under LocalApplicationData\Foo. With a
			// custom path, both resolve to the same file in that folder, so the copy below is
			// skipped.
			strConfigFile = Path.Combine(string.IsNullOrEmpty(a_strPath) ? strConfigFile : a_strPath, strFileName);
			// Any failure while copying or moving files is ignored, and the instance then loads
			// whatever exists at the target.
			try
			{
				// Copies the file beside the executable only while the target does not exist, so
				// later edits at the target are never overwritten by it.
				if (File.Exists(strDirectory) && !File.Exists(strConfigFile))
				{
					if (!Directory.Exists(Path.GetDirectoryName(strConfigFile)))
					{
						Directory.CreateDirectory(Path.GetDirectoryName(strConfigFile));
					}
					File.Copy(strDirectory, strConfigFile);
				}

				// With a custom path, an older file named from that path plus the extension, if
				// present, overwrites the target and is then deleted.
				if(!string.IsNullOrEmpty(a_strPath))
				{
					string strOldFile =  Path.Combine(!string.IsNullOrEmpty(a_strPath) ? a_strPath : Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location), m_FilePath) + strExtension;
					if (File.Exists(strOldFile))
					{
						if (!Directory.Exists(Path.GetDirectoryName(strConfigFile)))
						{
							Directory.CreateDirectory(Path.GetDirectoryName(strConfigFile));
						}
						File.Copy(strOldFile, strConfigFile, true);
						File.Delete(strOldFile);
					}
				}
			}
			catch (Exception)
			{
				
			}

			// Set only after the file moves, so Load below and every later Save use the target
			// path.
			m_FilePath = strConfigFile;
			m_objXMLDocument = new XmlDocument();

			// Read xml document and save reference to root section, if not found create section
			if (Load())
			{
				// An existing file without the section gets one appended under its document
				// element.
				m_objConfigXmlElement = m_objXMLDocument.SelectSingleNode(string.Format("//{0}", strSection)) as XmlElement;
				if(m_objConfigXmlElement == null)
					m_objConfigXmlElement = m_objXMLDocument.DocumentElement.AppendChild(m_objXMLDocument.CreateElement(strSection)) as XmlElement;
			}
			else	// Add root node to new configuration file
				AddRootNode(ref m_objConfigXmlElement, strSection);

			// Attach meta-data to root
			XmlAttribute objXmlAttribute = m_objXMLDocument.CreateAttribute("application");
			objXmlAttribute.Value = strAppName;
			m_objConfigXmlElement.Attributes.Append(objXmlAttribute);

			objXmlAttribute = m_objXMLDocument.CreateAttribute("version");
			objXmlAttribute.Value = Application.ProductVersion;
			m_objConfigXmlElement.Attributes.Append(objXmlAttribute);
		}
		
		#endregion

		#region Protected Methods
	
		/// <summary>
		/// Add Root Node
		/// </summary>
		///<param name="objConfigXmlElement">configuration xml element</param>
		///<param name="strSection">section</param>
		private void AddRootNode(ref System.Xml.XmlElement objConfigXmlElement, string strSection)
		{
			// Makes the new element the document element. It runs only when Load returned false.
			objConfigXmlElement = m_objXMLDocument.CreateElement(strSection);
			m_objXMLDocument.AppendChild(objConfigXmlElement);
		}
		
		#region FileIO:Save/Load
		
		/// <summary>
		/// Saves the configuration file
		/// </summary>		
		private void Save()
		{
			string log = string.Empty; 
			try
			{
				// Waits up to ten seconds for the shared writer lock, so saves from any instance
				// in the process never overlap each other or a load.
				m_Lock.AcquireWriterLock(10000);

				// Ensure directory for file exists
				if (!Directory.Exists(Path.GetDirectoryName(m_FilePath)))
					Directory.CreateDirectory(Path.GetDirectoryName(m_FilePath));

				m_objXMLDocument.Save(m_FilePath);
			}
			catch (Exception ex)
			{
                // Failures are logged and not rethrown, so setters calling Save never report an
                // error to their caller.
                DalleRex.CommonLib.ApplicationLog.Instance.Error(ex);
				log = ex.Message;
			}
			finally
			{
				GC.Collect();
				// The lock is released before the message box appears, so the user's response
				// never keeps other instances waiting.
				m_Lock.ReleaseWriterLock();
				if(!string.IsNullOrEmpty(log))
					DalleRex.CommonLib.ModelessMessageBox.Show(log);
			}
		}
		/// <summary>
		/// Loads the configuration file
		/// </summary>		
		private bool Load()
		{
			// Returns true only when the file exists and parses.
			bool bReturn = false;
			try
			{
				m_Lock.AcquireReaderLock(10000);

				// Check if file exists before loading
				if (File.Exists(m_FilePath))
				{
					// No external resources referenced by the file are fetched while it loads.
					m_objXMLDocument.XmlResolver = null;
					m_objXMLDocument.Load(m_FilePath);
					bReturn = true;
				}
			}
			catch (XmlException)
			{
				// Malformed XML is treated like a missing file. Other exceptions pass to the
				// caller, here the constructor.
				bReturn = false;
			}
			finally
			{
				m_Lock.ReleaseReaderLock();
			}
			return bReturn;
		}


		#endregion	// FileIO:Save/Load

		#endregion	// Protected Methods

		#region Public Methods/Properties
		
		#region API (static)
		public static string UserApplicationData
		{
			get
			{
				// The folder is named after the entry assembly, not the product name, and is
				// created on first access. The two properties below follow the same pattern for
				// roaming and machine-wide data.
				string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Assembly.GetEntryAssembly().GetName().Name);
				if(!Directory.Exists(folder))
					Directory.CreateDirectory(folder);
				return folder;
			}
		}
		public static string RoamingUserApplicationData
		{
			get
			{
				string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Assembly.GetEntryAssembly().GetName().Name);
				if(!Directory.Exists(folder))
					Directory.CreateDirectory(folder);
				return folder;
			}
		}
		public static string CommonApplicationData
		{
			get
			{
				string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Assembly.GetEntryAssembly().GetName().Name);
				if(!Directory.Exists(folder))
					Directory.CreateDirectory(folder);
				return folder;
			}
		}
        /// <summary>
        /// Shared by both Encrypt and Decrypt. Changing either makes values already stored
        /// unreadable.
        /// </summary>
        static byte[] IV = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
        static byte[] key = ASCIIEncoding.UTF8.GetBytes("CHANGEME"); 
		/// <summary>
		/// Null and empty input both return an empty string. Otherwise the UTF-8 bytes are
		/// DES-encrypted with the static key and IV and returned as Base64. Any exception also
		/// yields an empty string.
		/// </summary>
		public static string Encrypt(string strText)
		{
			try
			{
                if (strText == null)
                    return string.Empty;
                if (strText == string.Empty)
                    return strText;

				byte[] byteIn = System.Text.UTF8Encoding.UTF8.GetBytes(strText);
			
				using (DESCryptoServiceProvider dSPn = new DESCryptoServiceProvider())
				using (MemoryStream mSIn = new MemoryStream())
				using (CryptoStream cSIn = new CryptoStream(mSIn,dSPn.CreateEncryptor(key, IV),CryptoStreamMode.Write))
				{
					cSIn.Write(byteIn,0,byteIn.Length);
					cSIn.FlushFinalBlock();
				
					return  Convert.ToBase64String(mSIn.ToArray());
				}
			}
			catch{}
			return "";
		}
		/// <summary>
		/// Reverses Encrypt. Invalid Base64, bad padding or any other failure yields an empty
		/// string, the same result as empty input, so callers cannot tell the two apart.
		/// </summary>
		public static string Decrypt(string strText)
		{
			try
			{
				byte[] byteTemp;
                if (strText == null)
                    return string.Empty;
                if (strText == string.Empty)
                    return strText;
				byteTemp = Convert.FromBase64String(strText);

				using (DESCryptoServiceProvider dSPn = new DESCryptoServiceProvider())
				using (MemoryStream mSIn = new MemoryStream())
				using (CryptoStream cSIn = new CryptoStream(mSIn,dSPn.CreateDecryptor(key,IV),CryptoStreamMode.Write))
				{
					cSIn.Write(byteTemp,0,byteTemp.Length);
					cSIn.FlushFinalBlock();
				
					return System.Text.UTF8Encoding.UTF8.GetString(mSIn.ToArray());
				}
			}
			catch{}
			return "";
		}
		#endregion	// API

		#region XmlElement/XmlNode/XmlAttribute

		/// <summary>
		/// GetXmlDocument
		/// </summary>
		public XmlDocument GetXmlDocument()
		{
			// Edits made through the returned document reach the file only when a later setter
			// calls Save.
			System.Xml.XmlElement root;
			return GetXmlDocument("", out root);
		}

		/// <summary>
		/// GetXmlDocument
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="objXmlElement">xml element</param>
		public XmlDocument GetXmlDocument(string strSection, out XmlElement objXmlElement)
		{
			// objXmlElement is the section element when strSection is null or empty. Otherwise it
			// is the first //Section/strSection match, or null if there is none.
			objXmlElement = m_objXMLDocument.SelectSingleNode(string.Format("//{0}{1}", m_strSectionName,(strSection != null && strSection.Length > 0 ? "/" + strSection:""))) as XmlElement;

			return m_objXMLDocument;
		}

		/// <summary>
		/// SectionExists
		/// </summary>
		///<param name="strSection">section</param>
		public bool SectionExists(string strSection)
		{
			// Checks for the element only; an element without attributes still counts.
			return this.GetXMLElement(strSection) != null;
		}

		/// <summary>
		/// AttributeExists
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		public bool AttributeExists(string strSection, string strAttributeDescription)
		{
			XmlElement xmlElement = this.GetXMLElement(strSection);
			return xmlElement != null && xmlElement.HasAttribute(strAttributeDescription);
		}

		/// <summary>
		/// Create xml element
		/// </summary>
		///<param name="strName">name</param>
		public XmlElement CreateElement(string strName)
		{
			return m_objXMLDocument.CreateElement(strName);
		}

		/// <summary>
		/// Create xml attributes
		/// </summary>
		///<param name="strName">name</param>
		public XmlAttribute CreateAttribute(string strName)
		{
			return m_objXMLDocument.CreateAttribute(strName);
		}


		#region Child Node handling

		/// <summary>
		/// GetXMLChildNodes
		/// </summary>
		public XmlNodeList GetXMLChildNodes()
		{
			return this.GetXMLChildNodes("");
		}

		/// <summary>
		/// GetXMLChildNodes
		/// </summary>
		///<param name="strSection">section</param>
		public XmlNodeList GetXMLChildNodes(string strSection)
		{
			System.Xml.XmlNodeList xmlNodeList = null;
            
			System.Xml.XmlElement xmlElement = null;
            
			// An empty strSection addresses the section itself. Returns null when the element is
			// missing, otherwise its live child list.
			string strXpath = string.Format("//{0}",m_strSectionName);
			if (strSection != "") 
				strXpath += string.Format("/{0}",strSection);

			xmlElement = m_objXMLDocument.SelectSingleNode(strXpath) as System.Xml.XmlElement;
            
			if (xmlElement != null)
				xmlNodeList = xmlElement.ChildNodes;
            
			return xmlNodeList;
		}

		#endregion	// Child Node Handling

		#endregion

		#region GetValue

		/// <summary>
		/// GetByte
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="bDefault">default value</param>
		public byte GetByte(string strSection, string strAttributeDescription,byte bDefault)
		{
			// A missing element or attribute gives the default. Stored text that does not parse
			// throws instead of falling back to the default.
			return Convert.ToByte(GetString(strSection, strAttributeDescription, bDefault.ToString()));
		}
		
		/// <summary>
		/// GetInteger
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="iDefault">default value</param>
		public int GetInteger(string strSection, string strAttributeDescription,int iDefault)
		{
			return Convert.ToInt32(GetString(strSection, strAttributeDescription, iDefault.ToString()));
		}


		/// <summary>
		/// GetDouble
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="dDefault">default value</param>
		public double GetDouble(string strSection, string strAttributeDescription,double dDefault)
		{
			// The default is formatted with lc's number format, so stored and default text parse
			// the same way.
			return Convert.ToDouble(GetString(strSection, strAttributeDescription, dDefault.ToString(this.lc.NumberFormat)),this.lc.NumberFormat);
		}


		/// <summary>
		/// GetBoolean
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="bDefault">default value</param>
		public bool GetBoolean(string strSection, string strAttributeDescription, bool bDefault)
		{
			return Convert.ToBoolean(GetString(strSection, strAttributeDescription, bDefault.ToString()));
		}


		/// <summary>
		/// GetDateTime
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="dtDefault">default value</param>
		public DateTime GetDateTime(string strSection, string strAttributeDescription, DateTime dtDefault)
		{
			// Accepts both formats the setters write: the date alone from SetDate, or date and
			// time from SetDateTime, separated by a space.
			string[] strTemp = GetString(strSection, strAttributeDescription, dtDefault.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture)).Trim().Split(' ');
			// The time splits on ':' and '.', so 14:07:09.5 gives 14, 07, 09 and 5. The fourth
			// piece is ignored.
			string[] strDate = strTemp[0].Split('/'), strTime = strTemp.Length > 1 ? strTemp[1].Split(':', '.') : new string[0];
			DateTime dt = new DateTime(Int32.Parse(strDate[0]), Int32.Parse(strDate[1]), Int32.Parse(strDate[2]));
			// With only hours and minutes the seconds are zero; with a date alone the result is
			// midnight.
			TimeSpan tsTime = strTime.Length != 0 ? new TimeSpan(0, Int32.Parse(strTime[0]), Int32.Parse(strTime[1]), strTime.Length > 2 ? Int32.Parse(strTime[2]) : 0) : TimeSpan.FromSeconds(0);
			return dt.Add(tsTime);			
		}


	
		/// <summary>
		/// GetTime
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="tsDefault">default value</param>
		public TimeSpan GetTime(string strSection, string strAttributeDescription, TimeSpan tsDefault)
		{
			// Parses the text that TimeSpan.ToString writes in SetTime.
			return System.TimeSpan.Parse(GetString(strSection, strAttributeDescription, tsDefault.ToString()).Trim());
		}


		/// <summary>
		/// GetString
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="strDefault">default value</param>
		public string GetString(string strSection, string strAttributeDescription, string strDefault)
		{
			// Every typed getter reads through here.
			string strReturn = strDefault;
			System.Xml.XmlElement xmlElement = this.GetXMLElement(strSection);
			if (xmlElement != null && xmlElement.HasAttribute(strAttributeDescription)) 
				strReturn = xmlElement.GetAttribute(strAttributeDescription);
			return strReturn;
		}


		#region Encrypt & Decrypt Methods

		/// <summary>
		/// Encrypt
		/// </summary>
		public void Encrypt(string strSection, string strDescrip, string strValue)
		{
			// Stores the Base64 cipher text and saves. Null and empty values are stored as empty.
			string strReturn = Encrypt(strValue);
			this.SetString(strSection, strDescrip, strReturn);
		}


		/// <summary>
		/// Decrypt
		/// </summary>
		public string Decrypt(string strSection, string strDescrip, string strDefault)
		{	
			string strRet = this.GetString(strSection, strDescrip, "");
			// An absent or empty attribute returns strDefault, and so does a failed decryption
			// below.
			if (strRet.Length == 0) return strDefault;

			strRet = Decrypt(strRet);
			return (strRet.Length > 0) ? strRet: strDefault;
		}
		#endregion

		/// <summary>
		/// GetXMLElement
		/// </summary>
		/// <returns>parameter xml element</returns>
		///<param name="strSection">section</param>
		public System.Xml.XmlElement GetXMLElement(string strSection)
		{
			// strSection may be a nested path such as Window/Main. The first match anywhere below
			// any element with the section's name wins.
			return m_objXMLDocument.SelectSingleNode(string.Format("//{0}/{1}",m_strSectionName,strSection)) as System.Xml.XmlElement;
		}


		#endregion
		#region SetValue

		/// <summary>
		/// SetByte
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="bValue">byte value</param>
		public void SetByte(string strSection, string strAttributeDescription,Byte bValue)
		{
			// SetByte, SetBoolean and SetInteger format with the current culture, which is what
			// the matching getters' Convert calls parse with.
			this.SetString(strSection, strAttributeDescription, bValue.ToString());
		}

		/// <summary>
		/// SetDouble
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="dValue">double value</param>
		public void SetDouble(string strSection, string strAttributeDescription, double dValue)
		{
			this.SetString(strSection, strAttributeDescription, dValue.ToString(this.lc.NumberFormat));
		}


		/// <summary>
		/// SetBoolean
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="bValue">bool value</param>
		public void SetBoolean(string strSection, string strAttributeDescription, bool bValue)
		{
			this.SetString(strSection, strAttributeDescription, bValue.ToString());
		}


		/// <summary>
		/// SetTime
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="tsValue">timespan value</param>
		public void SetTime(string strSection, string strAttributeDescription, TimeSpan tsValue)
		{
			this.SetString(strSection, strAttributeDescription, tsValue.ToString());
		}


		/// <summary>
		/// SetDate
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="dtValue">datetime value</param>
		public void SetDate(string strSection, string strAttributeDescription, DateTime dtValue)
		{
			// Writes the date only, which GetDateTime reads back as midnight.
			this.SetString(strSection, strAttributeDescription, dtValue.ToString(DATE_FORMAT, CultureInfo.InvariantCulture)); 
		}

		/// <summary>
		/// SetDateTime
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="dtValue">datetime value</param>
		public void SetDateTime(string strSection, string strAttributeDescription, DateTime dtValue)
		{
			this.SetString(strSection, strAttributeDescription, dtValue.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture)); 
		}
	
		/// <summary>
		/// SetInteger
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="iValue">integer value</param>
		public void SetInteger(string strSection, string strAttributeDescription, int iValue)
		{
			this.SetString(strSection, strAttributeDescription, iValue.ToString());
		}


		/// <summary>
		/// SetString
		/// </summary>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="strValue">string value</param>
		public void SetString(string strSection, string strAttributeDescription, string strValue)
		{
			// Places the element below this instance's section element.
			this.SetString(m_strSectionName, strSection, strAttributeDescription, strValue);
		}

		/// <summary>
		/// SetString
		/// </summary>
		///<param name="strRoot">section</param>
		///<param name="strSection">section</param>
		///<param name="strAttributeDescription">attribute description</param>
		///<param name="strValue">string value</param>
		public void SetString(string strRoot, string strSection, string strAttributeDescription, string strValue)
		{
			System.Xml.XmlElement xmlElement = m_objXMLDocument.SelectSingleNode(string.Format("//{0}/{1}", strRoot, strSection)) as System.Xml.XmlElement;

			// Example: for Window/Main with neither present, Window is created under the section
			// first and then Main under Window.
			if (xmlElement == null)
			{
				// xmlelement doesn't exist- create it under the root section, which need not be
				// the document element
				XmlElement parentNode = m_objXMLDocument.SelectSingleNode(string.Format("//{0}", strRoot)) as System.Xml.XmlElement;

				// create element path recursively
                string[] arrSection = strSection.Split('/');
				string strXpath = string.Format("//{0}", strRoot);
				foreach (string section in arrSection)
				{
					strXpath += "/" + section;
					xmlElement = m_objXMLDocument.SelectSingleNode(strXpath) as System.Xml.XmlElement;
					// If strRoot is not found, nothing is created, xmlElement stays null and the
					// value is not written or saved.
					if (parentNode != null)
					{
						if (xmlElement == null) xmlElement = parentNode.AppendChild(m_objXMLDocument.CreateElement(section)) as System.Xml.XmlElement;
						parentNode = xmlElement;
					}
				}
            
			}
            
			if (xmlElement != null)
			{
				// Appending replaces an existing attribute of the same name, so setting a value
				// again overwrites it.
				System.Xml.XmlAttribute xmlAttribute = m_objXMLDocument.CreateAttribute(strAttributeDescription);
				xmlAttribute.Value = strValue;
				xmlElement.Attributes.Append(xmlAttribute);
				// Each set writes the whole document to disk immediately.
				this.Save();
			}
		}

		/// <summary>
		/// SetXMLElement
		/// </summary>
		///<param name="objXmlElement">XmlElement value</param>
		public void SetXMLElement(XmlElement objXmlElement)
		{
			// Replaces the section's first child that has objXmlElement's name, or adds the
			// element if none matches, then saves. The element must come from this document, e.g.
			// through CreateElement, or AppendChild throws.
			if (!m_bStoreConfigForAssembly)
			{
				XmlElement tempXmlElement = m_objConfigXmlElement.SelectSingleNode(objXmlElement.Name) as XmlElement;
			
				if (tempXmlElement != null)
					tempXmlElement = m_objConfigXmlElement.RemoveChild(tempXmlElement) as XmlElement;
				if (objXmlElement != null)
					m_objConfigXmlElement.AppendChild(objXmlElement);
			
				this.Save();
			}
			else
				throw new ConfigFileException("Server settings cannot be altered from a client app");
		}

		#endregion

		#endregion	// Public Methods/Properties

		#region Private Data
		/// <summary>
		/// Static, so one lock guards every instance in the process. It does not coordinate
		/// separate processes.
		/// </summary>
		static System.Threading.ReaderWriterLock m_Lock                          = new System.Threading.ReaderWriterLock();

		#endregion	// Private Data

	}
}
