// Stand-in for Windows Management Instrumentation (System.Management), which throws
// NotImplementedException under Mono. Only the classes and members Machine.cs calls; each WMI class
// it asks for is answered with the same fact read from this Linux machine (/proc, /sys, statvfs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace System.Management
{
    internal class ManagementObject : IDisposable
    {
        private readonly string path;
        private Dictionary<string, object> values;

        public ManagementObject(string path)
        {
            this.path = path;
        }

        internal ManagementObject(Dictionary<string, object> values)
        {
            this.values = values;
        }

        /// <summary>
        /// Binds to the object the path names. Only win32_logicaldisk.deviceid="C:" exists here:
        /// drive C is the root filesystem, its serial the low 32 bits of its filesystem id.
        /// </summary>
        public void Get()
        {
            if (!path.Equals("win32_logicaldisk.deviceid=\"C:\"", StringComparison.OrdinalIgnoreCase))
            {
                // Any other path throws InvalidOperationException here, where the real
                // ManagementObject.Get throws ManagementException with the status NotFound.
                throw new InvalidOperationException("Not found");
            }
            IntPtr buffer = Marshal.AllocHGlobal(256);
            try
            {
                if (statvfs("/", buffer) != 0)
                {
                    throw new IOException("statvfs failed for /");
                }
                // struct statvfs: eight word-sized counts, then f_fsid.
                uint serial = unchecked((uint)Marshal.ReadIntPtr(buffer, 8 * IntPtr.Size).ToInt64());
                values = new Dictionary<string, object> { { "VolumeSerialNumber", serial.ToString("X8") } };
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        public object this[string propertyName]
        {
            // An object built from a path and read before Get throws here, because values is still
            // null; the real class binds itself on first property access. An unknown property name
            // gives KeyNotFoundException here rather than ManagementException.
            get { return values[propertyName]; }
        }

        public PropertyDataCollection Properties
        {
            get { return new PropertyDataCollection(values); }
        }

        public void Dispose()
        {
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int statvfs(string path, IntPtr buffer);
    }

    internal class ManagementClass
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            List<Dictionary<string, object>> instances = new List<Dictionary<string, object>>();
            switch (className.ToLowerInvariant())
            {
                case "win32_networkadapterconfiguration":
                    // One per network adapter in ifindex order, loopback left out; IP-enabled
                    // when the link is up.
                    foreach (DirectoryInfo adapter in new DirectoryInfo("/sys/class/net").GetDirectories()
                        .OrderBy(d => int.Parse(ReadSys(d, "ifindex"))))
                    {
                        if (ReadSys(adapter, "type") != "772")
                        {
                            instances.Add(new Dictionary<string, object> {
                                { "IPEnabled", ReadSys(adapter, "operstate") == "up" },
                                { "MacAddress", ReadSys(adapter, "address").ToUpperInvariant() } });
                        }
                    }
                    break;
                case "win32_processor":
                    instances.Add(new Dictionary<string, object> { { "ProcessorId", ProcessorId() } });
                    break;
                case "win32_systemenclosure":
                    // SMBIOS chassis type; 2 (Unknown) where the firmware tables are not readable.
                    string chassis = "/sys/class/dmi/id/chassis_type";
                    ushort type = File.Exists(chassis) ? ushort.Parse(File.ReadAllText(chassis).Trim()) : (ushort)2;
                    instances.Add(new Dictionary<string, object> { { "ChassisTypes", new ushort[] { type } } });
                    break;
                default:
                    // An unsupported class throws InvalidOperationException here, where the real
                    // GetInstances throws ManagementException with the status InvalidClass.
                    throw new InvalidOperationException("Invalid class");
            }
            return new ManagementObjectCollection(instances.Select(v => new ManagementObject(v)).ToList());
        }

        private static string ReadSys(DirectoryInfo directory, string name)
        {
            return File.ReadAllText(Path.Combine(directory.FullName, name)).Trim();
        }

        /// <summary>
        /// The first processor's identification register, from /proc/cpuinfo: on x86 the CPUID
        /// signature (family, model, stepping), on Arm the MIDR (implementer, variant, part,
        /// revision).
        /// </summary>
        private static string ProcessorId()
        {
            Dictionary<string, int> cpu = new Dictionary<string, int>();
            foreach (string line in File.ReadLines("/proc/cpuinfo").TakeWhile(l => l.Trim().Length > 0))
            {
                string[] pair = line.Split(new char[] { ':' }, 2);
                string value = pair.Length == 2 ? pair[1].Trim() : string.Empty;
                int number;
                if (value.StartsWith("0x"))
                {
                    cpu[pair[0].Trim()] = Convert.ToInt32(value, 16);
                }
                else if (int.TryParse(value, out number))
                {
                    cpu[pair[0].Trim()] = number;
                }
            }
            int id;
            if (cpu.ContainsKey("cpu family"))
            {
                int family = cpu["cpu family"], model = cpu["model"];
                id = cpu["stepping"] | (model & 0xF) << 4 | Math.Min(family, 0xF) << 8 | (model >> 4) << 16 | Math.Max(family - 0xF, 0) << 20;
            }
            else
            {
                id = cpu["CPU implementer"] << 24 | cpu["CPU variant"] << 20 | 0xF << 16 | cpu["CPU part"] << 4 | cpu["CPU revision"];
            }
            return id.ToString("X8");
        }
    }

    internal class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    internal class PropertyDataCollection
    {
        private readonly Dictionary<string, object> values;

        internal PropertyDataCollection(Dictionary<string, object> values)
        {
            this.values = values;
        }

        public PropertyData this[string propertyName]
        {
            get { return new PropertyData(values[propertyName]); }
        }
    }

    internal class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}
