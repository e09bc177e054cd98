/*
 * Collects machine configuration facts, mostly from registry values, and records each one as a
 * named entry with a status text taken from the resource strings, such as installed, not installed
 * or the not-determined message. Each check reads the locations to probe from the XML
 * configuration held in m_configXmlDoc, and stops at the first location that gives a positive
 * result. Most checks keep only RegInfo nodes whose ostype attribute equals m_osType. The
 * constructor switches the thread culture and then calls SetOSType, so m_osType is set before any
 * check filters on it. GetRegistryCheckDetails runs the checks in a fixed order once Connect
 * succeeds. The checks defined here catch their own failures, log them through the trace switch
 * and ExceptionHandler, and record a fallback entry instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Security.Principal;
using System.Reflection;
using System.Collections.Specialized;
using Microsoft.Win32;
using System.Xml;
using System.Web;
using System.Resources;
using System.Globalization;
using System.ServiceProcess;
using System.Threading;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;

namespace Agilent.Instrumentation.InfoGathering
{
    /// <summary>
    /// Class used to gather configuration information
    /// </summary>
    public partial class GatherInfo
    {
        #region Constants
        private string m_userName = string.Empty;
        private string m_password = string.Empty;
        private string m_machineName = string.Empty;        
        private string m_domainName = string.Empty;
        private string m_osName = string.Empty;
        private string m_osVersion = string.Empty;
        private string m_osVersionCode = string.Empty;
        /// <summary>
        /// Every ostype-filtered check compares each RegInfo node's ostype attribute to this value
        /// with ordinal string equality. It is set by SetOSType in the constructor and can be
        /// replaced through the OSType setter, which changes which nodes later checks accept.
        /// </summary>
        private string m_osType = string.Empty;
        private string m_firewallStatus = string.Empty;
        /// <summary>
        /// Path of the root\cimv2 WMI namespace, which holds the standard Win32 classes such as the
        /// service and registry provider classes.
        /// </summary>
        private const string cimv2Namespace = "\\root\\cimv2";
        /// <summary>
        /// Predefined registry hive handles with their Windows API values. These are the numeric
        /// forms the WMI registry provider takes as its hive argument; for example,
        /// HKEY_LOCAL_MACHINE is 0x80000002.
        /// </summary>
        const uint HKEY_LOCAL_MACHINE = 0x80000002;
        private const uint HKEY_CLASSES_ROOT = 0x80000000;
        private const uint HKEY_CURRENT_USER = 0x80000001;
        private const uint HKEY_USERS = 0x80000003;
        private const uint HKEY_CURRENT_CONFIG = 0x80000005;
        private const uint HKEY_DYN_DATA = 0x80000006;
        private string m_Dash = "-";
        private string m_Comma = ",";
        #endregion

        #region Private variables
        private XmlDocument m_configXmlDoc;
        private NameValueCollection m_nameValColl;
        private bool m_isLocalMachine;
        private ConnectionOptions m_connOptions;
        /// <summary>
        /// Starts as an empty dictionary in the constructor, and the Arguments setter ignores null,
        /// so this field is never null after construction.
        /// </summary>
        private Dictionary<string, string> _arguments;
        /// <summary>
        /// Resolves the status texts the checks record, such as m_Installed, m_NotInstalled,
        /// m_Required and m_NotApplicable, from the resource base name given in the constructor.
        /// </summary>
        ResourceManager objRM;
        /// <summary>
        /// Culture the thread had before the constructor replaced it with en-us.
        /// </summary>
        CultureInfo originalCulture;
        System.Management.ManagementScope m_WorkingNamespace;
         
        /// <summary>
        /// Static, so callers can compare a recorded entry against the same not-determined text
        /// that the checks write when a result cannot be obtained.
        /// </summary>
        public static string  MsgNotDetermined
        {
            get{ return m_notDetermined; }
        }
        #endregion

        #region Properties

        public string UserName
        {
            get { return m_userName; }
        }
        public string Password
        {
            get { return m_password; }
        }
        public string MachineName
        {
            get { return m_machineName; }
        }
        public bool IsLocalMachine
        {
            get { return m_isLocalMachine; }
        }
        public string OSName
        {
            get { return m_osName; }
        }
        public string OSVersion
        {
            get { return m_osVersion; }
        }
        public string OSVersionCode
        {
            get { return m_osVersionCode; }
        }

        /// <summary>
        /// OSType is the only OS property with a setter. Assigning it after construction changes
        /// which RegInfo nodes every later ostype-filtered check will accept.
        /// </summary>
        public string OSType
        {
            get { return m_osType; }
            set { m_osType = value; }
        }
        public string FirewallStatus
        {
            get { return m_firewallStatus; }
        }
        /// <summary>
        /// Assigning null is ignored silently, so the previous dictionary stays in place rather
        /// than the property becoming null.
        /// </summary>
        public Dictionary<string, string> Arguments
        {
            get
            {
                return _arguments;
            }
            set
            {
                if (value != null)
                {
                    _arguments = value;
                }
            }
        }
        #endregion

        #region Methods public


        /// <summary>
        /// The construction order matters. The resource manager and culture are set first, and
        /// SetOSType runs last so that m_osType is ready before any check filters nodes on it.
        /// </summary>
        public GatherInfo()
        {
            _arguments = new Dictionary<string, string>();
            objRM = new ResourceManager("Agilent.Instrumentation.InfoGathering.GatherInfoResource", Assembly.GetExecutingAssembly());
            // The culture is saved before it is replaced. CurrentCulture belongs to the thread, so
            // the en-us setting affects all culture-sensitive formatting and parsing on this
            // thread, not just this object, for as long as the thread keeps it.
            originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");

            // Checks compare each node's ostype attribute to m_osType, so this must run before
            // GetRegistryCheckDetails or no ostype-filtered node would match.
            SetOSType();
        }

        /// <summary>
        /// define all registry check details.
        /// </summary>
        private void GetRegistryCheckDetails()
        {
            // When Connect returns false, none of the checks runs and none of their entries is
            // added. The checks in this file catch their own exceptions, so one failing check does
            // not stop the ones after it in this sequence.
            if (Connect())
            {
                GetSecurityPolicy();
                GetFolderOptions();
                GetFolderOptionsToCheck();
                GetLogonPolicy();
                GetInstalledProductVersion();
                GetLMDVersion();
                GetMassHunterVersion();
                GetMicrosoftIEVersion();
                GetWindowsUpdateStatus();
                GetLanguageForNonUnicode();
                GetGPIBLibraryVersion();
                GetAgilentIOLibraryVersion();
                GetBITSIsAPIStatus();
                GetBITSManagerStatus();
                GetMsOfficeVersion();
                GetSCSIInterface();
                GetVCPPInstallationStatus();
                GetVSToolsInstallationStatus();
                GetIQT_SVInstallationStatus();
                GetMassHunterInstallationStatus();
                GetMassHunterVideoInstallationStatus();
                GetUSBDriverInstallationStatus();
                GetCurrentTheme();
                GetUserAccountControlSettings();
                CheckPendingSystemReboot();
                GetPostgresqlDetails();
                GetOracleDetails();
            }
        }

        /// <summary>
        /// Looks through the subkeys of each configured key for one whose configured value matches
        /// the redistributable name pattern. It records installed on the first match and not
        /// installed when nothing matches. A failure outside the per-node handling records the
        /// not-determined text instead.
        /// </summary>
        private void GetVCPPInstallationStatus()
        {
            string sKey = null;
            string sValue = null;
            string osType = null;
            string sResult = null;
            string[] sMicrosoftKeys = null;

            Match productMatch = null;
            try
            {
                // Each RegInfo node names a parent key under HKEY_LOCAL_MACHINE in key, the value
                // to read in each of its subkeys in value, and the OS it applies to in ostype.
                XmlNodeList XmlNodeListOfVCPP = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='VC++RedistributableModules']/Info[@name='VC++RedistributableModules']/RegInfo");
                if (XmlNodeListOfVCPP != null)
                {
                    foreach (XmlNode xn in XmlNodeListOfVCPP)
                    {
                        // A node without an ostype, key or value attribute throws here, which is
                        // outside the per-node try. That sends the whole check to the outer catch
                        // and the not-determined entry.
                        osType = xn.Attributes["ostype"].Value;
                        // The comparison is ordinal and case-sensitive, so a node whose ostype
                        // differs only in letter case from m_osType is skipped.
                        if (osType == m_osType)
                        {
                            sKey = xn.Attributes["key"].Value;
                            sValue = xn.Attributes["value"].Value;

                            try
                            {
                                // A node with an empty key or value is skipped without touching
                                // the registry, and the search moves on to the next node.
                                if (!string.IsNullOrEmpty(sKey) && !string.IsNullOrEmpty(sValue))
                                {
                                    // The subkeys are listed and read on the target machine
                                    // through WMI, by their full path under
                                    // HKEY_LOCAL_MACHINE.
                                    sMicrosoftKeys = EnumerateKeys(@"HKEY_LOCAL_MACHINE\" + sKey);

                                    foreach (string s in sMicrosoftKeys)
                                    {
                                        // Each subkey's value is read as a string. An empty or
                                        // missing result skips the pattern test, so productMatch
                                        // keeps the outcome of the last subkey that did have text.
                                        sResult = Convert.ToString(GetRegistryValue(@"HKEY_LOCAL_MACHINE\" + sKey + "\\" + s, sValue, RegistryValueKind.String));
                                        if (!string.IsNullOrEmpty(sResult))
                                        {
                                            // The pattern needs at least two characters, the first
                                            // a word character, between "C++ " and "
                                            // Redistributable". For example, "Microsoft Visual C++
                                            // 2015 Redistributable (x64)" matches with "2015" in
                                            // that gap.
                                            productMatch = Regex.Match(sResult, "Microsoft Visual C\\+\\+ \\w.+ Redistributable");
                                            // Stops at the first matching subkey, so the remaining
                                            // subkeys of this key are not read.
                                            if (productMatch.Success)
                                                break;
                                        }
                                    }
                                    // Leaving the node loop as well keeps a later node from
                                    // overwriting the successful match with a failed one.
                                    if (productMatch.Success)
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // The error is logged, and the loop continues with the next node,
                                // so one unreadable key does not decide the result.
                                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while retrieving registry in GetVCPPInstallationStatus");
                                ExceptionHandler.Publish(ex);
                            }
                        }
                    }
                    // productMatch stays null when no node matched the OS type or none was read. That case is
                    // reported as not installed.
                    if (productMatch != null && productMatch.Success)
                    {
                        AddNameValueToCollection("VC++RedistributableModules", objRM.GetString("m_Installed"));
                    }
                    else
                    {
                        AddNameValueToCollection("VC++RedistributableModules", objRM.GetString("m_NotInstalled"));
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when the XPath query or an attribute read fails. It records not
                // determined rather than not installed, because the registry was never searched
                // fully.
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetVCPPInstallationStatus");
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection("VC++RedistributableModules", m_notDetermined);
            }
        }

        /// <summary>
        /// Runs the same subkey search as GetVCPPInstallationStatus over its own configuration
        /// group, with a fixed runtime name as the pattern, and records the outcome in the same
        /// three-way way.
        /// </summary>
        private void GetVSToolsInstallationStatus()
        {
            string sKey = null;
            string sValue = null;
            string osType = null;
            string sResult = null;
            string[] sMicrosoftKeys = null;

            Match productMatch = null;
            try
            {
                XmlNodeList XmlNodeListOfVSTools = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='VS2010ToolsForOfficeRuntime']/Info[@name='VS2010ToolsForOfficeRuntime']/RegInfo");
                if (XmlNodeListOfVSTools != null)
                {
                    foreach (XmlNode xn in XmlNodeListOfVSTools)
                    {
                        osType = xn.Attributes["ostype"].Value;
                        if (osType == m_osType)
                        {
                            sKey = xn.Attributes["key"].Value;
                            sValue = xn.Attributes["value"].Value;

                            try
                            {
                                if (!string.IsNullOrEmpty(sKey) && !string.IsNullOrEmpty(sValue))
                                {
                                    sMicrosoftKeys = EnumerateKeys(@"HKEY_LOCAL_MACHINE\" + sKey);

                                    foreach (string s in sMicrosoftKeys)
                                    {
                                        sResult = Convert.ToString(GetRegistryValue(@"HKEY_LOCAL_MACHINE\" + sKey + "\\" + s, sValue, RegistryValueKind.String));
                                        if (!string.IsNullOrEmpty(sResult))
                                        {
                                            // The pattern contains no regex metacharacters except
                                            // the unescaped dots, so it works as a substring test.
                                            // A display name with extra text around it, such as an
                                            // architecture suffix, still matches.
                                            productMatch = Regex.Match(sResult, "Microsoft Visual Studio 2010 Tools for Office Runtime");
                                            if (productMatch.Success)
                                                break;
                                        }
                                    }
                                    // The node loop ends on the first hit, so a successful match
                                    // is never replaced by a later node's result.
                                    if (productMatch.Success)
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while retrieving registry in GetVSToolsInstallationStatus");
                                ExceptionHandler.Publish(ex);
                            }
                        }
                    }
                    // productMatch stays null when no node passed the ostype filter, or when no
                    // subkey gave a non-empty value, and that case is recorded as not installed.
                    if (productMatch != null && productMatch.Success)
                    {
                        AddNameValueToCollection("VS2010ToolsForOfficeRuntime", objRM.GetString("m_Installed"));
                    }
                    else
                    {
                        AddNameValueToCollection("VS2010ToolsForOfficeRuntime", objRM.GetString("m_NotInstalled"));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetVSToolsInstallationStatus");
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection("VS2010ToolsForOfficeRuntime", m_notDetermined);
            }
        }

        /// <summary>
        /// Uses the same subkey search, but accepts either of two product names. The first of the
        /// two that matches any subkey under the first OS-matching key decides the result.
        /// </summary>
        private void GetIQT_SVInstallationStatus()
        {
            string sKey = null;
            string sValue = null;
            string osType = null;
            string sResult = null;
            string[] sMicrosoftKeys = null;

            Match productMatch = null;

            try
            {
                XmlNodeList XmlNodeListOfIQT = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='AgilentIQTSV']/Info[@name='AgilentIQTSV']/RegInfo");
                if (XmlNodeListOfIQT != null)
                {
                    foreach (XmlNode xn in XmlNodeListOfIQT)
                    {
                        osType = xn.Attributes["ostype"].Value;
                        if (osType == m_osType)
                        {
                            sKey = xn.Attributes["key"].Value;
                            sValue = xn.Attributes["value"].Value;

                            try
                            {
                                if (!string.IsNullOrEmpty(sKey) && !string.IsNullOrEmpty(sValue))
                                {
                                    sMicrosoftKeys = EnumerateKeys(@"HKEY_LOCAL_MACHINE\" + sKey);

                                    foreach (string s in sMicrosoftKeys)
                                    {
                                        sResult = Convert.ToString(GetRegistryValue(@"HKEY_LOCAL_MACHINE\" + sKey + "\\" + s, sValue, RegistryValueKind.String));
                                        if (!string.IsNullOrEmpty(sResult))
                                        {
                                            productMatch = Regex.Match(sResult, "Agilent Installation Qualification Tool");
                                            if (productMatch.Success)
                                                break;
                                            // The second pattern runs only when the first failed
                                            // on this subkey, and its result replaces the first.
                                            // So productMatch.Success ends up true if either name
                                            // was found.
                                            productMatch = Regex.Match(sResult, "Agilent Software Verification Tool");
                                            if (productMatch.Success)
                                                break;
                                        }
                                    }
                                    // Here productMatch holds the second pattern's result whenever
                                    // the first failed, so this break fires for a match on either
                                    // name.
                                    if (productMatch.Success)
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while retrieving registry in GetIQT_SVInstallationStatus");
                                ExceptionHandler.Publish(ex);
                            }
                        }
                    }
                    if (productMatch != null && productMatch.Success)
                    {
                        AddNameValueToCollection("AgilentIQTSV", objRM.GetString("m_Installed"));
                    }
                    else
                    {
                        AddNameValueToCollection("AgilentIQTSV", objRM.GetString("m_NotInstalled"));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetIQT_SVInstallationStatus");
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection("AgilentIQTSV", m_notDetermined);
            }
        }

        /// <summary>
        /// Uses the same subkey search with a single workstation product name as the pattern, and
        /// records installed, not installed or not determined under its own entry.
        /// </summary>
        private void GetMassHunterInstallationStatus()
        {
            string sKey = null;
            string sValue = null;
            string osType = null;
            string sResult = null;
            string[] sMicrosoftKeys = null;

            Match productMatch = null;

            try
            {
                XmlNodeList XmlNodeListOfMassHunter = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='ICPMSMassHunter']/Info[@name='ICPMSMassHunter']/RegInfo");
                if (XmlNodeListOfMassHunter != null)
                {
                    foreach (XmlNode xn in XmlNodeListOfMassHunter)
                    {
                        osType = xn.Attributes["ostype"].Value;
                        if (osType == m_osType)
                        {
                            sKey = xn.Attributes["key"].Value;
                            sValue = xn.Attributes["value"].Value;

                            try
                            {
                                if (!string.IsNullOrEmpty(sKey) && !string.IsNullOrEmpty(sValue))
                                {
                                    sMicrosoftKeys = EnumerateKeys(@"HKEY_LOCAL_MACHINE\" + sKey);

                                    foreach (string s in sMicrosoftKeys)
                                    {
                                        sResult = Convert.ToString(GetRegistryValue(@"HKEY_LOCAL_MACHINE\" + sKey + "\\" + s, sValue, RegistryValueKind.String));
                                        if (!string.IsNullOrEmpty(sResult))
                                        {
                                            // The hyphen sits outside any character class, so it
                                            // is matched literally, and the whole pattern acts as
                                            // a plain substring test on the display value.
                                            productMatch = Regex.Match(sResult, "ICP-MS MassHunter Workstation");
                                            if (productMatch.Success)
                                                break;
                                        }
                                    }
                                    // The node loop ends at the first match, so a later node
                                    // cannot overwrite the result.
                                    if (productMatch.Success)
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while retrieving registry in GetMassHunterInstallationStatus");
                                ExceptionHandler.Publish(ex);
                            }
                        }
                    }
                    if (productMatch != null && productMatch.Success)
                    {
                        AddNameValueToCollection("ICPMSMassHunter", objRM.GetString("m_Installed"));
                    }
                    else
                    {
                        AddNameValueToCollection("ICPMSMassHunter", objRM.GetString("m_NotInstalled"));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetMassHunterInstallationStatus");
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection("ICPMSMassHunter", m_notDetermined);
            }
        }

        /// <summary>
        /// Uses the same subkey search as the other installation checks for the help video display
        /// name, and records the outcome under its own entry.
        /// </summary>
        private void GetMassHunterVideoInstallationStatus()
        {
            string sKey = null;
            string sValue = null;
            string osType = null;
            string sResult = null;
            string[] sMicrosoftKeys = null;

            Match productMatch = null;

            try
            {
                XmlNodeList XmlNodeListOfMassHunterVideo = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='MassHunterOnlineHelpVideo']/Info[@name='MassHunterOnlineHelpVideo']/RegInfo");
                if (XmlNodeListOfMassHunterVideo != null)
                {
                    foreach (XmlNode xn in XmlNodeListOfMassHunterVideo)
                    {
                        osType = xn.Attributes["ostype"].Value;
                        if (osType == m_osType)
                        {
                            sKey = xn.Attributes["key"].Value;
                            sValue = xn.Attributes["value"].Value;

                            try
                            {
                                // Unlike the sibling checks, this one has no empty-attribute
                                // guard. An exception from reading the key is logged, and the next
                                // node is tried.
                                sMicrosoftKeys = EnumerateKeys(@"HKEY_LOCAL_MACHINE\" + sKey);

                                foreach (string s in sMicrosoftKeys)
                                {
                                    sResult = Convert.ToString(GetRegistryValue(@"HKEY_LOCAL_MACHINE\" + sKey + "\\" + s, sValue, RegistryValueKind.String));
                                    if (!string.IsNullOrEmpty(sResult))
                                    {
                                        // The pattern is a literal substring, so any display value
                                        // that contains this text counts as installed.
                                        productMatch = Regex.Match(sResult, "ICP-MS MassHunter Online Help Video");
                                        if (productMatch.Success)
                                            break;
                                    }
                                }
                                // The node loop ends here once a subkey matched, so later nodes
                                // cannot replace the successful match.
                                if (productMatch.Success)
                                    break;
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while retrieving registry in GetMassHunterVideoInstallationStatus");
                                ExceptionHandler.Publish(ex);
                            }
                        }
                    }
                    if (productMatch != null && productMatch.Success)
                    {
                        AddNameValueToCollection("MassHunterOnlineHelpVideo", objRM.GetString("m_Installed"));
                    }
                    else
                    {
                        AddNameValueToCollection("MassHunterOnlineHelpVideo", objRM.GetString("m_NotInstalled"));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetMassHunterVideoInstallationStatus");
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection("MassHunterOnlineHelpVideo", m_notDetermined);
            }
        }

        /// <summary>
        /// Unlike the subkey searches, this check reads a single value at each configured key and
        /// does no pattern test. Any non-empty value at the first OS-matching node that has one
        /// means the driver is installed.
        /// </summary>
        private void GetUSBDriverInstallationStatus()
        {
            string sKey = null;
            string sValue = null;
            string osType = null;
            string sResult = null;

            try
            {
                XmlNodeList XmlNodeListOfUsbDriver = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='USBDriver']/Info[@name='USBDriver']/RegInfo");
                if (XmlNodeListOfUsbDriver != null)
                {
                    foreach (XmlNode xn in XmlNodeListOfUsbDriver)
                    {
                        osType = xn.Attributes["ostype"].Value;
                        if (osType == m_osType)
                        {
                            sKey = xn.Attributes["key"].Value;
                            sValue = xn.Attributes["value"].Value;

                            try
                            {
                                if (!string.IsNullOrEmpty(sKey) && !string.IsNullOrEmpty(sValue))
                                {
                                    // The key is passed as configured, with no hive prefix added,
                                    // so the configured key names its own hive.
                                    sResult = Convert.ToString(GetRegistryValue(sKey, sValue, RegistryValueKind.String));
                                    // The first non-empty value ends the search. Later nodes are
                                    // not read, so sResult keeps that value.
                                    if (!string.IsNullOrEmpty(sResult))
                                        break;
                                }                                
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while retrieving registry in GetUSBDriverInstallationStatus");
                                ExceptionHandler.Publish(ex);
                            }
                        }
                    }
                    // sResult can still hold an empty result from the last node tried, and only a
                    // non-empty value counts as installed.
                    if (!string.IsNullOrEmpty(sResult))
                    {
                        AddNameValueToCollection("USBDriver", objRM.GetString("m_Installed"));
                    }
                    else
                    {
                        AddNameValueToCollection("USBDriver", objRM.GetString("m_NotInstalled"));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetUSBDriverInstallationStatus");
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection("USBDriver", m_notDetermined);
            }
        }

        /// <summary>
        /// Reads a single theme path from the first Theme RegInfo node, without an ostype filter,
        /// and records its final file name. When no name can be extracted, it records the
        /// not-determined text rather than not installed.
        /// </summary>
        private void GetCurrentTheme()
        {
            string sKey = null;
            string sValue = null;
            string sResult = null;
            string sLastWord = null;

            try
            {
                XmlNode XmlNodeOfTheme = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo[@name='Theme']/Info[@name='Theme']/RegInfo");
                if (XmlNodeOfTheme != null)
                {
                    sKey = XmlNodeOfTheme.Attributes["key"].Value;
                    sValue = XmlNodeOfTheme.Attributes["value"].Value;

                    try
                    {
                        if (!string.IsNullOrEmpty(sKey) && !string.IsNullOrEmpty(sValue))
                        {
                            sResult = Convert.ToString(GetRegistryValue(sKey, sValue, RegistryValueKind.String));
                            // Takes the trailing file name. For example, a path ending in
                            // "\Themes\aero.theme" gives "aero.theme", and a value that does not
                            // end in ".theme" gives an empty match.
                            Match themeMatch = Regex.Match(sResult, @"\w+\.theme$");
                            sLastWord = themeMatch.Value;
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while retrieving registry from GetCurrentTheme");
                        ExceptionHandler.Publish(ex);
                    }
                    // An empty extracted name, whether from a failed read or a non-matching path,
                    // is recorded as not determined.
                    if (!string.IsNullOrEmpty(sLastWord))
                    {
                        AddNameValueToCollection("Theme", sLastWord);
                    }
                    else
                    {
                        AddNameValueToCollection("Theme", m_notDetermined);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetCurrentTheme");
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection("Theme", m_notDetermined);
            }
        }

        /// <summary>
        /// Treats the RegInfo nodes by position, with no ostype filter. The first node is a single
        /// value whose presence signals a pending reboot. The second is a key whose value count
        /// signals one. Any nodes after the second are read for attributes but do not affect the
        /// result.
        /// </summary>
        private void CheckPendingSystemReboot()
        {
            string sKey = null;
            string sValue = null;
            // Slot 0 holds the first node's value, and slot 1 holds the second node's value count.
            // Both start null, meaning nothing was found.
            string[] sResult = new string[2];
            string[] valueNames = null;
            int keyCount = 0 ;
            int i = 0;
            try
            {
                XmlNodeList XmlNodeListOfPendingReboot = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='PendingReboot']/Info[@name='PendingReboot']/RegInfo");
                if (XmlNodeListOfPendingReboot != null)
                {
                    foreach (XmlNode xn in XmlNodeListOfPendingReboot)
                    {
                        sKey = xn.Attributes["key"].Value;
                        sValue = xn.Attributes["value"].Value;
                        try
                        {
                            // This applies only to the first node. Its key is passed unchanged, so
                            // the hive comes from the configured key, and any non-empty text read
                            // counts as a pending reboot.
                            if (!string.IsNullOrEmpty(sKey) && !string.IsNullOrEmpty(sValue) && i == 0)
                            {
                                sResult[i] = Convert.ToString(GetRegistryValue(sKey, sValue, RegistryValueKind.String));
                            }
                            // This applies only to the second node. Its value attribute is not
                            // needed, and the key is taken under HKEY_LOCAL_MACHINE.
                            if (!string.IsNullOrEmpty(sKey) && i == 1)
                            {
                                valueNames = EnumerateValues(@"HKEY_LOCAL_MACHINE\" + sKey);
                                if (valueNames != null)
                                {
                                    keyCount = valueNames.Length;
                                    // A key with no values leaves slot 1 null. For example, three
                                    // value names under the key store "3", which alone is enough
                                    // to report a pending reboot.
                                    if (keyCount != 0)
                                    {
                                        sResult[i] = keyCount.ToString();
                                    }
                                }
                            }
                                
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while retrieving registry from CheckPendingSystemReboot");
                            ExceptionHandler.Publish(ex);
                        }
                        // The counter advances even when a node's registry read throws, so each
                        // node's role stays tied to its position in the document.
                        i++;
                    }
                    // Either signal is enough to report a required reboot, and only when both
                    // slots are empty is it reported as not required.
                    if (!string.IsNullOrEmpty(sResult[0]) || !string.IsNullOrEmpty(sResult[1]))
                    {
                        AddNameValueToCollection("PendingReboot", objRM.GetString("m_Required"));
                    }
                    else
                    {
                        AddNameValueToCollection("PendingReboot", objRM.GetString("m_NotRequired"));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetCurrentTheme");
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection("PendingReboot", m_notDetermined);
            }
        }

        /// <summary>
        /// Reads one configured value and maps it to a notification level. It records never notify
        /// for "0", notify for any other non-empty text, and not determined when the value is
        /// missing or unreadable.
        /// </summary>
        private void GetUserAccountControlSettings()
        {
            string sKey = null;
            string sValue = null;
            string sResult = null;

            try
            {
                XmlNode XmlNodeOfUAC = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo[@name='UserAccountControl']/Info[@name='UserAccountControl']/RegInfo");
                if (XmlNodeOfUAC != null)
                {
                    sKey = XmlNodeOfUAC.Attributes["key"].Value;
                    sValue = XmlNodeOfUAC.Attributes["value"].Value;

                    try
                    {
                        if (!string.IsNullOrEmpty(sKey) && !string.IsNullOrEmpty(sValue))
                        {
                            sResult = Convert.ToString(GetRegistryValue(sKey, sValue, RegistryValueKind.String));
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while retrieving registry from GetUserAccountControlSettings");
                        ExceptionHandler.Publish(ex);
                    }
                    if (!string.IsNullOrEmpty(sResult))
                    {
                        // This is an exact string comparison. "0" maps to never notify, and any
                        // other text, for example "1" or "5", maps to notify.
                        if (sResult == "0")
                        {
                            AddNameValueToCollection("UserAccountControl", objRM.GetString("m_NeverNotify"));
                        }
                        else
                        {
                            AddNameValueToCollection("UserAccountControl", objRM.GetString("m_Notify"));
                        }
                    }
                    else
                    {
                        AddNameValueToCollection("UserAccountControl", m_notDetermined);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetUserAccountControlSettings");
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection("UserAccountControl", m_notDetermined);
            }
        }

        /// <summary>
        /// Looks for an installation by searching the subkeys of each OS-matching configured key
        /// for one that has the configured marker value name. When found, it reads that subkey's
        /// version and checks, through WMI, whether a matching service is running, which adds three
        /// entries in all. When nothing is found, it records a version of "0" and a not-applicable
        /// service status.
        /// </summary>
        private void GetPostgresqlDetails()
        {
            string sKey = null;
            string sValue = null;
            string sResult = null;
            string osType = null;

            XmlNodeList XmlNodeListOfPostgresqlDetails = null;

            string wmiNamespace = null;
            string wmiClass = null;
            ManagementObjectCollection moCollection = null;
            bool isPostgresqlInstalled = false;
            bool isPostgresqlRunning = false;

            string[] subkeyNames = null;
            string[] subKeyValueNames = null;

            string sSubKey = null;

            try
            {
                // This check reads two Info entries from the same group: RegInfo nodes under
                // PostgresqlInstalled for detection, and a WMIInfo node under
                // PostgresqlServiceStatus for the service query further down.
                XmlNodeListOfPostgresqlDetails = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='Postgresql']/Info[@name='PostgresqlInstalled']/RegInfo");
                foreach (XmlNode xn in XmlNodeListOfPostgresqlDetails)
                {
                    if (xn != null)
                    {
                        // All three attributes are read before the OS filter, so a missing
                        // attribute on any node, even one for another OS, throws into the outer
                        // catch and records not determined for all three entries.
                        sKey = xn.Attributes["key"].Value;
                        sValue = xn.Attributes["value"].Value;
                        osType = xn.Attributes["ostype"].Value;
                        if (osType != this.m_osType)
                            continue;
                        try
                        {
                            if (!string.IsNullOrEmpty(sKey) && !string.IsNullOrEmpty(sValue))
                            {
                                // The configured key is used unchanged, whereas several sibling
                                // checks prefix HKEY_LOCAL_MACHINE, so here the hive comes from
                                // the key attribute itself.
                                subkeyNames = EnumerateKeys(sKey);
                                if (subkeyNames != null)
                                {
                                    foreach (string subkeyName in subkeyNames)
                                    {
                                        // The subkey's values are listed on the target machine
                                        // through WMI, as its subkeys are.
                                        sSubKey = sKey + "\\" + subkeyName;
                                        subKeyValueNames = EnumerateValues(sSubKey);
                                        if (subKeyValueNames != null)
                                        {
                                            foreach (string valueName in subKeyValueNames)
                                            {
                                                // The marker is found by an exact, case-sensitive
                                                // match of value names. Only the name's presence
                                                // matters, and its data is not read.
                                                if (valueName == sValue)
                                                {
                                                    isPostgresqlInstalled = true;
                                                    break;
                                                }
                                            }
                                        }
                                        // Breaking here leaves sSubKey on the subkey that holds
                                        // the marker value. The version read further
                                        // down comes from that same subkey, so the two breaks must
                                        // stay in this order.
                                        if (isPostgresqlInstalled)
                                            break;
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while retrieving registry in GetPostgresqlDetails");
                            ExceptionHandler.Publish(ex);
                        }
                    }
                    // Stops at the first OS-matching RegInfo node that finds an installation. A
                    // later node cannot reset the flag or move sSubKey.
                    if (isPostgresqlInstalled)
                    {
                        break;
                    }
                }
                if (isPostgresqlInstalled)
                {
                    AddNameValueToCollection("PostgresqlInstalled", objRM.GetString("m_Installed"));
                }
                else
                {
                    AddNameValueToCollection("PostgresqlInstalled", objRM.GetString("m_NotInstalled"));
                }

                // The version and service status are looked up only after an installation was
                // found, and sSubKey then points at the subkey that held the marker value.
                if (isPostgresqlInstalled)
                {
                    try
                    {
                        if (sSubKey != null)
                        {
                            // A missing or unreadable Version value leaves sResult empty, which is
                            // recorded as not determined while the installed entry stays as it is.
                            sResult = Convert.ToString(GetRegistryValue(sSubKey, "Version", RegistryValueKind.String));
                            if (!string.IsNullOrEmpty(sResult))
                            {
                                // Keeps only the first two parts of the version. For example,
                                // "9.6.3" is recorded as "9.6" and "12.3" as "12.3".
                                sResult = Regex.Match(sResult, @"^[^.]*(\.[^.]*)?").Value;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while retrieving registry in GetPostgresqlDetails");
                        ExceptionHandler.Publish(ex);
                    }
                    if (!string.IsNullOrEmpty(sResult))
                    {
                        AddNameValueToCollection("PostgresqlVersion", sResult);
                    }
                    else
                    {
                        AddNameValueToCollection("PostgresqlVersion", m_notDetermined);
                    }

                    // The namespace and class come from configuration, so the WMI query targets
                    // whichever class the configuration names.
                    XmlNode XmlNodeOfPostgresqlService = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo[@name='Postgresql']/Info[@name='PostgresqlServiceStatus']/WMIInfo");
                    if (XmlNodeOfPostgresqlService != null)
                    {
                        wmiNamespace = XmlNodeOfPostgresqlService.Attributes["namespace"].Value;
                        wmiClass = XmlNodeOfPostgresqlService.Attributes["class"].Value;
                        try
                        {
                            if (!string.IsNullOrEmpty(wmiNamespace) && !string.IsNullOrEmpty(wmiClass))
                            {
                                // The query text is built from the configured class name. The WQL
                                // LIKE with a trailing % matches every service whose Name starts
                                // with the given prefix, so several instances can be returned.
                                moCollection = ExecuteWMIQuery(wmiNamespace, "SELECT * FROM " + wmiClass + " Where Name LIKE 'postgresql%'");
                                if (moCollection != null && moCollection.Count > 0)
                                {
                                    foreach (ManagementObject mObj in moCollection)
                                    {
                                        // The state text is compared exactly with "Running". One
                                        // running instance is enough, and the loop stops at the
                                        // first one.
                                        if (mObj["State"].ToString() == "Running")
                                        {
                                            isPostgresqlRunning = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured while retrieving registry in GetPostgresqlDetails");
                            ExceptionHandler.Publish(ex);
                        }
                    }
                    // A failed or empty query leaves the flag false, so that case is recorded as
                    // not running rather than not determined.
                    if (isPostgresqlRunning)
                    {
                        AddNameValueToCollection("PostgresqlServiceStatus", objRM.GetString("m_Running"));
                    }
                    else
                    {
                        AddNameValueToCollection("PostgresqlServiceStatus", objRM.GetString("m_NotRunning"));
                    }
                }
                else
                {
                    // With no installation found, the version is recorded as the literal "0", and
                    // the service status is recorded as not applicable rather than not running.
                    AddNameValueToCollection("PostgresqlVersion", "0");
                    AddNameValueToCollection("PostgresqlServiceStatus", objRM.GetString("m_NotApplicable"));
                }
                
            }
            catch (Exception ex)
            {
                // Reached on configuration or attribute failures outside the inner handlers. It
                // records the not-determined text for all three entries, the installed flag, the
                // version and the service status.
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: error occured in GetPostgresqlDetails");
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection("PostgresqlInstalled", m_notDetermined);
                AddNameValueToCollection("PostgresqlVersion", m_notDetermined);
                AddNameValueToCollection("PostgresqlServiceStatus", m_notDetermined);
            }
        }
        #endregion

    }
}
