using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Management;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Win32;
using DevDetectionInfo;

using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;

namespace Agilent.Instrumentation.InfoGathering
{
    /// <summary>
    /// Entry point of the gathering (target machine, OS details, Gather), the connection, registry and WMI
    /// helpers the checks share, the dispatcher of the WMI/INI checks and the remaining registry checks.
    /// </summary>
    public partial class GatherInfo
    {
        #region Constants
        /// <summary>
        /// Operating system bitness, written as "Bit32" or "Bit64" in the config's ostype attributes.
        /// </summary>
        private enum OSTypeEnum
        {
            Bit32,
            Bit64
        }

        private static TraceSwitch traceSwitch = new TraceSwitch("GatherInfo", "Switch for GatherInfo Trace");

        /// <summary>
        /// Text recorded when a check cannot reach a result (the resource m_NotDetermined).
        /// </summary>
        private static string m_notDetermined = new ResourceManager("Agilent.Instrumentation.InfoGathering.GatherInfoResource",
            typeof(GatherInfo).Assembly).GetString("m_NotDetermined");
        #endregion

        #region Methods public
        /// <summary>
        /// Sets the operating system name of the target machine.
        /// </summary>
        public void SetOSName(string osName)
        {
            m_osName = osName ?? string.Empty;
        }

        /// <summary>
        /// Sets the operating system version of the target machine.
        /// </summary>
        public void SetOSVersion(string osVersion)
        {
            m_osVersion = osVersion ?? string.Empty;
        }

        /// <summary>
        /// Sets the operating system code (e.g. "601") that the config's os attributes are compared with.
        /// </summary>
        public void SetOSVersionCode(string osVersionCode)
        {
            m_osVersionCode = osVersionCode ?? string.Empty;
        }

        /// <summary>
        /// Checks that the machine can be reached with the credentials.
        /// </summary>
        /// <param name="userName">user name (ignored for the local machine)</param>
        /// <param name="password">password (ignored for the local machine)</param>
        /// <param name="domainName">domain of the user, may be empty</param>
        /// <param name="machineName">target machine; null, "", ".", "localhost" or this machine's name is local</param>
        /// <returns>true when the connection succeeds</returns>
        public bool IsAuthorised(string userName, string password, string domainName, string machineName)
        {
            SetTarget(userName, password, domainName, machineName);
            return Connect();
        }

        /// <summary>
        /// Gathers the target machine's facts named by the config XML (ConfigInfo/GroupInfo/Info): every
        /// registry check, then the WMI and INI checks.
        /// </summary>
        /// <returns>the name/value collection, or null when the config cannot be loaded or the machine
        /// cannot be reached</returns>
        public NameValueCollection Gather(string configXmlPath, string userName, string password, string domainName, string machineName)
        {
            try
            {
                SetTarget(userName, password, domainName, machineName);
                m_configXmlDoc = new XmlDocument();
                m_configXmlDoc.Load(configXmlPath);
                m_nameValColl = new NameValueCollection();
                if (!Connect())
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while loading the configuration " + configXmlPath);
                ExceptionHandler.Publish(ex);
                return null;
            }
            try
            {
                GetRegistryCheckDetails();
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetRegistryCheckDetails");
                ExceptionHandler.Publish(ex);
            }
            try
            {
                GetWMICheckDetails();
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetWMICheckDetails");
                ExceptionHandler.Publish(ex);
            }
            return m_nameValColl;
        }
        #endregion

