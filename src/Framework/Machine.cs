using System;
using System.Management;
using System.Security.Principal;
using System.Threading;
using System.Net.NetworkInformation;

namespace TORSATRA.Framework
{
    /// <summary>
    /// Class to extract various machine properties.
    /// </summary>
    public class Machine
    {
        /// <summary>
        /// Caches the first processor id for the life of the process. While it is empty, GetCPUId
        /// queries WMI again on each call.
        /// </summary>
        private static string cpuInfo = string.Empty;

        /// <summary>
        /// Gets the admin state for the logged-on user.
        /// </summary>
        /// <returns></returns>
        public static bool IsUserInAdminGroup()
        {
            // Starts false, so any path that does not reach the role check reports "not an
            // administrator".
            bool fIsInAdminGroup = false;

            try
            {
                // Thread.CurrentPrincipal only holds a WindowsPrincipal once this policy is set.
                // Without it, the cast below would fail.
                AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);

                WindowsPrincipal currentPrincipal = (WindowsPrincipal)Thread.CurrentPrincipal;
                WindowsIdentity currentIdentity = (WindowsIdentity)currentPrincipal.Identity;

                // The result depends on the token of the running process. Under UAC a filtered
                // token may not report the Administrator role even for an admin account.
                fIsInAdminGroup = currentPrincipal.IsInRole(WindowsBuiltInRole.Administrator);

            }
            catch (System.Security.SecurityException)
            {
                // A security exception is treated as "not in the group" rather than passed to the
                // caller.
                fIsInAdminGroup = false;
            }

            return fIsInAdminGroup;
        }

        /// <summary>
        /// Checks if the machine runs Windows Vista or a later version.
        /// </summary>
        /// <returns></returns>
        public static bool IsRunningVista()
        {
            // Major version 6 and above means Vista or later. Later Windows releases also report 6
            // or more, so they count as well.
            return Environment.OSVersion.Version.Major > 5;
        }

        /// <summary>
        /// Gets the volume serial number of a logical drive.
        /// </summary>
        /// <param name="strDriveLetter"></param>
        /// <returns></returns>
        public static string GetVolumeSerial(string strDriveLetter)
        {
            string strVolumeSerial = string.Empty;

            try
            {
                // Both a null and an empty letter fall back to drive C.
                if (strDriveLetter == "" || strDriveLetter == null)
                {
                    strDriveLetter = "C";
                }
                // The WMI key needs the letter followed by a colon. For example, "D" becomes
                // deviceid="D:".
                ManagementObject disk = new
                ManagementObject("win32_logicaldisk.deviceid=\"" + strDriveLetter + ":\"");
                disk.Get();

                strVolumeSerial = disk["VolumeSerialNumber"].ToString();

            }
            catch (Exception ex)
            {
                // Failures are logged, not thrown. The caller then gets an empty string.
                EventManager.LogException(ex);
            }

            return strVolumeSerial;
        }

        /// <summary>
        /// Gets the MAC address of the given IP-enabled card in the machine. This is another implementation.
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <returns></returns>
        public static string GetMACAddress1(int cardNumber)
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            string MACAddress = string.Empty;
            int cardCount=0;

            foreach (ManagementObject mo in moc)
            {
                // Only IP-enabled adapters are counted, so cardNumber indexes that filtered list
                // and not every adapter.
                if ((bool)mo["IPEnabled"] == true)
                {
                    // The loop does not stop at a match. It keeps running so that each object gets
                    // disposed.
                    if (cardCount == cardNumber)
                    {
                        MACAddress = mo["MacAddress"].ToString();
                    }
                    cardCount++;
                }
                mo.Dispose();
            }
            // Colons are removed, so this returns "001122AABBCC" while GetMACAddress returns
            // "00:11:22:AA:BB:CC". The two forms do not compare equal.
            MACAddress = MACAddress.Replace(":", "");
            return MACAddress;
        }

        /// <summary>
        /// Gets the MAC address of the given Ethernet card in the machine.
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <returns></returns>
        public static string GetMACAddress(int cardNumber)
        {
            int cardCount = 0;
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            if (interfaces != null)
            {
                foreach (NetworkInterface n in interfaces)
                {
                    switch (n.NetworkInterfaceType)
                    {
                        case NetworkInterfaceType.Ethernet:
                        case NetworkInterfaceType.Ethernet3Megabit:
                        case NetworkInterfaceType.FastEthernetT:
                        case NetworkInterfaceType.FastEthernetFx:
                        case NetworkInterfaceType.GigabitEthernet:
                            // The counter grows only for Ethernet-type interfaces. Card 0 is the
                            // first such interface in the order the system lists them.
                            if (cardCount++ == cardNumber)
                            {
                                byte[] MACAddress = n.GetPhysicalAddress().GetAddressBytes();
                                string returnMacAddress = string.Empty;
                                string delimeter = string.Empty;
                                for (int i = 0; i < MACAddress.Length; i++)
                                {
                                    // Each byte becomes two upper-case hex digits, with a colon
                                    // between bytes but none at the ends.
                                    returnMacAddress += delimeter + MACAddress[i].ToString("X2");
                                    delimeter = ":";
                                }
                                return returnMacAddress;
                            }
                            break;
                    }
                }
            }
            // Returned when there are fewer Ethernet interfaces than cardNumber + 1.
            return string.Empty;
        }

        /// <summary>
        /// Gets the CPU ID of the first CPU in the machine.
        /// </summary>
        /// <returns></returns>
        public static string GetCPUId()
        {
            if (cpuInfo == string.Empty)
            {
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Only the first processor returned by WMI sets the value. The others are
                    // ignored.
                    if (cpuInfo == string.Empty)
                    {
                        // Get only the first CPU's ID
                        cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
                    }
                }
            }
            return cpuInfo;
        }

        /// <summary>
        /// Gets the chassis type as numeric chassis identifiers, which are not mutually exclusive.
        /// A chassis may be a member of multiple categories.
        /// </summary>
        /// <returns></returns>
        public static string GetChassisType()
        {
            string ChassisTypeData = string.Empty;
            ManagementClass mc = new ManagementClass("Win32_SystemEnclosure");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                if (ChassisTypeData == string.Empty)
                {
                    // ChassisTypes is an array because a chassis can belong to several categories.
                    // Only its first entry is kept.
                    ushort[] myChassisTypes = (ushort[])mo.Properties["ChassisTypes"].Value;
                    // Assign the first property
                    ChassisTypeData = myChassisTypes[0].ToString();
                }
            }
            return ChassisTypeData;
        }
    }
}
