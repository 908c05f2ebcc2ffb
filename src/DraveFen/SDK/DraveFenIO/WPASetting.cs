using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DraveFen.SDK.DraveFenIO
{
    /// <summary>
    /// Describes a wifi network access point.
    /// </summary>
    [Serializable, ComVisible(true)]
    public class WPASetting
    {
        // SSID of the network access point.
        private string ssid;

        // Password used to log in to the network access point. May be blank for some networks.
        private string password;

        /// <summary>
        /// Internal byte buffer starting as an empty array rather than null.
        /// </summary>
        internal byte[] WpaPsk;

        public WPASetting()
        {
            // Fields start as empty strings so the getters never return null before a setter runs.
            ssid = "";
            password = "";
            WpaPsk = new byte[0];
        }

        /// <summary>
        /// SSID of the network access point. Limited to 32 characters.
        /// </summary>
        public string SSID
        {
            get
            {
                return (ssid);
            }
            set
            {
                // Values longer than 32 characters are cut to 32 and characters above 127 are
                // replaced; a null value would throw in the loop.
                ssid = StripNonAsciiAndPad(value, 32);
            }
        }

        /// <summary>
        /// Password used to log in to the network access point. May be blank for some networks.
        /// </summary>
        public string Password
        {
            get
            {
                return (password);
            }
            set
            {
                // Same cleanup as the SSID but with a 63 character limit.
                password = StripNonAsciiAndPad(value, 63);
            }
        }


        /// <summary>
        /// Despite the name nothing is padded: the result can be shorter than MaxLength but never
        /// longer.
        /// </summary>
        private string StripNonAsciiAndPad(string StringToStrip, int MaxLength)
        {
            StringBuilder result = new StringBuilder(MaxLength);
            string TempStringToStrip = StringToStrip;
            for (int i = 0; i < TempStringToStrip.Length; ++i)
            {
                char ch = TempStringToStrip[i];
                // Characters above 127 are replaced with a resource string rather than dropped.
                if (ch > 127)
                    result.Append(Devices.ResourceStrings.GetString(3776));
                else
                    result.Append(ch);

                // Length is checked after each append, so a multi-character replacement could pass
                // MaxLength instead of landing on it exactly.
                if (result.Length == MaxLength)
                    break;
            }
            return result.ToString();
        }
    } // class WPASetting
} // namespace