        #region Connection and helpers
        /// <summary>
        /// Stores the target machine; a local one is named "." and reached without credentials.
        /// </summary>
        private void SetTarget(string userName, string password, string domainName, string machineName)
        {
            m_isLocalMachine = string.IsNullOrEmpty(machineName) || machineName == "."
                || string.Equals(machineName, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(machineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
            m_machineName = m_isLocalMachine ? "." : machineName;
            m_userName = userName ?? string.Empty;
            m_password = password ?? string.Empty;
            m_domainName = domainName ?? string.Empty;
        }

        /// <summary>
        /// Connects to the cimv2 namespace of the target machine, with domain\user and password when remote.
        /// </summary>
        /// <returns>false when the machine is unreachable or refuses the credentials</returns>
        private bool Connect()
        {
            try
            {
                m_connOptions = new ConnectionOptions();
                if (!m_isLocalMachine)
                {
                    m_connOptions.Username = string.IsNullOrEmpty(m_domainName) ? m_userName : m_domainName + "\\" + m_userName;
                    m_connOptions.Password = m_password;
                }
                m_WorkingNamespace = new ManagementScope(@"\\" + m_machineName + cimv2Namespace, m_connOptions);
                m_WorkingNamespace.Connect();
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while connecting to system( " + m_machineName + ").");
                ExceptionHandler.Publish(ex);
                return false;
            }
        }

        /// <summary>
        /// Sets the OS type (Bit32/Bit64) that the config's ostype attributes are compared with.
        /// </summary>
        private void SetOSType()
        {
            m_osType = (Environment.Is64BitOperatingSystem ? OSTypeEnum.Bit64 : OSTypeEnum.Bit32).ToString();
        }

        /// <summary>
        /// Reads a registry value of the target machine through WMI StdRegProv.
        /// </summary>
        /// <param name="registryKeyPath">full key path with its hive, e.g. HKEY_LOCAL_MACHINE\SOFTWARE\X</param>
        /// <param name="valueName">value name; "" for the default value</param>
        /// <param name="valueKind">DWord reads a DWORD first, any other kind a string first; a value of the
        /// other kind is then read as that kind</param>
        /// <returns>the value, or null when it is missing or unreadable</returns>
        private object GetRegistryValue(string registryKeyPath, string valueName, RegistryValueKind valueKind)
        {
            uint defKey;
            string subKeyName = string.Empty;
            string[] methodNames = (valueKind == RegistryValueKind.DWord)
                ? new string[] { "GetDWORDValue", "GetStringValue" } : new string[] { "GetStringValue", "GetDWORDValue" };
            try
            {
                GetRegistryTreeValue(registryKeyPath, out subKeyName, out defKey);

                ManagementPath managementPath = new ManagementPath(@"\\" + MachineName + @"\root\default" + ":" + "StdRegProv");
                ManagementScope managementScope = new ManagementScope(managementPath, m_connOptions);
                managementScope.Connect();
                ManagementClass managementHandler = new ManagementClass(managementScope, managementPath, new ObjectGetOptions());

                foreach (string methodName in methodNames)
                {
                    ManagementBaseObject paramsOfMethod = managementHandler.GetMethodParameters(methodName);
                    paramsOfMethod["hDefKey"] = defKey;
                    paramsOfMethod["sSubKeyName"] = subKeyName;
                    paramsOfMethod["sValueName"] = valueName;
                    ManagementBaseObject outParams = managementHandler.InvokeMethod(methodName, paramsOfMethod, null);
                    // Any result but a type mismatch (WBEM_E_TYPE_MISMATCH) is final.
                    if (Convert.ToUInt32(outParams["ReturnValue"]) != 0x80041005)
                    {
                        return outParams[(methodName == "GetDWORDValue") ? "uValue" : "sValue"];
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while reading registry value " + registryKeyPath + "\\" + valueName);
                ExceptionHandler.Publish(ex);
            }
            return null;
        }

        /// <summary>
        /// Splits "HKEY_xxx\rest" into the rest and the hive's StdRegProv number.
        /// </summary>
        private void GetRegistryTreeValue(string registryKeyPath, out string subKeyName, out uint defKey)
        {
            int separator = registryKeyPath.IndexOf('\\');
            string hive = (separator < 0) ? registryKeyPath : registryKeyPath.Substring(0, separator);
            subKeyName = (separator < 0) ? string.Empty : registryKeyPath.Substring(separator + 1);
            switch (hive.ToUpperInvariant())
            {
                case "HKEY_CLASSES_ROOT": defKey = HKEY_CLASSES_ROOT; break;
                case "HKEY_CURRENT_USER": defKey = HKEY_CURRENT_USER; break;
                case "HKEY_LOCAL_MACHINE": defKey = HKEY_LOCAL_MACHINE; break;
                case "HKEY_USERS": defKey = HKEY_USERS; break;
                case "HKEY_CURRENT_CONFIG": defKey = HKEY_CURRENT_CONFIG; break;
                case "HKEY_DYN_DATA": defKey = HKEY_DYN_DATA; break;
                default: throw new ArgumentException("Unknown registry hive in " + registryKeyPath);
            }
        }

        /// <summary>
        /// Lists the value names of a registry key of the target machine through WMI StdRegProv.
        /// </summary>
        /// <param name="registryKeyPath">full key path with its hive, e.g. HKEY_LOCAL_MACHINE\SOFTWARE\X</param>
        /// <returns>the value names, or null when the key has none, is missing or unreadable</returns>
        private string[] EnumerateValues(string registryKeyPath)
        {
            return EnumerateKeys(registryKeyPath, "EnumValues");
        }

        /// <summary>
        /// Runs a WQL query in a namespace of the target machine.
        /// </summary>
        /// <returns>the objects found, or null on failure</returns>
        private ManagementObjectCollection ExecuteWMIQuery(string wmiNamespace, string query)
        {
            if (string.IsNullOrEmpty(wmiNamespace) || string.IsNullOrEmpty(query))
            {
                return null;
            }
            try
            {
                ManagementScope scope = new ManagementScope(@"\\" + MachineName + @"\" + wmiNamespace, m_connOptions);
                scope.Connect();
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new ObjectQuery(query));
                return searcher.Get();
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: Failed to execute WMI query for namespace = " + wmiNamespace + " wmi Query = " + query);
                ExceptionHandler.Publish(ex);
            }
            return null;
        }

        /// <summary>
        /// Fills a new WMIInfo from the WMIInfo element of the config Info named infoName.
        /// </summary>
        private void GetWMINameSpaceClassPropertyFilter(string infoName, ref WMIInfo wmiInfo)
        {
            wmiInfo = new WMIInfo();
            XmlElement wmiNode = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo/Info[@name='" + infoName + "']/WMIInfo") as XmlElement;
            if (wmiNode != null)
            {
                wmiInfo.wmiNamespace = wmiNode.GetAttribute("namespace");
                wmiInfo.wmiClass = wmiNode.GetAttribute("class");
                wmiInfo.wmiProperty = wmiNode.GetAttribute("property");
                wmiInfo.wmiFilterName = wmiNode.GetAttribute("filtername");
                wmiInfo.wmiFilterValue = wmiNode.GetAttribute("filtervalue");
            }
        }

        /// <summary>
        /// Adds a name/value pair to the result; a name already present gets the value appended.
        /// </summary>
        private void AddNameValueToCollection(string name, string value)
        {
            if (m_nameValColl == null)
            {
                m_nameValColl = new NameValueCollection();
            }
            m_nameValColl.Add(name, value);
        }

        /// <summary>
        /// Tells whether the collection holds the key (even with a null value).
        /// </summary>
        private bool HasKeyInNameValueCollection(NameValueCollection nameValueCollection, string key)
        {
            if (nameValueCollection != null)
            {
                foreach (string name in nameValueCollection.AllKeys)
                {
                    if (string.Equals(name, key, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region WMI and INI checks
        /// <summary>
        /// Runs the checks of GatherInfo.WmiAndIniChecks.cs for the config: each Info whose WMIInfo has a class and a
        /// property, by class (Win32_Service, Win32_LogicalDisk, Win32_CDROMDrive, Win32_NetworkAdapter,
        /// Win32_SystemSlot, Win32_Processor; any other class is a GPIB/NIC interface lookup); the RegInfo of
        /// the SecurityAlerts group for the OS code; the VirusProtection and InstrumentType groups. The
        /// check key of an Info is the Info holding an element with expected="Info name".
        /// </summary>
        private void GetWMICheckDetails()
        {
            foreach (XmlNode wmiNode in m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo/Info/WMIInfo[@class and @property]"))
            {
                string infoName = wmiNode.ParentNode.Attributes["name"].Value;
                string wmiNamespace = wmiNode.Attributes["namespace"].Value;
                string wmiClass = wmiNode.Attributes["class"].Value;
                string namespaceClass = wmiNamespace + "/" + wmiClass;
                try
                {
                    string expectedCheck = GetExpectedCheckName(infoName);
                    switch (wmiClass.ToUpperInvariant())
                    {
                        case "WIN32_SERVICE":
                            GetServiceState(infoName);
                            break;
                        case "WIN32_LOGICALDISK":
                            GetHardDiskSize(namespaceClass, infoName);
                            break;
                        case "WIN32_CDROMDRIVE":
                            GetInstalledDVDROM(namespaceClass, infoName, expectedCheck);
                            break;
                        case "WIN32_NETWORKADAPTER":
                            GetNetworkPowerSetting(namespaceClass, infoName, expectedCheck);
                            break;
                        case "WIN32_SYSTEMSLOT":
                            GetFreePCISlot(namespaceClass, infoName, expectedCheck);
                            break;
                        case "WIN32_PROCESSOR":
                            string hyperThreading = GetHyperThreadForNonCore(ExecuteWMIQuery(wmiNamespace, "SELECT * FROM " + wmiClass));
                            AddNameValueToCollection(infoName, string.IsNullOrEmpty(hyperThreading) ? m_notDetermined : hyperThreading);
                            break;
                        default:
                            GetGPIBInterface(namespaceClass, infoName);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetWMICheckDetails for " + infoName);
                    ExceptionHandler.Publish(ex);
                }
            }

            foreach (XmlNode regNode in m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='SecurityAlerts']/Info/RegInfo[@os='" + m_osVersionCode + "']"))
            {
                string infoName = regNode.ParentNode.Attributes["name"].Value;
                try
                {
                    GetSecurityAlertsNotificationSetting(regNode.Attributes["key"].Value + "*" + regNode.Attributes["value"].Value + "*" + m_osVersionCode,
                        infoName, GetExpectedCheckName(infoName));
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetWMICheckDetails for " + infoName);
                    ExceptionHandler.Publish(ex);
                }
            }

            if (m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo[@name='VirusProtection']/Info[@name='VirusProtectionActivated']") != null)
            {
                GetActiveAntiVirus("VirusProtectionActivated", "WMI");
            }
            if (m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo[@name='InstrumentType']") != null)
            {
                GetInstrumentType();
            }
        }

        /// <summary>
        /// The name of the Info whose child has expected="infoName", or null.
        /// </summary>
        private string GetExpectedCheckName(string infoName)
        {
            XmlNode expectedNode = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo/Info/*[@expected='" + infoName + "']");
            return (expectedNode == null) ? null : expectedNode.ParentNode.Attributes["name"].Value;
        }
        #endregion

        #region Version helpers of GetInstalledProductVersion
        /// <summary>
        /// Records the .NET Framework versions found under the NDP key: the Version value of each "v..."
        /// subkey (or of its "Full" subkey); the check key gets the highest major.minor, or "-1".
        /// </summary>
        private void GetDotNetFrameworkVersion(string[] subKeys, string displayName, string expected, string regKey)
        {
            StringBuilder versions = new StringBuilder();
            Version highest = null;
            try
            {
                foreach (string subKey in subKeys)
                {
                    if (!subKey.StartsWith("v", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    object version = GetRegistryValue(regKey + "\\" + subKey, "Version", RegistryValueKind.String);
                    if (version == null)
                    {
                        version = GetRegistryValue(regKey + "\\" + subKey + "\\Full", "Version", RegistryValueKind.String);
                    }
                    Match versionMatch = Regex.Match(Convert.ToString(version), @"^\d+\.\d+");
                    if (versionMatch.Success)
                    {
                        versions.Append((versions.Length > 0) ? ", " : string.Empty).Append(version);
                        Version found = new Version(versionMatch.Value);
                        if (highest == null || found > highest)
                        {
                            highest = found;
                        }
                    }
                }
                if (highest != null)
                {
                    AddNameValueToCollection(displayName, versions.ToString());
                    AddNameValueToCollection(expected, highest.ToString());
                }
                else
                {
                    AddNameValueToCollection(displayName, objRM.GetString("m_NotInstalled", originalCulture));
                    AddNameValueToCollection(expected, "-1");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetDotNetFrameworkVersion " + ex.Message);
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection(displayName, m_notDetermined);
                AddNameValueToCollection(expected, "-1");
            }
        }

        /// <summary>
        /// Records each Acrobat Reader version subkey (e.g. "9.0", "DC") and their number as
        /// AcrobatVersionCount.
        /// </summary>
        private void GetAcrobatRdrVersion(string[] subKeys, string displayName)
        {
            int versionCount = 0;
            foreach (string subKey in subKeys)
            {
                if (Regex.IsMatch(subKey, @"^(\d+(\.\d+)*|DC)$", RegexOptions.IgnoreCase))
                {
                    AddNameValueToCollection(displayName, subKey.ToUpperInvariant());
                    versionCount++;
                }
            }
            if (versionCount == 0 && !HasKeyInNameValueCollection(m_nameValColl, displayName))
            {
                AddNameValueToCollection(displayName, objRM.GetString("m_NotInstalled", originalCulture));
            }
            AddNameValueToCollection("AcrobatVersionCount", versionCount.ToString());
        }

        /// <summary>
        /// Records the WSE version from the default value of its first subkey; the check key gets its
        /// major.minor, or "-1" when there is none.
        /// </summary>
        private void GetWSEVersion(object regValue, string displayName, string expected)
        {
            Match versionMatch = Regex.Match(Convert.ToString(regValue), @"\d+\.\d+");
            if (versionMatch.Success)
            {
                AddNameValueToCollection(displayName, Convert.ToString(regValue));
                AddNameValueToCollection(expected, versionMatch.Value);
            }
            else
            {
                AddNameValueToCollection(displayName, objRM.GetString("m_NotInstalled", originalCulture));
                AddNameValueToCollection(expected, "-1");
            }
        }
        #endregion

        #region Registry checks
        /// <summary>
        /// Security policy settings: one "value : data" line per RegInfo of the Info SecurityPolicy for the
        /// OS code.
        /// </summary>
        private void GetSecurityPolicy()
        {
            GetRegistrySettingLines("SecurityPolicy");
        }

        /// <summary>
        /// Folder option settings: one "value : data" line per RegInfo of the Info FolderOptions for the OS code.
        /// </summary>
        private void GetFolderOptions()
        {
            GetRegistrySettingLines("FolderOptions");
        }

        /// <summary>
        /// Logon policy settings: one "value : data" line per RegInfo of the Info LogonPolicy for the OS code.
        /// </summary>
        private void GetLogonPolicy()
        {
            GetRegistrySettingLines("LogonPolicy");
        }

        /// <summary>
        /// Windows Update settings: one "value : data" line per RegInfo of the Info WindowsUpdateStatus for
        /// the OS code.
        /// </summary>
        private void GetWindowsUpdateStatus()
        {
            GetRegistrySettingLines("WindowsUpdateStatus");
        }

        /// <summary>
        /// Internet Explorer version: the first RegInfo of the Info MicrosoftIEVersion for the OS code that
        /// holds a value (svcVersion before Version, as the config orders them).
        /// </summary>
        private void GetMicrosoftIEVersion()
        {
            string infoName = "MicrosoftIEVersion";
            string version = null;
            try
            {
                XmlNodeList configNodeList = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo/Info[@name='" + infoName + "']/RegInfo[@os='" + m_osVersionCode + "']");
                if (configNodeList.Count > 0)
                {
                    foreach (XmlNode node in configNodeList)
                    {
                        version = Convert.ToString(GetRegistryValue(node.Attributes["key"].Value, node.Attributes["value"].Value, RegistryValueKind.String));
                        if (!string.IsNullOrEmpty(version))
                        {
                            break;
                        }
                    }
                    AddNameValueToCollection(infoName, string.IsNullOrEmpty(version) ? objRM.GetString("m_NotInstalled", originalCulture) : version);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetMicrosoftIEVersion");
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection(infoName, m_notDetermined);
            }
        }

        /// <summary>
        /// Microsoft Office versions: the version-named subkeys (e.g. "16.0") of each RegInfo key of the Info
        /// MsOfficeVersion for the OS code in which "value" ("relative key\value name", e.g.
        /// "Common\InstallRoot\Path") can be read; joined with commas.
        /// </summary>
        private void GetMsOfficeVersion()
        {
            string infoName = "MsOfficeVersion";
            StringBuilder versions = new StringBuilder();
            try
            {
                XmlNodeList configNodeList = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo/Info[@name='" + infoName + "']/RegInfo[@os='" + m_osVersionCode + "']");
                if (configNodeList.Count > 0)
                {
                    foreach (XmlNode node in configNodeList)
                    {
                        string configRegKey = node.Attributes["key"].Value;
                        string configRegInfo = node.Attributes["value"].Value;
                        int separator = configRegInfo.LastIndexOf('\\');
                        string[] subKeyNames = EnumerateKeys(configRegKey);
                        if (subKeyNames == null)
                        {
                            continue;
                        }
                        foreach (string subKeyName in subKeyNames)
                        {
                            if (Regex.IsMatch(subKeyName, @"^\d+\.\d+$") && GetRegistryValue(configRegKey + "\\" + subKeyName
                                + ((separator < 0) ? string.Empty : "\\" + configRegInfo.Substring(0, separator)),
                                configRegInfo.Substring(separator + 1), RegistryValueKind.String) != null)
                            {
                                versions.Append((versions.Length > 0) ? "," : string.Empty).Append(subKeyName);
                            }
                        }
                    }
                    AddNameValueToCollection(infoName, (versions.Length > 0) ? versions.ToString() : objRM.GetString("m_NotInstalled", originalCulture));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetMsOfficeVersion");
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection(infoName, m_notDetermined);
            }
        }

        /// <summary>
        /// Records for the Info one "value : data" line per RegInfo for the OS code; "not determined" when none of them can be read. Nothing is recorded when the config has
        /// no such RegInfo.
        /// </summary>
        private void GetRegistrySettingLines(string infoName)
        {
            StringBuilder configValue = new StringBuilder();
            try
            {
                XmlNodeList configNodeList = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo/Info[@name='" + infoName + "']/RegInfo[@os='" + m_osVersionCode + "']");
                if (configNodeList.Count > 0)
                {
                    foreach (XmlNode node in configNodeList)
                    {
                        string configRegKey = node.Attributes["key"].Value;
                        string configRegInfo = node.Attributes["value"].Value;
                        object regValue = GetRegistryValue(configRegKey, configRegInfo, RegistryValueKind.DWord);
                        if (regValue != null)
                        {
                            configValue.Append(configRegInfo).Append(" : ").Append(regValue).Append(Environment.NewLine);
                        }
                    }
                    AddNameValueToCollection(infoName, (configValue.Length > 0) ? configValue.ToString().TrimEnd() : m_notDetermined);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while retrieving registry for " + infoName);
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection(infoName, m_notDetermined);
            }
        }
        #endregion
    }
}
