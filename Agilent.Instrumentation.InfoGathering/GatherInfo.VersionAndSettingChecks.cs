/*
 * Gathers software versions and system settings from the machine named by MachineName, driven by
 * the config XML in m_configXmlDoc. Each method finds its Info, RegInfo or WMIInfo nodes, usually
 * filtered by m_osVersionCode or OSType. It reads the registry through GetRegistryValue or
 * EnumerateKeys (WMI StdRegProv), or runs a WMI query, and records name/value pairs with
 * AddNameValueToCollection. Several methods also record a companion flag whose key comes from the
 * config rather than the code, and status words are localized through objRM. Most failures are
 * traced and published through ExceptionHandler and then absorbed; GetInstalledProductVersion and
 * the path split in GetBootPVersion can throw to the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Diagnostics;

using System.Management;
using Microsoft.Win32;

using System.Resources;

using System.Data;
using System.Text.RegularExpressions;


using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;

namespace Agilent.Instrumentation.InfoGathering
{
    public partial class GatherInfo
    {
        /// <summary>
        /// Records OracleInstalled, OracleVersion and OracleServiceStatus in three stages:
        /// detection through registry value names, version from oracle.exe under ORACLE_HOME, and
        /// service state through WMI. The version and service stages run only after detection
        /// succeeds. OracleVersion holds the major version when it can be read, "-1" when Oracle is
        /// installed but the version is unreadable or the method fails, and "0" when Oracle is not
        /// installed.
        /// </summary>
        private void GetOracleDetails()
        {
            // Definition of Local Variables
            string configRegKey = null;
            string configOSType = null;
            XmlNodeList configNodeList = null;
            XmlNode serviceConfigNode = null;
            string queryNameSpace = null;
            string queryClass = null;
            ManagementObjectCollection queryObjectCollection = null;

            // Definition of flags to check Oracle installed & servie running
            bool oracleInstalled = false;
            // Both flags start false, so a detection or query failure caught by an inner catch is
            // reported as not installed or not running rather than stopping the method.
            bool oracleServiceRunning = false;

            string[] subKeyNames = null;
            string[] valueNames = null;

            // string variable defined to holde registry key path for versioninfo
            string versionInfoRegPath = null;
            string versionInfoHomeFoldPath = null;
            string oracleFileVersion = null;
            Match oracleMatch;
            string[] oracleVersionParts = null;
            FileVersionInfo oracleVer;

            try
            {
                // Apply the tweak information from the config XML document
                configNodeList = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='Oracle']/Info[@name='OracleInstalled']/RegInfo");

                // Each RegInfo node names a parent key whose sub keys are scanned. Nodes whose
                // ostype differs from OSType are skipped, and the loop stops at the first node
                // that detects Oracle.
                foreach (XmlNode node in configNodeList)
                {
                    if (node != null)
                    {
                        // A node without a key or ostype attribute throws here, outside the inner
                        // try, which sends control to the outer catch and records every entry as
                        // not determined.
                        configRegKey = node.Attributes["key"].Value;
                        configOSType = node.Attributes["ostype"].Value;

                        if (configOSType == OSType)
                        {
                            try
                            {

                                if (!string.IsNullOrEmpty(configRegKey))
                                {

                                    // A null result means the enumeration failed; this node then
                                    // simply yields no match and the next node is tried.
                                    subKeyNames = EnumerateKeys(configRegKey);

                                    if (subKeyNames != null)
                                    {
                                        foreach (string subKeyName in subKeyNames)
                                        {

                                            // The sub key's values are listed on the target
                                            // machine through WMI, as its sub keys are.
                                            versionInfoRegPath = configRegKey + "\\" + subKeyName;
                                            valueNames = EnumerateValues(versionInfoRegPath);
                                            if (valueNames != null)
                                            {
                                                foreach (string name in valueNames)
                                                {
                                                    // The match is unanchored and case-sensitive. A
                                                    // value name such as ORA_DB_AUTOSTART matches
                                                    // because \w also accepts underscores, and so does
                                                    // any longer name containing such a run.
                                                    oracleMatch = Regex.Match(name, @"ORA\w+AUTOSTART");
                                                    if (oracleMatch.Success)
                                                    {
                                                        oracleInstalled = true;
                                                        break;
                                                    }
                                                }
                                            }

                                            // Leaving on the first match keeps versionInfoRegPath
                                            // at the sub key that matched, which the version step
                                            // below reads ORACLE_HOME from.
                                            if (oracleInstalled)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A registry failure for one node is logged and published but not
                                // rethrown, so the remaining configured nodes are still tried.
                                Trace.WriteLineIf(traceSwitch.TraceError,
                                                    "Error: error occured while retrieving registry in GetOracleDetails");
                                ExceptionHandler.Publish(ex);
                            }
                        }
                    }

                    // Stops the outer scan once Oracle is found, which leaves versionInfoRegPath
                    // at the matching sub key.
                    if (oracleInstalled)
                    {
                        break;
                    }
                }

                if (oracleInstalled)
                {
                    // The status text comes from the resource manager, so the recorded value is
                    // localized rather than a fixed code.
                    AddNameValueToCollection("OracleInstalled", objRM.GetString("m_Installed"));
                }
                else
                {
                    AddNameValueToCollection("OracleInstalled", objRM.GetString("m_NotInstalled"));
                }




                if (oracleInstalled)
                {

                    // Retrieving Version 
                    try
                    {
                        if (versionInfoRegPath != null)
                        {
                            // If ORACLE_HOME is absent, the path is empty, so the version stays
                            // unset and "-1" is reported.
                            versionInfoHomeFoldPath = Convert.ToString(GetRegistryValue(versionInfoRegPath, "ORACLE_HOME", RegistryValueKind.String));
                            if (!string.IsNullOrEmpty(versionInfoHomeFoldPath))
                            {
                                versionInfoHomeFoldPath = versionInfoHomeFoldPath + @"\bin\oracle.exe";
                                // FileVersionInfo reads this path on the machine running the code.
                                // A missing file throws, and the catch below turns that into a
                                // version of "-1".
                                oracleVer = FileVersionInfo.GetVersionInfo(versionInfoHomeFoldPath);
                                oracleFileVersion = oracleVer.FileVersion;
                                oracleVersionParts = oracleFileVersion.Split('.');
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError,
                                            "Error: error occured while retrieving registry in GetOracleDetails");
                        ExceptionHandler.Publish(ex);
                    }

                    // Split always returns at least one element, so index 0 is present whenever
                    // the array is non-null; an empty first part still falls back to "-1".
                    if (oracleVersionParts != null && !string.IsNullOrEmpty(oracleVersionParts[0]))
                    {
                        AddNameValueToCollection("OracleVersion", oracleVersionParts[0]);
                    }
                    else
                    {
                        AddNameValueToCollection("OracleVersion", "-1");
                    }

                    // Retreiving oracle service status
                    serviceConfigNode = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo[@name='Oracle']/Info[@name='OracleServiceStatus']/WMIInfo");

                    if (serviceConfigNode != null)
                    {
                        // A missing namespace or class attribute throws here, outside the inner
                        // try, and is handled by the outer catch.
                        queryNameSpace = serviceConfigNode.Attributes["namespace"].Value;
                        queryClass = serviceConfigNode.Attributes["class"].Value;
                        try
                        {
                            if (!string.IsNullOrEmpty(queryNameSpace) && !string.IsNullOrEmpty(queryClass))
                            {

                                // For a configured class C the query reads SELECT * FROM C Where
                                // Name LIKE 'OracleService%', matching every service whose Name
                                // starts with OracleService.
                                queryObjectCollection = ExecuteWMIQuery(queryNameSpace, "SELECT * FROM " + queryClass + @" Where Name LIKE 'OracleService%'");
                                if (queryObjectCollection != null && queryObjectCollection.Count > 0)
                                {
                                    foreach (ManagementObject oc in queryObjectCollection)
                                    {
                                        // One running instance is enough. A null State makes
                                        // ToString throw, and the catch leaves the service
                                        // reported as not running.
                                        if (oc["State"].ToString() == "Running")
                                        {
                                            oracleServiceRunning = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError,
                                                    "Error: error occured while retrieving registry in GetOracleDetails");
                            ExceptionHandler.Publish(ex);
                        }
                    }

                    if (oracleServiceRunning)
                    {
                        AddNameValueToCollection("OracleServiceStatus", objRM.GetString("m_Running"));
                    }
                    else
                    {
                        AddNameValueToCollection("OracleServiceStatus", objRM.GetString("m_NotRunning"));
                    }
                }
                else
                {
                    // "0" marks Oracle as not installed, as distinct from the "-1" of an installed
                    // but unreadable version.
                    AddNameValueToCollection("OracleVersion", "0");
                    AddNameValueToCollection("OracleServiceStatus", objRM.GetString("m_NotApplicable"));
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError,
                                        "Error: error occured in GetOracleDetails");
                ExceptionHandler.Publish(ex);

                // Reached only by failures outside the inner try blocks, such as a missing config
                // attribute or a failed resource lookup. It records all three entries as
                // undetermined, with "-1" for the version.
                AddNameValueToCollection("OracleInstalled", m_notDetermined);
                AddNameValueToCollection("OracleVersion", "-1");
                AddNameValueToCollection("OracleServiceStatus", m_notDetermined);

            }
        }


        /// <summary>
        /// Reads the registry value named by the BITSIsAPIStatus config node for the current OS
        /// code and records a two-character code. That code is "11" for a value of 1, "10" for any
        /// other non-empty value, and "0" when the value is empty, missing or unreadable. Without a
        /// config node for this OS, nothing is recorded.
        /// </summary>
        private void GetBITSIsAPIStatus()
        {
            string regKey = null;
            string regInfo = null;
            string bitIsAPIStatus = null;

            try
            {

                // Only the first RegInfo whose os attribute equals m_osVersionCode is used; other
                // OS entries are ignored.
                XmlNode configNode = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo[@name='BITSConfiguration']/Info[@name='BITSIsAPIStatus']/RegInfo[@os='" + m_osVersionCode + "']");

                if (configNode != null)
                {
                    bitIsAPIStatus = null;
                    regKey = null;
                    regInfo = null;
                    regKey = configNode.Attributes["key"].Value;
                    regInfo = configNode.Attributes["value"].Value;


                    //Get BITSIsAPIStatus from regsitry
                    try
                    {
                        // Both attributes must be non-empty. Otherwise no lookup happens and the
                        // status falls through to "0".
                        if (!string.IsNullOrEmpty(regKey) && !string.IsNullOrEmpty(regInfo))
                        {
                            // If the value comes back null, Convert.ToString turns it into an
                            // empty string and "0" is recorded below.
                            bitIsAPIStatus = Convert.ToString(GetRegistryValue(regKey, regInfo, RegistryValueKind.String));
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError,
                                                "Error: error occured while retrieving registry from BITSConfiguration");
                        ExceptionHandler.Publish(ex);
                    }

                    //Status of BITIsAPI value
                    if (!string.IsNullOrEmpty(bitIsAPIStatus))
                    {
                        // A stored 1 becomes "11" and a stored 0 becomes "10", so any code
                        // beginning with 1 means a value was found.
                        if (bitIsAPIStatus == "1")
                        {
                            bitIsAPIStatus = "11";
                        }
                        else
                        {
                            bitIsAPIStatus = "10";
                        }
                        AddNameValueToCollection("BITSIsAPIStatus", bitIsAPIStatus);
                    }
                    else
                    {
                        // "0" covers a missing value, empty attributes and a failed registry read
                        // alike.
                        AddNameValueToCollection("BITSIsAPIStatus", "0");
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError,
                                        "Error: error occured in GetBITSIsAPIStatus");
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>
        /// Reads the BITSManagerStatus config node's registry value and applies the same "11", "10"
        /// or "0" mapping as GetBITSIsAPIStatus, storing it under BITSManagerStatus.
        /// </summary>
        private void GetBITSManagerStatus()
        {
            string regKey = null;
            string regInfo = null;
            string bitsManagerStatus = null;

            try
            {

                XmlNode configNode = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo[@name='BITSConfiguration']/Info[@name='BITSManagerStatus']/RegInfo[@os='" + m_osVersionCode + "']");

                // With no RegInfo for the current OS code, the method records nothing under
                // BITSManagerStatus.
                if (configNode != null)
                {
                    bitsManagerStatus = null;
                    regKey = null;
                    regInfo = null;
                    regKey = configNode.Attributes["key"].Value;
                    regInfo = configNode.Attributes["value"].Value;


                    //Get BITSManagerStatus from regsitry
                    try
                    {
                        if (!string.IsNullOrEmpty(regKey) && !string.IsNullOrEmpty(regInfo))
                        {
                            // A null value becomes an empty string through Convert.ToString, which
                            // leads to "0" below.
                            bitsManagerStatus = Convert.ToString(GetRegistryValue(regKey, regInfo, RegistryValueKind.String));
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError,
                                                "Error: error occured while retrieving registry from BITSConfiguration");
                        ExceptionHandler.Publish(ex);
                    }

                    //Status of BITIsAPI value
                    if (!string.IsNullOrEmpty(bitsManagerStatus))
                    {
                        // For example, a stored 0 yields "10" and a stored 1 yields "11".
                        if (bitsManagerStatus == "1")
                        {
                            bitsManagerStatus = "11";
                        }
                        else
                        {
                            bitsManagerStatus = "10";
                        }
                        AddNameValueToCollection("BITSManagerStatus", bitsManagerStatus);
                    }
                    else
                    {
                        AddNameValueToCollection("BITSManagerStatus", "0");
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError,
                                        "Error: error occured in GetBITSManagerStatus");
                ExceptionHandler.Publish(ex);
            }
        }


        /// <summary>
        /// Records the sub key names of a configured registry key as a comma-separated list under
        /// SCSIInterfacePortNo. If no list can be built, it records the localized Not Installed
        /// text instead.
        /// </summary>
        private void GetSCSIInterface()
        {
            string regKey = null;
            string regInfo = null;
            string SCSIInterfacePort = null;

            try
            {

                string OS = m_osVersionCode;
                string configOS = string.Empty;
                XmlNode configNode = null;
                XmlNodeList nodeList = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='SCSIInterfacePortNo']/Info/RegInfo");

                foreach (XmlNode node in nodeList)
                {
                    // A missing os attribute throws and ends the method through the outer catch,
                    // with nothing recorded.
                    configOS = node.Attributes["os"].Value;
                    // This is a substring test, so an os attribute listing several codes matches
                    // any of them. The loop doesn't break, so the last matching node wins.
                    if (configOS.Contains(OS))
                        configNode = node;
                }

                if (configNode != null)
                {
                    SCSIInterfacePort = null;
                    regKey = null;
                    regInfo = null;
                    regKey = configNode.Attributes["key"].Value;
                    regInfo = configNode.Attributes["value"].Value;


                    //Get SCSI interface ports from regsitry
                    try
                    {
                        // The lookup runs only when both the key and value attributes are
                        // non-empty; otherwise the list stays empty.
                        if (!string.IsNullOrEmpty(regKey) && !string.IsNullOrEmpty(regInfo))
                        {
                            // A null result from a failed enumeration makes the Length check
                            // throw. The catch below then leaves the list empty, so Not Installed
                            // is recorded.
                            string[] SCSIInterfacePortNo = EnumerateKeys(regKey);
                            if (SCSIInterfacePortNo.Length > 0)
                            {
                                foreach (string value in SCSIInterfacePortNo)
                                {
                                    if (string.IsNullOrEmpty(SCSIInterfacePort))
                                    {
                                        SCSIInterfacePort = value;
                                    }
                                    else
                                    {
                                        // Sub keys "Scsi Port 0" and "Scsi Port 1" become "Scsi
                                        // Port 0,Scsi Port 1".
                                        SCSIInterfacePort = SCSIInterfacePort + "," + value;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError,
                                                "Error: error occured while retrieving registry from GetSCSIInterface");
                        ExceptionHandler.Publish(ex);
                    }


                }


                // This entry is recorded even when no config node matched, so SCSIInterfacePortNo
                // is written unless the outer try fails first.
                if (!string.IsNullOrEmpty(SCSIInterfacePort))
                {
                    AddNameValueToCollection("SCSIInterfacePortNo", SCSIInterfacePort);
                }
                else
                {
                    AddNameValueToCollection("SCSIInterfacePortNo", objRM.GetString("m_NotInstalled", originalCulture));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError,
                                        "Error: error occured in GetSCSIInterface");
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>
        /// Builds one multi-line text entry per FolderOptionsCheck Info element. For each known
        /// check that has a RegInfo for the current OS, it appends the check's localized
        /// description, a localized Selected or Not Selected word, and the raw value in
        /// parentheses.
        /// </summary>
        private void GetFolderOptionsToCheck()
        {
            StringBuilder configValue = null;
            string InfoName = null;
            string configSection = null;
            // Maps each checkName attribute value to the resource key of its description. Checks
            // not listed here are never read, even if the config has RegInfo nodes for them.
            Dictionary<string, string> infoCheckObj = new Dictionary<string, string>();

            infoCheckObj.Add("WebView", "m_WebViewDesc");
            infoCheckObj.Add("ClassicViewState", "m_classicViewStateDesc");
            infoCheckObj.Add("HideFileExt", "m_HideFileExtDesc");
            infoCheckObj.Add("FullPath", "m_FullPathDesc");
            infoCheckObj.Add("forceguest", "m_forceguestDesc");
            infoCheckObj.Add("Hidden", "m_HiddenDesc");



            // Definition of Local Variables
            string configRegKey = null;
            string configLevel = null;
            XmlNodeList configNodeList = null;

            try
            {

                // Apply the tweak information from the config XML document
                if (m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo[@name='FolderOptionsCheck']/Info") != null)
                {

                    configNodeList = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='FolderOptionsCheck']/Info");

                    foreach (XmlNode configNode in configNodeList)
                    {
                        // A fresh builder per Info element keeps each entry's text separate.
                        configValue = new StringBuilder();
                        // The name attribute is both the entry key and part of the nested XPath. A
                        // missing name attribute throws, ending all remaining Info elements
                        // through the outer catch.
                        InfoName = configNode.Attributes["name"].Value;
                        configSection = "ConfigInfo/GroupInfo[@name='FolderOptionsCheck']/Info[@name='" + InfoName + "']";

                        configRegKey = null;
                        configLevel = null;


                        foreach (KeyValuePair<string, string> check in infoCheckObj)
                        {
                            // Getting information from configXmlDocument
                            XmlNode folderOptionNode = m_configXmlDoc.SelectSingleNode(configSection + @"/RegInfo[@os='" + m_osVersionCode + @"' and @checkName='" + check.Key + @"']");

                            if (folderOptionNode != null)
                            {
                                configRegKey = folderOptionNode.Attributes["key"].Value;
                                configLevel = folderOptionNode.Attributes["value"].Value;

                                // The localized description comes first, followed by the state
                                // word and the raw value.
                                configValue.Append(objRM.GetString(check.Value, originalCulture));

                                // Getting information from registry file; an absent value is not determined
                                string regValue = Convert.ToString(GetRegistryValue(configRegKey, configLevel, RegistryValueKind.DWord) ?? m_notDetermined);
                                // "0" and "2" both map to Not Selected and "1" to Selected. For
                                // example, HideFileExt with a stored 1 appends its description,
                                // the Selected text, "(HideFileExt : 1)" and a newline.
                                switch (regValue)
                                {
                                    case "0":
                                        configValue.Append(objRM.GetString("m_NotSelected", originalCulture));
                                        break;

                                    case "1":
                                        configValue.Append(objRM.GetString("m_Selected", originalCulture));
                                        break;

                                    case "2":
                                        configValue.Append(objRM.GetString("m_NotSelected", originalCulture));
                                        break;

                                    default:
                                        break;
                                }
                                configValue.Append("(");
                                configValue.Append(check.Key);
                                configValue.Append(" : ");
                                configValue.Append(regValue);
                                configValue.Append(")");
                                configValue.Append(Environment.NewLine);
                            }
                        }
                        // With no matching checks the builder is empty and the entry is empty;
                        // otherwise it ends with a newline, so the comma test only trims when the
                        // newline is a single character.
                        if (configValue.Length > 1 && configValue[configValue.Length - 2] == ',') configValue.Remove(configValue.Length - 2, 2);
                        // The entry is recorded even when its text is empty.
                        AddNameValueToCollection(InfoName, configValue.ToString());
                        configValue = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError,
                    "Error: error occured while retrieving folder option from registry. " + ex.Message);
                ExceptionHandler.Publish(ex);

            }
        }


        /// <summary>
        /// Checks whether the last segment of regKey exists as a sub key of its parent. It records
        /// the key name under infoName and a flag under expectedCheck. For example, A\B\C is split
        /// into parent A\B and name C.
        /// </summary>
        private void GetBootPVersion(string regKey, string infoName, string expectedCheck)
        {
            // Definition of Local Variables
            string keyName = regKey.Substring(regKey.LastIndexOf(@"\") + 1);
            // regKey must contain a backslash. These lines run before the try, so a path without
            // one makes Substring throw to the caller.
            string parentKey = regKey.Substring(0, regKey.LastIndexOf(@"\"));
            string expectedFlag = string.Empty;
            try
            {
                string[] bootkeys = EnumerateKeys(parentKey);

                // A null array means the enumeration failed, which is reported as not installed
                // below.
                if (bootkeys != null)
                {
                    if (bootkeys.Length > 0)
                    {
                        foreach (string key in bootkeys)
                        {
                            // The comparison is an exact, case-sensitive string match.
                            if (key == keyName)
                            {
                                AddNameValueToCollection(infoName, key);
                                expectedFlag = "1";
                            }
                        }
                        // The flag is "1" when the key was found and an empty string otherwise. An
                        // empty but non-null array records nothing at all.
                        AddNameValueToCollection(expectedCheck, expectedFlag);

                    }
                }
                else
                {
                    // A failed enumeration records Not Installed with flag "0".
                    AddNameValueToCollection(infoName, objRM.GetString("m_NotInstalled", originalCulture));
                    AddNameValueToCollection(expectedCheck, "0");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError,
                                   "Error: error occured in GetBootPVersion" + ex.Message);
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>
        /// Records the registry version string under AgilentIOLibrary, plus a "1" or "0" flag under
        /// a key taken from the AgilentIOLibraryCount config entry.
        /// </summary>
        private void GetAgilentIOLibraryVersion()
        {
            string configRegKey = null;
            string configRegInfo = null;
            string productVersion = null;
            string infoName = "AgilentIOLibrary";

            try
            {

                if (m_configXmlDoc.SelectSingleNode(@"ConfigInfo/GroupInfo/Info[@name='" + infoName + "']") != null)
                {

                    // Uses the first Info with this name found in any GroupInfo, then the RegInfo
                    // for the current OS code beneath it.
                    XmlNode parentNode = m_configXmlDoc.SelectSingleNode(@"ConfigInfo/GroupInfo/Info[@name='" + infoName + "']");
                    XmlNode configNode = parentNode.SelectSingleNode(@"RegInfo[@os='" + m_osVersionCode + "']");
                    string expected = null;
                    if (m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo/Info[@name='AgilentIOLibraryCount']/RegInfo[@expected]") != null)
                    {
                        // The flag key is the value of the first attribute of the
                        // AgilentIOLibraryCount Info element, reached through its RegInfo child
                        // that has an expected attribute. Without that node the key stays null.
                        expected = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo/Info[@name='AgilentIOLibraryCount']/RegInfo[@expected]").ParentNode.Attributes[0].Value;
                    }

                    //Get IOlibrarySure version
                    if (configNode != null)
                    {
                        configRegKey = configNode.Attributes["key"].Value;
                        configRegInfo = configNode.Attributes["value"].Value;
                        object RegValue = GetRegistryValue(configRegKey, configRegInfo, RegistryValueKind.String);
                        // Any non-null value counts as installed, including an empty string.
                        if (RegValue != null)
                        {
                            productVersion = Convert.ToString(RegValue);
                            AddNameValueToCollection(infoName, productVersion);
                            AddNameValueToCollection(expected, "1");
                        }
                        else
                        {
                            AddNameValueToCollection(infoName, objRM.GetString("m_NotInstalled", originalCulture));
                            AddNameValueToCollection(expected, "0");
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                Trace.WriteLineIf(traceSwitch.TraceError, "Error: Error in method GetGPIBLibraryVersion on system( " + MachineName + ").");
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>
        /// Records the GPIB library version string and a "1" or "0" flag. The flag key is the first
        /// attribute of the GPIBLibraryCount Info element, reached through its WMIInfo child that
        /// has an expected attribute. Unlike the IO library check, a missing RegInfo for the
        /// current OS also records Not Installed with flag "0".
        /// </summary>
        private void GetGPIBLibraryVersion()
        {
            string configRegKey = null;
            string configRegInfo = null;
            string productVersion = null;
            string infoName = "GPIBLibrary";

            try
            {

                if (m_configXmlDoc.SelectSingleNode(@"ConfigInfo/GroupInfo/Info[@name='" + infoName + "']") != null)
                {

                    XmlNode parentNode = m_configXmlDoc.SelectSingleNode(@"ConfigInfo/GroupInfo/Info[@name='" + infoName + "']");
                    XmlNode configNode = parentNode.SelectSingleNode(@"RegInfo[@os='" + m_osVersionCode + "']");
                    string expected = null;
                    if (m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo/Info[@name='GPIBLibraryCount']/WMIInfo[@expected]") != null)
                    {
                        expected = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo/Info[@name='GPIBLibraryCount']/WMIInfo[@expected]").ParentNode.Attributes[0].Value;
                    }

                    //Get GPIBLibrary version
                    if (configNode != null)
                    {
                        configRegKey = configNode.Attributes["key"].Value;
                        configRegInfo = configNode.Attributes["value"].Value;
                        object RegValue = GetRegistryValue(configRegKey, configRegInfo, RegistryValueKind.String);
                        // A non-null registry value is taken as the installed version and gives
                        // flag "1".
                        if (RegValue != null)
                        {
                            productVersion = Convert.ToString(RegValue);
                            AddNameValueToCollection(infoName, productVersion);
                            AddNameValueToCollection(expected, "1");
                        }
                        else
                        {
                            AddNameValueToCollection(infoName, objRM.GetString("m_NotInstalled", originalCulture));
                            AddNameValueToCollection(expected, "0");
                        }

                    }
                    else
                    {
                        // Reached when the config has no RegInfo for this OS code; it is treated
                        // the same as a missing registry value.
                        AddNameValueToCollection(infoName, objRM.GetString("m_NotInstalled", originalCulture));
                        AddNameValueToCollection(expected, "0");
                    }
                }
            }
            catch (Exception ex)
            {

                Trace.WriteLineIf(traceSwitch.TraceError, "Error: Error in method GetGPIBLibraryVersion on system( " + MachineName + ").");
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>
        /// Reads a hexadecimal string from the registry and records it as a decimal number under
        /// NonUnicodeLanguage. Nothing is recorded when the config has no entry for the current OS
        /// or the read fails.
        /// </summary>
        private void GetLanguageForNonUnicode()
        {
            string regKey = null;
            string regInfo = null;
            string langID = null;
            string infoName = "NonUnicodeLanguage";
            try
            {
                if (m_configXmlDoc.SelectSingleNode(@"ConfigInfo/GroupInfo/Info[@name='" + infoName + "']") != null)
                {

                    XmlNode parentNode = m_configXmlDoc.SelectSingleNode(@"ConfigInfo/GroupInfo/Info[@name='" + infoName + "']");
                    XmlNode configNode = parentNode.SelectSingleNode(@"RegInfo[@os='" + m_osVersionCode + "']");



                    if (configNode != null)
                    {
                        regKey = configNode.Attributes["key"].Value;
                        regInfo = configNode.Attributes["value"].Value;
                        // The value is parsed as base 16, so "0409" gives 1033. A missing value
                        // becomes an empty string, which the base-16 parse rejects by throwing,
                        // leaving the entry unrecorded through the outer catch.
                        langID = Convert.ToInt32(Convert.ToString(GetRegistryValue(regKey, regInfo, RegistryValueKind.String)), 16).ToString();
                        AddNameValueToCollection(infoName, langID);

                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError,
                                   "Error: error occured in GetLanguageForNonUnicode" + ex.Message);
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>
        /// Walks every RegInfo whose value attribute is "subkey" and dispatches on the display name
        /// to the .NET, Acrobat, WSE or BootP checks. Each check receives the enumerated sub keys
        /// or the key path. This method has no try block, so a malformed config throws to the
        /// caller.
        /// </summary>
        private void GetInstalledProductVersion()
        {
            // Definition of Local Variables
            string configSection = null;
            string displayName = null;
            string configRegKey = null;
            XmlNode configNode = null;
            string configOSType = null;
            string expected = null;
            if (m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo/Info/RegInfo[@value='subkey']") != null && m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo/Info/RegInfo[@value='subkey']").Count > 0)
            {
                // The same node set is selected anew here; each node drives one dispatch below.
                foreach (XmlNode node in m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo/Info/RegInfo[@value='subkey']"))
                {
                    // The Info's name must also be the name of a GroupInfo, whose first Info
                    // supplies the display name. If no such GroupInfo exists, the lookup returns
                    // null and the next line throws.
                    configSection = node.ParentNode.Attributes[@"name"].Value;
                    displayName = m_configXmlDoc.SelectSingleNode(@"ConfigInfo/GroupInfo[@name='" + configSection + "']/Info").Attributes[@"name"].Value;
                    configRegKey = node.Attributes[@"key"].Value;

                    // Sub keys are enumerated for every node before dispatch, even for names that
                    // no branch handles. A failed enumeration yields null.
                    string[] subKeyNames = EnumerateKeys(configRegKey);
                    expected = null;
                    configOSType = null;
                    // The flag key is the first attribute of the Info whose WMIInfo carries an
                    // expected attribute. It is reset to null for each node, so one group's key
                    // doesn't carry into the next.
                    if (m_configXmlDoc.SelectSingleNode(@"ConfigInfo/GroupInfo[@name='" + configSection + "']/Info/WMIInfo[@expected]") != null)
                    {
                        expected = m_configXmlDoc.SelectSingleNode(@"ConfigInfo/GroupInfo[@name='" + configSection + "']/Info/WMIInfo[@expected]").ParentNode.Attributes[0].Value;
                    }
                    // Names are compared in upper case, so config spelling may vary in case. A
                    // name matching none of the four branches records nothing.
                    if (displayName.ToUpper() == @"DOTNETVERSION")
                    {
                        if (subKeyNames != null && subKeyNames.Length > 0)
                        {
                            if (m_configXmlDoc.SelectSingleNode(@"ConfigInfo/GroupInfo[@name='" + configSection + "']/Info/WMIInfo[@expected]") != null)
                            {
                                expected = m_configXmlDoc.SelectSingleNode(@"ConfigInfo/GroupInfo[@name='" + configSection + "']/Info/WMIInfo[@expected]").ParentNode.Attributes[0].Value;
                            }
                            // The sub key list, display name, flag key and parent key are passed
                            // on, and the delegate records the results.
                            GetDotNetFrameworkVersion(subKeyNames, displayName, expected, configRegKey);
                        }
                        else
                        {
                            AddNameValueToCollection(displayName, objRM.GetString("m_NotInstalled", originalCulture));
                            // Not installed is flagged as "-1" here.
                            AddNameValueToCollection(expected, "-1");
                        }

                    }
                    else if (displayName.ToUpper() == @"ACROBATVERSION")
                    {
                        // A RegInfo without an os attribute throws here, ending the whole walk.
                        string configOS = node.Attributes[@"os"].Value;
                        // configOSType is reset for each node and only set when the attribute exists,
                        // so a node without ostype is skipped.
                        if (node.Attributes["ostype"] != null)
                        {
                            configOSType = node.Attributes["ostype"].Value;
                        }
                        // Both os and ostype must match; a node without ostype leaves configOSType
                        // null and is skipped.
                        if (configOS == m_osVersionCode && configOSType == OSType)
                        {

                            if (subKeyNames != null && subKeyNames.Length > 0)
                            {
                                GetAcrobatRdrVersion(subKeyNames, displayName);
                            }
                            else if (!HasKeyInNameValueCollection(m_nameValColl, displayName))
                            {
                                AddNameValueToCollection(displayName, objRM.GetString("m_NotInstalled", originalCulture));
                                AddNameValueToCollection("AcrobatVersionCount", "0");
                            }

                        }
                    }
                    else if (displayName.ToUpper() == @"WSEVERSION")
                    {

                        // Only ostype is checked for WSE; the os attribute plays no part in this
                        // branch.
                        if (node.Attributes["ostype"] != null)
                            configOSType = node.Attributes["ostype"].Value;
                        if (configOSType == OSType)
                        {
                            if (subKeyNames != null && subKeyNames.Length > 0)
                            {
                                // Only the first sub key is used; its default value, with an empty
                                // name, is read next.
                                configRegKey = configRegKey + @"\" + subKeyNames[0];
                                try
                                {

                                    object regValue = GetRegistryValue(configRegKey, @"", RegistryValueKind.String);
                                    GetWSEVersion(regValue, displayName, expected);
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLineIf(traceSwitch.TraceError,
                                                    "Error: error occured while getting WSEVERSION " + ex.Message);
                                    ExceptionHandler.Publish(ex);
                                    // On failure both entries are recorded as empty strings, which
                                    // differ from the Not Installed and "-1" used when no sub keys
                                    // exist.
                                    AddNameValueToCollection(displayName, string.Empty);
                                    AddNameValueToCollection(expected, string.Empty);
                                }
                            }
                            else
                            {
                                AddNameValueToCollection(displayName, objRM.GetString("m_NotInstalled", originalCulture));
                                AddNameValueToCollection(expected, "-1");
                            }
                        }
                    }
                    else if (displayName.ToUpper() == @"BOOTPVERSION")
                    {
                        string configOS = node.Attributes["os"].Value;
                        if (node.Attributes["ostype"] != null)
                        {
                            configOSType = node.Attributes["ostype"].Value;
                        }
                        if (configOS == m_osVersionCode)
                        {
                            // The configured and actual OS types must both be Bit32 or both be
                            // Bit64. A missing ostype attribute leaves configOSType null, which
                            // matches neither.
                            if (string.Equals(configOSType, OSTypeEnum.Bit32.ToString()) && string.Equals(OSType, OSTypeEnum.Bit32.ToString()))
                            {
                                GetBootPVersion(configRegKey, displayName, expected);
                            }
                            else if (string.Equals(configOSType, OSTypeEnum.Bit64.ToString()) && string.Equals(OSType, OSTypeEnum.Bit64.ToString()))
                            {
                                GetBootPVersion(configRegKey, displayName, expected);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads each LMDVersion RegInfo configured for the current OS code. Every non-null value
        /// is recorded under LMDVersion, so several entries may be stored. valueCount then decides
        /// which flag value goes under the key from the LMDVersionCount config entry.
        /// </summary>
        private void GetLMDVersion()
        {
            object regValue = null;
            // int to count the number of registry values present in LMD registry key
            int valueCount = 0;
            string OS = m_osVersionCode;
            string infoName = "LMDVersion";

            try
            {
                XmlNodeList configNodeList = m_configXmlDoc.SelectNodes(@"ConfigInfo/GroupInfo/Info[@name='" + infoName + "']/RegInfo[@os='" + OS + "']");

                string expected = null;
                if (m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo/Info[@name='LMDVersionCount']/RegInfo[@expected]") != null)
                {
                    expected = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo/Info[@name='LMDVersionCount']/RegInfo[@expected]").ParentNode.Attributes[0].Value;
                }
                // With no RegInfo for this OS code, nothing is recorded at all.
                if (configNodeList != null && configNodeList.Count > 0)
                {
                    foreach (XmlNode node in configNodeList)
                    {
                        string configRegKey = node.Attributes[@"key"].Value;
                        string configRegInfo = node.Attributes[@"value"].Value;
                        regValue = GetRegistryValue(configRegKey, configRegInfo, RegistryValueKind.String);
                        // Missing values are skipped without counting.
                        if (regValue != null)
                        {
                            valueCount++;
                            AddNameValueToCollection(infoName, regValue.ToString());
                        }
                    }
                    if (valueCount == 0)
                    {
                        AddNameValueToCollection(infoName, objRM.GetString("m_NotInstalled", originalCulture));
                        AddNameValueToCollection(expected, "1");
                    }
                    else
                    {
                        AddNameValueToCollection(expected, "0");
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError,
                                   "Error: error occured in GetProductVersion" + ex.Message);
                ExceptionHandler.Publish(ex);
            }

        }

        /// <summary>
        /// Reads each MasshunterVersion RegInfo for the current OS code and records every non-null
        /// value under MasshunterVersion. The flag under the MasshunterVersionCount key is "1" when
        /// at least one value was read and "0" otherwise. For example, with three configured values
        /// of which one exists, one version entry and flag "1" are recorded.
        /// </summary>
        private void GetMassHunterVersion()
        {
            object regValue = null;
            // int to count the number of registry values precent in Masshuntwe registry key
            int valueCount = 0;
            string OS = m_osVersionCode;
            string infoName = "MasshunterVersion";

            try
            {
                XmlNodeList configNodeList = m_configXmlDoc.SelectNodes(@"ConfigInfo/GroupInfo/Info[@name='" + infoName + "']/RegInfo[@os='" + OS + "']");

                string expected = null;
                if (m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo/Info[@name='MasshunterVersionCount']/RegInfo[@expected]") != null)
                {
                    expected = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo/Info[@name='MasshunterVersionCount']/RegInfo[@expected]").ParentNode.Attributes[0].Value;
                }
                // With no RegInfo for this OS code, neither a version nor a flag is recorded.
                if (configNodeList != null && configNodeList.Count > 0)
                {
                    foreach (XmlNode node in configNodeList)
                    {
                        string configRegKey = node.Attributes[@"key"].Value;
                        string configRegInfo = node.Attributes[@"value"].Value;
                        regValue = GetRegistryValue(configRegKey, configRegInfo, RegistryValueKind.String);
                        if (regValue != null)
                        {
                            valueCount++;
                            AddNameValueToCollection(infoName, regValue.ToString());
                        }
                    }
                    // A zero count means every configured value was missing, so Not Installed is
                    // recorded.
                    if (valueCount == 0)
                    {
                        AddNameValueToCollection(infoName, objRM.GetString("m_NotInstalled", originalCulture));
                        AddNameValueToCollection(expected, "0");
                    }
                    else
                    {
                        AddNameValueToCollection(expected, "1");
                    }

                }

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError,
                                   "Error: error occured in GetProductVersion" + ex.Message);
                ExceptionHandler.Publish(ex);
            }

        }

        /// <summary>
        /// Enumerates the sub keys (or, with EnumValues, the value names) of a registry key through WMI.
        /// </summary>
        /// <param name="registryKeyPath">Full path of the registry key.</param>
        /// <param name="methodName">The StdRegProv method: EnumKey or EnumValues.</param>
        /// <returns>The sub key (or value) names, or null on error.</returns>
        private string[] EnumerateKeys(string registryKeyPath, string methodName = "EnumKey")
        {
            // Definition of Local Variables
            uint defKey;
            // Stays empty until GetRegistryTreeValue fills it from the path.
            string subKeyName = string.Empty;

            try
            {

                // Parse the incoming path
                GetRegistryTreeValue(registryKeyPath, out subKeyName, out defKey);

                // Get the WMI control helper object
                ManagementPath managementPath = new ManagementPath(@"\\" + MachineName + @"\root\default" + ":" + "StdRegProv");
                ManagementScope managementScope = new ManagementScope(managementPath, m_connOptions);
                managementScope.Connect();

                // Get the WMI handler object for the method that the object provides
                ManagementClass managementHandler = new ManagementClass(managementScope, managementPath, new ObjectGetOptions());

                // Get and populate the in parameters
                ManagementBaseObject paramsOfMethod = managementHandler.GetMethodParameters(methodName);
                paramsOfMethod["hDefKey"] = defKey;
                paramsOfMethod["sSubKeyName"] = subKeyName;

                // Execute the method
                ManagementBaseObject outParams = managementHandler.InvokeMethod(methodName, paramsOfMethod, null);
                // Work with the result
                return (string[])outParams["sNames"];
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError,
                                    "Error: error occured while Enumerating registry keys " + ex.Message);
                ExceptionHandler.Publish(ex);
            }
            return null;

        }
    }

}
