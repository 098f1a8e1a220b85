namespace DalleRex.CommonLib
{
	/// <summary>
	/// SystemSettings object describes values and
	/// settings that affect the whole system.
	/// Settings can be defined/changed by user
	/// </summary>
	public class SystemSettings
	{
        /// <summary>
        /// DalleRexNet and DalleRexSMS take 2 and 3 from the implicit numbering after
        /// DalleRex = 1.
        /// </summary>
        public enum AppType
        {
            Unknown = 0,
            DalleRex = 1,
            DalleRexNet,
            DalleRexSMS
        };

		/// <summary>
		/// Until set, this is Unknown, the zero value of the enum.
		/// </summary>
		private AppType m_AppType;

		/// <summary>
		/// Define a singleton instance of the class
		/// </summary>
		private static SystemSettings m_Instance = new SystemSettings();

		// private constructor of the class
		private SystemSettings()
		{
		}

		/// <summary>
		/// Read only
		/// Gets the singleton instance
		/// </summary>
		public static SystemSettings Instance
		{
			get{ return m_Instance; }
		}

		public AppType Application
		{
			get{return m_AppType;}
			set{m_AppType = value;}
		}
	}
}
