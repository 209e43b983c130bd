// Stand-in for System.Management (WMI): Win32_Processor's Name and MaxClockSpeed read from this
// machine's /proc/cpuinfo and cpufreq, one instance a processor package.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementObject
    {
        readonly Dictionary<string, object> properties;
        internal ManagementObject(Dictionary<string, object> properties_) { properties = properties_; }
        public object this[string propertyName] { get { return properties[propertyName]; } }
    }

    public class ManagementClass
    {
        public ManagementClass(string path) { }

        public ManagementObject[] GetInstances()
        {
            var info = new Dictionary<string, string>();
            var packages = new HashSet<string>();
            foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
            {
                string[] kv = line.Split(new[] { ':' }, 2);
                if (kv.Length < 2) continue;
                string key = kv[0].Trim(), value = kv[1].Trim();
                if (key == "physical id") packages.Add(value);
                if (!info.ContainsKey(key)) info[key] = value;
            }
            // x86 は model name、Arm は Model か Hardware、なければ CPU part
            string name = new[] { "model name", "Model", "Hardware", "CPU part" }
                .Where(info.ContainsKey).Select(k => k == "CPU part" ? "CPU part " + info[k] : info[k])
                .DefaultIfEmpty(Environment.OSVersion.Platform.ToString()).First();
            string maxFreq = "/sys/devices/system/cpu/cpu0/cpufreq/cpuinfo_max_freq";
            uint mhz = File.Exists(maxFreq) ? uint.Parse(File.ReadAllText(maxFreq).Trim()) / 1000
                : info.ContainsKey("cpu MHz") ? (uint)double.Parse(info["cpu MHz"], System.Globalization.CultureInfo.InvariantCulture) : 0;
            return Enumerable.Range(0, Math.Max(1, packages.Count))
                .Select(i => new ManagementObject(new Dictionary<string, object> { { "Name", name }, { "MaxClockSpeed", mhz } }))
                .ToArray();
        }
    }
}
