/*
 * Holds one country's dialing entry: its Countries value and its code, NDD and IDD strings, all
 * set by the constructor and read-only after. Its display text comes from the Language resources
 * under the key "sr" plus the enum name. Ordering compares those display texts, so a sorted list
 * of entries runs in order of localized country name rather than by code.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;


namespace DalleRex.CommonLib
{
    public class DialingCode : IComparable
    {
        #region Fields ---------------------------------------------------------
        private DialingCodes.Countries  m_eCountry;
        private String  m_strCountryCode;
        private String  m_strNDD;
        private String  m_strIDD;
        /// <summary>
        /// Each instance builds its own ResourceManager over the executing assembly, and ToString
        /// and every comparison go through it.
        /// </summary>
        private ResourceManager resources = new ResourceManager("DalleRex.CommonLib.Language", System.Reflection.Assembly.GetExecutingAssembly());
        #endregion
        #region Construction ---------------------------------------------------

        public DialingCode(DialingCodes.Countries eCountry, String strCode, String strNDD, String strIDD)
            : base( )
        {
            m_eCountry = eCountry;
            m_strCountryCode = strCode;
            m_strNDD = strNDD;
            m_strIDD = strIDD;
        }
        #endregion ----------------------------------
        #region Public Properties ----------------------------------------------

        public DialingCodes.Countries   Country
        {
            get
            {
                return m_eCountry;
            }
        }

        public String   CountryCode
        {
            get
            {
                return m_strCountryCode;
            }
        }

        public String   NDD
        {
            get
            {
                return m_strNDD;
            }
        }

        public String   IDD
        {
            get
            {
                return m_strIDD;
            }
        }
        #endregion -------------------------------
        #region Public Methods -------------------------------------------------
        public override String ToString()
        {
            // For Countries.United_Kingdom the key is srUnited_Kingdom; a key that is not in the
            // resources gives null.
            return resources.GetString(string.Format("sr{0}", m_eCountry.ToString()));
        }
        #endregion ----------------------------------
        #region IComparable Members --------------------------------------------

        public int CompareTo(object obj)
        {
            // The cast throws InvalidCastException for any other type; the result is the
            // culture-aware text order of the two display names.
            DialingCode dialCode = (DialingCode)obj;
            return String.Compare(this.ToString(), dialCode.ToString());
        }

        #endregion ----------------------------
    }
}
