/*
 * Checks a licence string against a code derived from the running processor's identity.
 * VerifyLicence reads the serial number from the console ver output and the MAC address of
 * Ethernet adapter 0. It builds one seed per identity by joining customer id, identity and product
 * id in lower case, and hashes each seed through ComputeCode. The licence passes if it matches
 * either code once upper-cased, so input case does not matter. Lookup failures are tolerated, and
 * logged when asked, as long as at least one identity is found.
 */
using System;
using System.Text.RegularExpressions;
using Crestron.SimplSharp;
using Crestron.SimplSharp.Cryptography;


namespace drameVik
{
    internal static class LicenceVerifier
    {
        /// <summary>
        /// Turns the MD5 of the ASCII bytes into 32 characters, one per 4-bit nibble, each nibble
        /// indexing the 16-character upper-case alphabet. A hyphen follows every fourth character
        /// except the last, giving eight groups of four and 39 characters in all.
        /// </summary>
        internal static string ComputeCode(string customerId)
        {
            const string chars = "ACEGJLNPRTVXBDFH";
            var ret = "";
            var customerIdBytes = System.Text.Encoding.ASCII.GetBytes(customerId);
            var customerIdMd5 = MD5.Create().ComputeHash(customerIdBytes);
            for (var i = 0; i < 32; i++)
            {
                // Even i takes the high nibble of byte i/2 and odd i the low nibble, so i=0 and
                // i=1 both read byte 0, and i=2 and i=3 read byte 1.
                ret += chars[i % 2 == 0 ? customerIdMd5[i/2] >> 4 : customerIdMd5[i/2]&15];
                // Hyphens land after i = 3, 7, ... 27; i = 31 is skipped so the code does not end
                // in one.
                if (i%4 == 3 && i != 31)
                {
                    ret += "-";
                }
            }
            return ret;
        }

        internal static bool VerifyLicence(string customerId, string productId, string licence, bool logErrors)
        {
            var isValid = false;
            var processorSerial = string.Empty;
            var macAddress = string.Empty;

            try
            {
                string runtimeInfo = string.Empty;
                // Takes the text between the last # inside square brackets and the closing
                // bracket. If the command fails or the pattern does not match, the serial stays
                // empty.
                if (CrestronConsole.SendControlSystemCommand("ver", ref runtimeInfo))
                {
                    var reg = new Regex(@".+?\[.+#(.+?)\]");
                    var match = reg.Match(runtimeInfo);
                    if (match.Success)
                    {
                        processorSerial = match.Groups[1].Value;
                    }
                }
            }
            catch(Exception ex)
            {
                if(logErrors)
                {
                    ErrorLog.Warn("{0}: Unable to resolve processor serial number: {1}", customerId, ex.Message);
                }
            }

            try
            {
                macAddress = CrestronEthernetHelper.GetEthernetParameter(CrestronEthernetHelper.ETHERNET_PARAMETER_TO_GET.GET_MAC_ADDRESS, 0);
                // Lower-cased, with dot, hyphen and colon separators removed, so the common MAC
                // formats reduce to the same bare hex digits.
                macAddress = macAddress.ToLower();
                macAddress = macAddress.Replace(".", "");
                macAddress = macAddress.Replace("-", "");
                macAddress = macAddress.Replace(":", "");
            }
            catch(Exception ex)
            {
                if(logErrors)
                {
                    ErrorLog.Warn("{0}: Unable to resolve processor MAC address: {1}", customerId, ex.Message);
                }
            }

            // The check stops only when both identities are missing. With one missing, its seed is
            // built with an empty identity and is still compared.
            if (string.IsNullOrEmpty(processorSerial) && string.IsNullOrEmpty(macAddress))
            {
                if(logErrors)
                {
                    ErrorLog.Error("{0}: Cannot verify licence - unable to continue", customerId);
                }
                return false;
            }

            try
            {
                // Customer and product ids are trimmed and lower-cased, while the serial is
                // lower-cased but not trimmed.
                var constructedLicenceBySerial = string.Format("{0}{1}{2}", customerId.ToLower().Trim(), processorSerial.ToLower(), productId.ToLower().Trim());
                var computedLicenceBySerial = ComputeCode(constructedLicenceBySerial);

                var constructedLicenceByMac = string.Format("{0}{1}{2}", customerId.ToLower().Trim(), macAddress.ToLower(), productId.ToLower().Trim());
                var computedLicenceByMac = ComputeCode(constructedLicenceByMac);

                // The serial is tried first, and the log records which identity matched.
                if (computedLicenceBySerial == licence.ToUpper())
                {
                    ErrorLog.Notice("{0}: Licence verification successful against processor serial number", customerId);
                    isValid = true;
                }
                else if (computedLicenceByMac == licence.ToUpper())
                {
                    ErrorLog.Notice("{0}: Licence verification successful against processor MAC address", customerId);
                    isValid = true;
                }
                else if (logErrors)
                {
                    ErrorLog.Error("{0}: Licence verification failed for MAC '{1}'", customerId, macAddress);
                }
            }
            catch (Exception ex)
            {
                // Any exception during hashing or comparison, a null licence included, yields
                // false.
                if(logErrors)
                {
                    ErrorLog.Error("{0}: Licence verification failed for MAC '{1}': {2}", customerId, macAddress, ex.Message);
                }

                return false;
            }

            return isValid;
        }
    }
}
