/*
 * Places an outgoing phone call through the Windows telephony API. The configured country and city
 * codes are read first and used to turn the given number into a canonical "+country (city) number"
 * string, which is then passed to the call request. DialPhone returns true only when both native
 * calls return zero; otherwise it logs the nonzero code and returns false.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace TORSATRA.Framework
{
    class TAPI
    {
        [DllImport("TAPI32.DLL")]
        static extern int tapiRequestMakeCall(string lpszDestAddress, string lpszAppName, string lpszCalledParty, string lpszComment);

        [DllImport("TAPI32.DLL")]
        static extern int tapiGetLocationInfo([MarshalAs(UnmanagedType.LPStr)] StringBuilder lpszCountryCode, [MarshalAs(UnmanagedType.LPStr)] StringBuilder lpszCityCode);

        public static bool DialPhone(string phoneNumber, string applicationName, string partyName, string comments)
        {
            bool result = false;

            // Each buffer has a capacity of 64 characters for tapiGetLocationInfo to fill as ANSI
            // text.
            StringBuilder countryCode = new StringBuilder(64);
            StringBuilder cityCode = new StringBuilder(64);
            int tapiResult = 0;

            // A nonzero return skips dialing entirely, and the failure code is logged in the else
            // branch.
            if ((tapiResult = tapiGetLocationInfo(countryCode, cityCode)) == 0)
            {
                string canonicalNumber = string.Empty;
                // A number that already contains "+" is treated as complete and is passed through
                // unchanged.
                if (phoneNumber.Contains("+"))
                {
                    canonicalNumber = phoneNumber;
                }
                else if (phoneNumber.Contains("(") || phoneNumber.Contains(")"))
                {
                    // Parentheses are taken to mean the area code is present, so only the country
                    // code is added: country 1 and "(425) 555-0100" give "+1 (425) 555-0100".
                    canonicalNumber = string.Format("+{0} {1}", countryCode, phoneNumber);
                }
                else
                {
                    // Otherwise both codes are added: country 44, city 20 and "7946 0000" give
                    // "+44 (20) 7946 0000".
                    canonicalNumber = string.Format("+{0} ({1}) {2}", countryCode, cityCode, phoneNumber);
                }

                EventManager.TraceInformation(string.Format("Invoking TAPI to dial canonical number = {0}, phone number = {1}", canonicalNumber, phoneNumber));
                if ((tapiResult = tapiRequestMakeCall(canonicalNumber, applicationName, partyName, comments)) == 0)
                {
                    result = true;
                }
                else
                {
                    EventManager.TraceError(string.Format("tapiRequestMakeCall failed with code {0}.", tapiResult));
                }
            }
            else
            {
                EventManager.TraceError(string.Format("tapiGetLocationInfo failed with code {0}.", tapiResult));
            }

            return result;
        }
    }
}
