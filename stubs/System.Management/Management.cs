// Stand-in for the framework's System.Management (WMI), which throws on Mono. Only the members the
// suite calls: a query on Win32_OperatingSystem answers one object whose Caption is this system's
// name from /etc/os-release (PRETTY_NAME); other classes answer no object.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            var result = new ManagementObjectCollection();
            if (query.EndsWith("FROM Win32_OperatingSystem", StringComparison.OrdinalIgnoreCase))
                result.Add(new ManagementObject { ["Caption"] = OsName() });
            return result;
        }

        private static string OsName()
        {
            string line = File.Exists("/etc/os-release")
                ? File.ReadAllLines("/etc/os-release").FirstOrDefault(l => l.StartsWith("PRETTY_NAME="))
                : null;
            return line != null ? line.Substring(12).Trim('"') : Environment.OSVersion.VersionString;
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>
    {
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>An unknown property throws, as WMI does.</summary>
        public object this[string propertyName]
        {
            get { return properties[propertyName]; }
            set { properties[propertyName] = value; }
        }
    }
}
