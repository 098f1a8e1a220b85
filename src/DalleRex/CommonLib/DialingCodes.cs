/*
 * Loads the table of country dialing codes from SMSDialing.xml in the application's folder and
 * serves it to callers. The constructor turns every DialingCode element into a DialingCode,
 * parsing its Country attribute into a Countries value. It then sorts the list by localized
 * display name through DialingCode.CompareTo. After construction the list does not change:
 * AvailableCodes hands out copies of it, and GetDialingCode looks entries up by code or by country
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml;


namespace DalleRex.CommonLib
{
    public class DialingCodes
    {
        #region Public Enumerations --------------------------------------------

        /// <summary>
        /// The Country attribute in the XML must match one of these names, underscores included,
        /// though case is ignored when parsing; values count up from Afghanistan at 0 in the order
        /// listed.
        /// </summary>
        public enum Countries
        {
            Afghanistan = 0, Albania, Algeria, American_Samoa, Andorra, Angola,
            Anguilla, Antigua_and_Barbuda, Argentina, Armenia, Aruba, Australia,
            Austria, Azerbaijan, Bahamas, Bahrain, Bangladesh, Barbados, Belarus,
            Belgium, Belize, Benin, Bermuda, Bhutan, Bolivia,
            Bosnia_and_Herzegovina, Botswana, Brazil, Brunei, Bulgaria,
            Burkina_Faso, Burundi, Cambodia, Cameroon, Canada, Cape_Verde,
            Cayman_Islands, Central_African_Republic, Chad, Chile, China,
            Christmas_Island, Cocos_Islands, Colombia, Comoros, Congo,
            Congo_DRC, Cook_Islands, Costa_Rica, Cote_DIvoire, Croatia, Cuba,
            Cyprus, Czech_Republic, Denmark, Djibouti, Dominica,
            Dominican_Republic, Ecuador, Egypt, El_Salvador, Equatorial_Guinea,
            Eritrea, Estonia, Ethiopia, Falkland_Islands, Faroe_Islands, Fiji,
            Finland, France, French_Guiana, French_Polynesia, Gabon, Gambia,
            Georgia, Germany, Ghana, Gibraltar, Greece, Greenland, Grenada,
            Guadeloupe, Guam, Guatemala, Guinea, Guinea_Bissau, Guyana, Haiti,
            Honduras, Hong_Kong, Hungary, Iceland, India, Indonesia, Iran, Iraq,
            Ireland, Israel, Italy, Jamaica, Japan, Jordan, Kazakhstan, Kenya,
            Kiribati, Korea_North, Korea_South, Kuwait, Kyrgyzstan, Laos,
            Latvia, Lebanon, Lesotho, Liberia, Libya, Liechtenstein, Lithuania,
            Luxembourg, Macau, Macedonia, Madagascar, Malawi, Malaysia,
            Maldives, Mali, Malta, Marshall_Islands, Martinique, Mauritania,
            Mauritius, Mayotte, Mexico, Micronesia, Midway_Islands, Moldova,
            Monaco, Mongolia, Montenegro, Montserrat, Morocco, Mozambique,
            Myanmar, Namibia, Nauru, Nepal, Netherlands, Netherlands_Antilles,
            New_Caledonia, New_Zealand, New_Zealand_Chatham_Islands, Nicaragua,
            Niger, Nigeria, Niue, Norfolk_Island, Northern_Mariana_Islands,
            Norway, Oman, Pakistan, Palau, Palestinian_Authority, Panama,
            Papua_New_Guinea, Paraguay, Peru, Philippines, Pitcairn_Islands,
            Poland, Portugal, Puerto_Rico, Qatar, Reunion, Romania, Russia,
            Rwanda, Saint_Helena, Saint_Kitts_and_Nevis, Saint_Lucia,
            Saint_Pierre_and_Miquelon, Saint_Vincent_and_The_Grenadines, Samoa,
            San_Marino, Sao_Tome_and_Principe, Saudi_Arabia, Senegal, Serbia,
            Seychelles, Sierra_Leone, Singapore, Slovakia, Slovenia,
            Solomon_Islands, Somalia, South_Africa, Spain, Sri_Lanka, Sudan,
            Suriname, Svalbard, Swaziland, Sweden, Switzerland, Syria, Taiwan,
            Tajikistan, Tanzania, Thailand, Timor_Leste, Togo, Tokelau, Tonga,
            Trinidad_and_Tobago, Tunisia, Turkey, Turkmenistan,
            Turks_and_Caicos_Islands, Tuvalu, Uganda, Ukraine,
            United_Arab_Emirates, United_Kingdom, United_States, Uruguay,
            Uzbekistan, Vanuatu, Venezuela, Vietnam, Virgin_Islands,
            Wake_Island, Wallis_and_Futuna, Yemen, Zambia, Zimbabwe
        }

        #endregion ---------------------------------------
        #region Public Fields --------------------------------------------------
        #endregion --------------------------------------
        #region Private Fields -------------------------------------------------
        private const String    m_strFileName   = "SMSDialing.xml";
        private String          strFilePath     = "";
        private String          strVersion      = "";
        /// <summary>
        /// Filled once in the constructor and kept sorted by display name, so index 0 is the first
        /// country alphabetically in the current UI language.
        /// </summary>
        private List<DialingCode> m_arDialingCodes = new List<DialingCode>( );
        #endregion ------------------------------------
        #region Construction ---------------------------------------------------

        public DialingCodes( ) : base( )
        {
            try
            {
                // Application.StartupPath is the folder of the executable, so the file is looked
                // for there whatever the working directory is.
                strFilePath = Path.Combine( Application.StartupPath, m_strFileName );
                XmlDocument theDocument = new XmlDocument( );
                theDocument.Load( strFilePath );
                strVersion = theDocument.DocumentElement.GetAttribute( "Version" );

                // GetElementsByTagName finds DialingCode elements at any depth. A missing
                // attribute reads as an empty string, and an empty or unknown Country makes
                // Enum.Parse throw ArgumentException, which is not an XmlException and so is not
                // rewrapped below.
                foreach ( XmlElement anElement in theDocument.GetElementsByTagName( "DialingCode" ) )
                {
                    DialingCode theDataCode = new DialingCode(
                        (Countries)Enum.Parse( typeof(Countries),
                        anElement.GetAttribute( "Country" ), true ),
                        anElement.GetAttribute( "Code" ),
                        anElement.GetAttribute( "NDD" ),
                        anElement.GetAttribute( "IDD" ) );
                    m_arDialingCodes.Add( theDataCode );
                }
                // Sort uses the IComparable implementation of DialingCode, so the order follows
                // the resource display names rather than the codes.
                m_arDialingCodes.Sort( );
                theDocument.RemoveAll( );
                theDocument = null;
            }
            catch ( System.Xml.XmlException ex )
            {
                // Only XML parse errors are rewrapped, keeping the original as the inner exception
                // along with its line and position; a missing file comes out as the IO exception
                // that Load throws.
                throw new XmlException( string.Format( "{0} {1}", "Failed to load data from", m_strFileName ), ex, ex.LineNumber, ex.LinePosition );
            }
        }
        #endregion -------------------------------
        #region Public Properties -----------------------------------
        public DialingCode[] AvailableCodes
        {
            get
            {
                // ToArray returns a new array on each call, so callers can reorder or clear it
                // without touching the list, though the DialingCode objects themselves are shared.
                return m_arDialingCodes.ToArray( );
            }
        }
        #endregion --------------------------------
        #region Public Methods -------------------------------------------------
        /// <summary>
        /// An empty string selects the first entry in sorted order when there is one. Otherwise the
        /// first entry whose CountryCode equals the argument, or whose enum name equals it exactly,
        /// wins, so "Sweden" matches by name but "sweden" does not. No match, or an empty table,
        /// returns null, and a null argument throws NullReferenceException at Length.
        /// </summary>
        public DialingCode GetDialingCode(string a_strDialingCode)
        {
            if ( a_strDialingCode.Length == 0 && m_arDialingCodes.Count > 0 )
            {
                return m_arDialingCodes[0];
            }
            else
            {
                return m_arDialingCodes.Find(
                    delegate(DialingCode compareCode)
                    {
                        return (compareCode.CountryCode == a_strDialingCode || compareCode.Country.ToString() == a_strDialingCode);
                    } );
            }
        }
        #endregion ----------------------------------
    }
}
