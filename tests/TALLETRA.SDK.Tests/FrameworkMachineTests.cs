/*
 * Compares what Machine reports with the same facts read straight from Linux: /proc, /sys and the
 * output of stat. Sys reads and trims one such file. Adapters lists network interfaces sorted by
 * their numeric ifindex, so adapter 0 means the first match in that order.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using TORSATRA.Framework;
using Xunit;

namespace TORSATRA.Tests
{
    public class FrameworkMachineTests
    {
        private static string Sys(string path)
        {
            return File.ReadAllText(path).Trim();
        }

        private static string[] Adapters()
        {
            return Directory.GetDirectories("/sys/class/net").OrderBy(d => int.Parse(Sys(d + "/ifindex"))).ToArray();
        }

        [Fact]
        public void ReportsThisMachinesFacts()
        {
            // Collects every id on the Gid and Groups lines, with the label skipped. The user
            // counts as admin when group id 0 is among them.
            string[] ids = File.ReadAllLines("/proc/self/status").Where(l => l.StartsWith("Gid:") || l.StartsWith("Groups:"))
                .SelectMany(l => l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).Skip(1)).ToArray();
            Assert.Equal(ids.Contains("0"), Machine.IsUserInAdminGroup());
            // A kernel major version above 5 is expected to count as Vista; for example, osrelease
            // 6.8.0 gives 6, so the result is true.
            Assert.Equal(int.Parse(Sys("/proc/sys/kernel/osrelease").Split('.')[0]) > 5, Machine.IsRunningVista());

            // statfs's filesystem id of the root, as stat prints it: its first word is the serial.
            Process stat = Process.Start(new ProcessStartInfo("stat", "-f -c %i /") { RedirectStandardOutput = true, UseShellExecute = false });
            // The filesystem id is parsed as 64-bit hex, and its high 32 bits form the serial; for
            // example, 0x1234ABCD00005678 gives 1234ABCD.
            ulong fsid = Convert.ToUInt64(stat.StandardOutput.ReadToEnd().Trim(), 16);
            Assert.Equal((fsid >> 32).ToString("X8"), Machine.GetVolumeSerial("C"));

            // GetMACAddress1 must match the first up adapter whose type is not 772, with colons
            // stripped and letters upper-cased. GetMACAddress must match the first type-1 adapter
            // that has no wireless folder, with its colons kept.
            string up = Adapters().First(d => Sys(d + "/type") != "772" && Sys(d + "/operstate") == "up");
            Assert.Equal(Sys(up + "/address").Replace(":", "").ToUpper(), Machine.GetMACAddress1(0));
            string ethernet = Adapters().First(d => Sys(d + "/type") == "1" && !Directory.Exists(d + "/wireless"));
            Assert.Equal(Sys(ethernet + "/address").ToUpper(), Machine.GetMACAddress(0));

            string midr = "/sys/devices/system/cpu/cpu0/regs/identification/midr_el1";
            int cpu = Convert.ToInt32(Machine.GetCPUId(), 16);
            // Where midr_el1 exists, the id must equal its low 32 bits. Otherwise it is checked
            // against /proc/cpuinfo. For example, with 0x906EA the stepping is 0xA = 10, and the
            // model joins 0xE from bits 4-7 with 0x90 from bits 16-19, giving 0x9E = 158.
            if (File.Exists(midr))
            {
                Assert.Equal((uint)Convert.ToUInt64(Sys(midr), 16), (uint)cpu);
            }
            else
            {
                Assert.Contains("\nstepping\t: " + (cpu & 0xF) + "\n", File.ReadAllText("/proc/cpuinfo"));
                Assert.Contains("\nmodel\t\t: " + ((cpu >> 4 & 0xF) | (cpu >> 12 & 0xF0)) + "\n", File.ReadAllText("/proc/cpuinfo"));
            }
            string chassis = "/sys/class/dmi/id/chassis_type";
            // When there is no DMI chassis file, GetChassisType is expected to return 2.
            Assert.Equal(File.Exists(chassis) ? Sys(chassis) : "2", Machine.GetChassisType());
        }

        [Fact]
        public void UnknownDriveOrCardGivesEmptyText()
        {
            // A null drive reads the same as C. An unknown drive letter or adapter index 99 gives
            // empty text rather than null.
            Assert.Equal(Machine.GetVolumeSerial("C"), Machine.GetVolumeSerial(null));
            Assert.Equal(string.Empty, Machine.GetVolumeSerial("Q"));
            Assert.Equal(string.Empty, Machine.GetMACAddress1(99));
            Assert.Equal(string.Empty, Machine.GetMACAddress(99));
        }
    }
}
