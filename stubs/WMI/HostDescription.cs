// Stand-in for the WMI service of the described machines (part of the System.Management stand-in): reads the
// host description file, checks connections, answers WQL "SELECT ... FROM class [WHERE ...]" and runs the
// StdRegProv registry methods on the registry of this process (Mono's file-backed registry).
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Win32;

namespace System.Management
{
    /// <summary>
    /// The host description: &lt;Hosts&gt;&lt;Host name="." | name="PC1" user="DOMAIN\user" password="..."&gt;
    /// &lt;Namespace name="root\cimv2"&gt;&lt;Win32_Service Name="Spooler" State="Running"/&gt; ... One element
    /// per instance, named after its class, its attributes being string properties; a child
    /// &lt;Property name="X" type="UInt16[]"&gt;2,43&lt;/Property&gt; gives a typed (array) value. The file (or a
    /// folder whose *.xml files are all read) is named by the environment variable or appSettings key
    /// WMI_HOST_FILE, else wmi-host.xml beside this assembly.
    /// </summary>
    internal static class HostDescription
    {
        internal const string Setting = "WMI_HOST_FILE";
        private const uint WbemTypeMismatch = 0x80041005;
        private const uint ErrorNotFound = 2;

        private static readonly Regex s_select = new Regex(@"^\s*SELECT\s+.+?\s+FROM\s+(\w+)(?:\s+WHERE\s+(.+?))?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex s_condition = new Regex(@"\G\s*(\w+)\s*(=|<>|!=|LIKE\b)\s*(?:'([^']*)'|""([^""]*)""|([^\s'""]+))\s*(?:(AND|OR)\b|$)",
            RegexOptions.IgnoreCase);

        /// <summary>Checks that the machine can be reached with these credentials.</summary>
        internal static void Connect(string machine, ConnectionOptions options)
        {
            // The local machine needs no host entry and its credentials are ignored, whereas WMI
            // refuses user credentials on a local connection; the namespace is not checked here
            // either, where WMI reports an invalid namespace.
            if (IsLocal(machine)) return;
            List<XmlElement> hosts = FindHosts(machine);
            if (hosts.Count == 0)
                throw new COMException("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", unchecked((int)0x800706BA));
            if (!string.Equals(hosts[0].GetAttribute("user"), options.Username ?? string.Empty, StringComparison.OrdinalIgnoreCase)
                || hosts[0].GetAttribute("password") != (options.Password ?? string.Empty))
                throw new UnauthorizedAccessException("Access is denied. (Exception from HRESULT: 0x80070005 (E_ACCESSDENIED))");
        }

        /// <summary>The instances of the queried class in the namespace that satisfy the WHERE clause.</summary>
        internal static List<ManagementBaseObject> Query(string machine, string nameSpace, string wql)
        {
            // Only the class and the WHERE clause are read. The property list is ignored and every
            // property comes back, where WMI returns only the listed ones. The WHERE grammar has
            // just =, <>, != and LIKE joined by AND or OR, with no parentheses, NOT or ordering
            // operators.
            Match select = s_select.Match(wql ?? string.Empty);
            if (!select.Success) throw new ManagementException("Invalid query");
            List<List<Match>> orOfAnds = ParseWhere(select.Groups[2].Value);
            string wantedNamespace = nameSpace.Replace('/', '\\').Trim('\\');

            List<Dictionary<string, object>> instances = new List<Dictionary<string, object>>();
            HashSet<string> classProperties = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (XmlElement host in FindHosts(machine))
            {
                foreach (XmlElement ns in host.SelectNodes("Namespace"))
                {
                    if (!string.Equals(ns.GetAttribute("name").Replace('/', '\\').Trim('\\'), wantedNamespace, StringComparison.OrdinalIgnoreCase)) continue;
                    foreach (XmlNode node in ns.ChildNodes)
                    {
                        // Instances are matched by element name only, so a query for a base class
                        // finds no instances of its derived classes. An unknown class gives an
                        // empty result, where WMI throws an invalid class error.
                        if (node.NodeType != XmlNodeType.Element || !string.Equals(node.Name, select.Groups[1].Value, StringComparison.OrdinalIgnoreCase)) continue;
                        Dictionary<string, object> instance = ReadInstance((XmlElement)node);
                        classProperties.UnionWith(instance.Keys);
                        instances.Add(instance);
                    }
                }
            }

            List<ManagementBaseObject> result = new List<ManagementBaseObject>();
            foreach (Dictionary<string, object> instance in instances)
            {
                // Every property some instance of the class names exists (null) on all of them.
                foreach (string name in classProperties)
                    if (!instance.ContainsKey(name)) instance[name] = null;
                if (orOfAnds.Count == 0 || orOfAnds.Exists(ands => ands.TrueForAll(c => Satisfies(instance, c))))
                    result.Add(new ManagementObject(instance));
            }
            return result;
        }

        /// <summary>In-parameters of a StdRegProv method, all null.</summary>
        internal static Dictionary<string, object> StdRegProvParameters(string className, string methodName)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (!string.Equals(className, "StdRegProv", StringComparison.OrdinalIgnoreCase))
                throw new ManagementException("Not supported");
            parameters["hDefKey"] = null;
            parameters["sSubKeyName"] = null;
            if (methodName == "GetStringValue" || methodName == "GetDWORDValue")
                parameters["sValueName"] = null;
            else if (methodName != "EnumKey" && methodName != "EnumValues")
                throw new ManagementException("Method not found");
            return parameters;
        }

        /// <summary>Runs EnumKey or EnumValues (sNames), GetStringValue (sValue) or GetDWORDValue (uValue) with
        /// ReturnValue.</summary>
        internal static Dictionary<string, object> InvokeStdRegProv(string className, string methodName, ManagementBaseObject inParameters)
        {
            StdRegProvParameters(className, methodName);
            Dictionary<string, object> outParameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            object hive = inParameters["hDefKey"];
            // The registry read is always this process's own, whatever machine the scope names,
            // unlike StdRegProv on a remote machine, which reads that machine's registry.
            RegistryKey key = Hive(hive == null ? 0x80000002 : Convert.ToUInt32(hive)).OpenSubKey(Convert.ToString(inParameters["sSubKeyName"]));
            uint returnValue = ErrorNotFound;
            if (methodName == "EnumKey" || methodName == "EnumValues")
            {
                string[] names = key == null ? null : methodName == "EnumKey" ? key.GetSubKeyNames() : key.GetValueNames();
                // Like WMI, a key without subkeys (values) gives no array.
                outParameters["sNames"] = names != null && names.Length > 0 ? names : null;
                if (key != null) returnValue = 0;
            }
            else
            {
                string valueName = Convert.ToString(inParameters["sValueName"]);
                object value = key == null ? null : key.GetValue(valueName);
                bool isString = methodName == "GetStringValue";
                outParameters[isString ? "sValue" : "uValue"] = null;
                if (value != null)
                {
                    RegistryValueKind kind = key.GetValueKind(valueName);
                    if (isString && (kind == RegistryValueKind.String || kind == RegistryValueKind.ExpandString))
                        outParameters["sValue"] = value;
                    else if (!isString && kind == RegistryValueKind.DWord)
                        outParameters["uValue"] = unchecked((uint)Convert.ToInt32(value));
                    returnValue = outParameters[isString ? "sValue" : "uValue"] == null ? WbemTypeMismatch : 0;
                }
            }
            outParameters["ReturnValue"] = returnValue;
            return outParameters;
        }

        private static RegistryKey Hive(uint hDefKey)
        {
            switch (hDefKey)
            {
                case 0x80000000: return Registry.ClassesRoot;
                case 0x80000001: return Registry.CurrentUser;
                case 0x80000002: return Registry.LocalMachine;
                case 0x80000003: return Registry.Users;
                case 0x80000005: return Registry.CurrentConfig;
                default: throw new ManagementException("Invalid parameter");
            }
        }

        private static bool IsLocal(string machine)
        {
            return string.IsNullOrEmpty(machine) || machine == "." || string.Equals(machine, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(machine, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The Host elements describing the machine, from the file or folder the setting names.</summary>
        private static List<XmlElement> FindHosts(string machine)
        {
            string location = Environment.GetEnvironmentVariable(Setting);
            if (string.IsNullOrEmpty(location)) location = ConfigurationManager.AppSettings[Setting];
            if (string.IsNullOrEmpty(location))
                location = Path.Combine(Path.GetDirectoryName(typeof(HostDescription).Assembly.Location), "wmi-host.xml");
            string[] files = Directory.Exists(location) ? Directory.GetFiles(location, "*.xml") : File.Exists(location) ? new[] { location } : new string[0];

            List<XmlElement> hosts = new List<XmlElement>();
            foreach (string file in files)
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                foreach (XmlElement host in doc.SelectNodes("/Hosts/Host"))
                {
                    string name = host.GetAttribute("name");
                    if (IsLocal(machine) ? IsLocal(name) : string.Equals(name, machine, StringComparison.OrdinalIgnoreCase))
                        hosts.Add(host);
                }
            }
            return hosts;
        }

        private static Dictionary<string, object> ReadInstance(XmlElement element)
        {
            Dictionary<string, object> instance = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (XmlAttribute attribute in element.Attributes)
                instance[attribute.Name] = attribute.Value;
            foreach (XmlElement property in element.SelectNodes("Property"))
            {
                string typeName = property.GetAttribute("type");
                bool isArray = typeName.EndsWith("[]");
                Type type = string.IsNullOrEmpty(typeName) ? typeof(string) : Type.GetType("System." + typeName.TrimEnd('[', ']'), true, true);
                if (isArray)
                {
                    string[] parts = property.InnerText.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    Array values = Array.CreateInstance(type, parts.Length);
                    for (int i = 0; i < parts.Length; i++)
                        values.SetValue(Convert.ChangeType(parts[i].Trim(), type, CultureInfo.InvariantCulture), i);
                    instance[property.GetAttribute("name")] = values;
                }
                else
                {
                    instance[property.GetAttribute("name")] = Convert.ChangeType(property.InnerText, type, CultureInfo.InvariantCulture);
                }
            }
            return instance;
        }

        /// <summary>Splits "a='x' OR b LIKE 'y%' AND c&lt;&gt;'z'" into OR-ed groups of AND-ed conditions.</summary>
        private static List<List<Match>> ParseWhere(string where)
        {
            List<List<Match>> orOfAnds = new List<List<Match>>();
            if (string.IsNullOrEmpty(where)) return orOfAnds;
            List<Match> ands = new List<Match>();
            orOfAnds.Add(ands);
            int position = 0;
            while (position < where.Length)
            {
                Match condition = s_condition.Match(where, position);
                if (!condition.Success || condition.Length == 0) throw new ManagementException("Invalid query");
                ands.Add(condition);
                position += condition.Length;
                if (string.Equals(condition.Groups[6].Value, "OR", StringComparison.OrdinalIgnoreCase))
                {
                    ands = new List<Match>();
                    orOfAnds.Add(ands);
                }
            }
            return orOfAnds;
        }

        private static bool Satisfies(Dictionary<string, object> instance, Match condition)
        {
            object value;
            if (!instance.TryGetValue(condition.Groups[1].Value, out value)) throw new ManagementException("Invalid query");
            if (value == null || value is Array) return false;
            string actual = Convert.ToString(value, CultureInfo.InvariantCulture);
            string expected = condition.Groups[3].Success ? condition.Groups[3].Value
                : condition.Groups[4].Success ? condition.Groups[4].Value : condition.Groups[5].Value;
            string op = condition.Groups[2].Value.ToUpperInvariant();
            if (op == "LIKE")
            {
                // The pattern knows only % and _. Square brackets are escaped to literals, whereas
                // WQL LIKE treats [ ] as character sets.
                string pattern = "^" + Regex.Escape(expected).Replace("%", ".*").Replace("_", ".") + "$";
                return Regex.IsMatch(actual, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            bool equal = string.Equals(actual, expected, StringComparison.OrdinalIgnoreCase);
            return op == "=" ? equal : !equal;
        }
    }
}
