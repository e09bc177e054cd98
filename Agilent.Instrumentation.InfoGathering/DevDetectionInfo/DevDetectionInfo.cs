using System;
using System.Collections.Generic;
using System.IO;

namespace DevDetectionInfo
{
    /// <summary>
    /// WMI lookup details of one config Info: the attributes namespace, class, property, filtername and
    /// filtervalue of its WMIInfo element.
    /// </summary>
    public class WMIInfo
    {
        public string wmiNamespace;
        public string wmiClass;
        public string wmiProperty;
        public string wmiFilterName;
        public string wmiFilterValue;
    }

    /// <summary>
    /// Product number parts that mark an instrument type in the ProductNumbers of an INI product section.
    /// </summary>
    public class ProductNumberInfo
    {
        /// <summary>CE instrument product number.</summary>
        public string strCEMSd = "G7100A";
        /// <summary>LC/MSD instrument product number.</summary>
        public string strLCMSD = "G6130";
        /// <summary>7890A GC product number.</summary>
        public string str7890A = "G3440A";
    }

    /// <summary>
    /// Reads an INI file: "[section]" lines (a section name may hold commas, e.g. "Infos,G1234A") followed by
    /// "key=value" lines; ';' starts a comment line. Section and key names are compared ignoring case.
    /// </summary>
    public class IniReader
    {
        private Dictionary<string, Dictionary<string, string>> m_sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public IniReader(string fileName)
        {
            Dictionary<string, string> section = null;
            foreach (string rawLine in File.ReadAllLines(fileName))
            {
                string line = rawLine.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    if (!m_sections.TryGetValue(name, out section))
                    {
                        section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        m_sections.Add(name, section);
                    }
                }
                else if (section != null && line.Length > 0 && !line.StartsWith(";") && line.IndexOf('=') > 0)
                {
                    // The first value of a key is kept.
                    string key = line.Substring(0, line.IndexOf('=')).Trim();
                    if (!section.ContainsKey(key))
                    {
                        section.Add(key, line.Substring(line.IndexOf('=') + 1).Trim());
                    }
                }
            }
        }

        /// <summary>The value of the key in the section, or defaultValue when either is missing.</summary>
        public string ReadString(string section, string key, string defaultValue)
        {
            Dictionary<string, string> keys;
            string value;
            if (m_sections.TryGetValue(section, out keys) && keys.TryGetValue(key, out value))
            {
                return value;
            }
            return defaultValue;
        }
    }
}

namespace DevDetectionInfo.Xml
{
}

namespace DevDetectionInfo.Properties
{
    /// <summary>Saved settings of the device detection; holds none that this assembly reads.</summary>
    internal sealed class Settings
    {
    }
}
