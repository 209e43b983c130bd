// Stand-in for System.Management (WMI): Win32_Processor's Name and MaxClockSpeed (MHz) read from this
// machine's /proc/cpuinfo and cpufreq.
using System.Globalization;

namespace System.Management;

public class ManagementObject : Dictionary<string, object> { }

public class ManagementClass
{
    public ManagementClass(string path) { }

    public ManagementObject[] GetInstances()
    {
        var info = File.ReadAllLines("/proc/cpuinfo").Select(l => l.Split(':')).Where(kv => kv.Length == 2)
            .GroupBy(kv => kv[0].Trim()).ToDictionary(g => g.Key, g => g.First()[1].Trim());
        // x86: model name; Arm: Model or Hardware, else CPU part
        string name = new[] { "model name", "Model", "Hardware", "CPU part" }.Where(info.ContainsKey).Select(k => k == "CPU part" ? "CPU part " + info[k] : info[k]).FirstOrDefault() ?? "unknown";
        string maxFreq = "/sys/devices/system/cpu/cpu0/cpufreq/cpuinfo_max_freq";
        uint mhz = File.Exists(maxFreq) ? uint.Parse(File.ReadAllText(maxFreq)) / 1000 : info.ContainsKey("cpu MHz") ? (uint)double.Parse(info["cpu MHz"], CultureInfo.InvariantCulture) : 0;
        return new[] { new ManagementObject { { "Name", name }, { "MaxClockSpeed", mhz } } };
    }
}
