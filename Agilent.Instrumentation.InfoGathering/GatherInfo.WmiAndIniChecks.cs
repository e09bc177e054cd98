/*
 * Gathers facts about the local machine by querying WMI, reading registry keys and reading an INI
 * file, with every query steered by the XML configuration in m_configXmlDoc and by the OS code in
 * m_osVersionCode. Most methods look up their namespace, class, filter and property either by
 * XPath or through GetWMINameSpaceClassPropertyFilter. They then run ExecuteWMIQuery or the
 * registry helpers EnumerateKeys and GetRegistryValue. Each writes a display text, and often a
 * separate numeric check value, through AddNameValueToCollection, with display texts taken from
 * objRM for originalCulture. On failure a method traces under traceSwitch, passes the exception to
 * ExceptionHandler.Publish, and in most cases records a not-retrievable or not-determined text.
 */
using System;
using System.IO;
using System.Xml;
using System.Web;
using System.Web.Services;
using Microsoft.Win32;
using System.Management;
using System.Data;
using System.ServiceProcess;
using System.Text;
using System.Collections.Generic;
using Microsoft.Web.Services3;
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Messaging;
using System.Diagnostics;
using SavedConfigs = DevDetectionInfo.Properties.Settings;
using DevDetectionInfo.Xml;
using DevDetectionInfo;
using System.Resources;
using System.Security.Principal;
using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;


namespace Agilent.Instrumentation.InfoGathering
{
    /// <summary>
    /// Contains methods related to gathering information based on the below criteria
    /// 1. Using wmi Query (WmiSearcher ) 
    /// 2. Using Windows registry 
    /// 3. Using SQL query 
    /// Used to gather information from the target machines
    /// </summary>
    public partial class GatherInfo
    {
        /// <summary>
        /// Method to search Antivirus Software on the target machine
        /// </summary>
        /// <param name="key">xml key for result output</param>
        /// <param name="valueSource">method of retrieving the value from machine (Registry or WMI)</param>
        private void GetActiveAntiVirus(string key, string valueSource)
        {
            // Name of the Info element that receives the activated count. It stays null when the
            // configuration has no WMIInfo with an expected attribute, and then no count is
            // written.
            string infoName = null;
            string strOs = null;
            int activeVirusProtection = 0;
            XmlNodeList xmlInfoNodes = null;
            string strOutput = null;
            // Every display name already reported, joined with no separator. It is used only to
            // suppress repeats by substring search.
            string foundNames = string.Empty;
            string strOsCode = m_osVersionCode;

            try
            {
                // Trimmed, case-sensitive ordinal comparison. Only "WMI" runs any query; with
                // "REG" or any other source the count stays 0 and the output falls through to the
                // fallback texts below.
                if (string.Equals(valueSource.Trim(), "WMI"))
                {
                    //Get info expected for the wmi info
                    if (m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo[@name='VirusProtection']/Info[@name='VirusProtectionActivatedCount']/WMIInfo[@expected]") != null)
                    {
                        // Attributes[0] is the first attribute of the parent Info element, used
                        // here as its name, so this depends on attribute order in the
                        // configuration.
                        infoName = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo[@name='VirusProtection']/Info[@name='VirusProtectionActivatedCount']/WMIInfo[@expected]").ParentNode.Attributes[0].Value;
                    }
                    if (m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='VirusProtection']/Info[@name='VirusProtectionActivated']/WMIInfo") != null)
                    {
                        xmlInfoNodes = m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='VirusProtection']/Info[@name='VirusProtectionActivated']/WMIInfo");
                    }
                    #region wmi info
                    string[] wmiFilterProperty = new string[2];
                    string[] wmiNamespaceAndClassName = new string[2];
                    // Each WMIInfo node describes one query; results from all nodes that apply to
                    // this OS are merged into one output.
                    foreach (XmlNode xmlInfonode in xmlInfoNodes)
                    {
                        wmiFilterProperty[0] = xmlInfonode.Attributes["filtername"].Value;
                        wmiFilterProperty[1] = xmlInfonode.Attributes["filtervalue"].Value;
                        wmiNamespaceAndClassName[0] = xmlInfonode.Attributes["namespace"].Value;
                        wmiNamespaceAndClassName[1] = xmlInfonode.Attributes["class"].Value;
                        // Reset for every node so that an os attribute from the previous node does
                        // not carry over to a node without one.
                        strOs = null;
                        if (xmlInfonode.Attributes["os"] != null)
                        {
                            strOs = xmlInfonode.Attributes["os"].Value;
                        }

                        //Query the wmi namespace and class
                        if (string.IsNullOrEmpty(strOs) || (string.IsNullOrEmpty(strOs) == false && strOs == strOsCode))
                        {
                            ManagementObjectCollection avProducts = null;
                            // Comma-separated filter values become OR'ed equality tests. Example:
                            // filtername "State" and filtervalue "x,y" build "State='x' OR
                            // State='y'".
                            if (wmiFilterProperty[1].Split(',').Length >= 2)
                            {
                                string strCompareValue = string.Empty;
                                foreach (string val in wmiFilterProperty[1].Split(','))
                                {
                                    if (string.IsNullOrEmpty(strCompareValue))
                                    {
                                        strCompareValue = wmiFilterProperty[0] + "='" + val + "'";
                                    }
                                    else
                                    {
                                        strCompareValue = strCompareValue + " OR " + wmiFilterProperty[0] + "='" + val + "'";
                                    }
                                }
                                avProducts = this.ExecuteWMIQuery(wmiNamespaceAndClassName[0], "SELECT * FROM " + wmiNamespaceAndClassName[1] + " WHERE " + strCompareValue);
                            }
                            else if (wmiFilterProperty[1].Split(',').Length <= 1)
                            {
                                // Split always returns at least one element, so with no comma [0]
                                // is the whole filter value.
                                avProducts = this.ExecuteWMIQuery(wmiNamespaceAndClassName[0], "SELECT * FROM " + wmiNamespaceAndClassName[1] + " WHERE " + wmiFilterProperty[0] + "='" + wmiFilterProperty[1].Split(',')[0] + "'");
                            }
                            // A null or empty result adds nothing, and the loop moves on to the
                            // next configuration node.
                            if (avProducts != null && avProducts.Count > 0)
                            {
                                foreach (ManagementObject objMObj in avProducts)
                                {
                                    // A null or missing displayName throws; the catch below then
                                    // records not-determined for key and drops any names gathered
                                    // so far.
                                    string avsVal = objMObj["displayName"].ToString();
                                    // Names already present in foundNames are skipped, so a
                                    // product returned by more than one query or node is listed
                                    // only once. foundNames starts as empty rather than null, so
                                    // the null test always passes.
                                    if (foundNames != null && !foundNames.Contains(avsVal))
                                    {
                                        // Because names are concatenated without a separator, a
                                        // name that is contained in an earlier name is also
                                        // treated as already found.
                                        foundNames = foundNames + avsVal;
                                        // Each product becomes one line: its name, a space, the
                                        // m_isOn text, and then a newline.
                                        strOutput = strOutput + avsVal + " " + objRM.GetString("m_isOn", originalCulture);
                                        activeVirusProtection = 1;
                                        strOutput += Environment.NewLine;
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
                // The count written is always 1 and never the number of products. It is written
                // only when at least one product was found and the configuration named a count
                // entry.
                if (!string.IsNullOrEmpty(infoName) && activeVirusProtection > 0)
                {
                    this.AddNameValueToCollection(infoName, activeVirusProtection.ToString());
                }
                // With nothing found, WMI reports m_NotActivated and REG reports m_NotDetermined.
                // Any other source leaves strOutput null, and that null is what gets written for
                // key.
                if (activeVirusProtection == 0 && string.Equals(valueSource.Trim(), "WMI"))
                {
                    strOutput = objRM.GetString("m_NotActivated", originalCulture);
                }
                else if (activeVirusProtection == 0 && string.Equals(valueSource.Trim(), "REG"))
                {
                    strOutput = objRM.GetString("m_NotDetermined", originalCulture);
                }
                AddNameValueToCollection(key, strOutput);
            }
            catch (Exception ex)
            {
                // Any exception replaces the whole result for key with m_NotDetermined.
                AddNameValueToCollection(key, objRM.GetString("m_NotDetermined", originalCulture));
                Trace.WriteLineIf(GatherInfo.traceSwitch.TraceError, "Error: Failed to gather antivirus information of current machine", "Error");
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>
        /// Method to get the hyperthreading state from WMI - if the system is not Intel CPU.
        /// Count is again performed to confirm. The count from Win32_Processor is definitely lesser
        /// in case of Non-Intel CPU enabled with Hyperthreading than the count of Win32_LogicalProcessor.
        /// Hence using both the counts to confirm
        /// </summary>
        /// <param name="objColl">collection of ManagementObject</param>
        private string GetHyperThreadForNonCore(ManagementObjectCollection objColl)
        {
            // Distinct SocketDesignation values seen; its size is taken as the socket count.
            List<string> listOfSocket = new List<string>();
            int socketCount = 0;
            int procCount = 0;
            string hyperThreadingValue = string.Empty;
            string strVal;
            try
            {
                // Every object in the collection counts as one processor. Each object must expose
                // SocketDesignation with a non-null value, or the catch below leaves the result
                // empty.
                foreach (ManagementObject objWmiObject in objColl)
                {
                    procCount++;
                    strVal = objWmiObject.Properties["SocketDesignation"].Value.ToString();
                    if (!listOfSocket.Contains(strVal))
                    {
                        listOfSocket.Add(strVal);
                    }
                }
                // Example: four objects with designations CPU0, CPU0, CPU1, CPU1 give procCount 4
                // and socketCount 2, so "yes". Two objects on distinct sockets give "no", and so
                // does an empty collection, since 0 > 0 is false.
                socketCount = listOfSocket.Count;
                // HyperThreading is enabled if WMILogical Count is greater than Win32_processor count
                hyperThreadingValue = (procCount > socketCount) ? "yes" : "no";
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(GatherInfo.traceSwitch.TraceError, "Error: Failed to get the WMIConfig value", "Error");
                ExceptionHandler.Publish(ex);
            }
            // Returns the empty string when an exception was caught, so callers can tell a failure
            // apart from "yes" or "no".
            return hyperThreadingValue;
        }
        #region GPIB and NIC Information (iolibs)
        /// <summary>
        /// Method to get the GPIB/NIC card information from WMI
        /// </summary>
        /// <param name="strNamespaceClass">WMI namespace and class name</param>
        /// <param name="infoName">xml key for result output</param>
        private void GetGPIBInterface(string strNamespaceClass, string infoName)
        {
            // strNamespaceClass is "namespace/class", split on '/'. The namespace part therefore
            // must not itself contain '/'.
            string[] wmiNamespaceAndClassName = strNamespaceClass.Split('/');
            WMIInfo wmiInfo = null;
            string value = string.Empty;
            string[] wmiFilterValues = null;
            try
            {
                // Fills wmiInfo from the configuration entry for infoName. Only its property and
                // filter value are used here; the namespace and class come from the argument.
                GetWMINameSpaceClassPropertyFilter(infoName, ref wmiInfo);
                // The configured filter value holds several substrings separated by '/'; a result
                // is kept if it contains any of them.
                wmiFilterValues = wmiInfo.wmiFilterValue.Split('/');
                ManagementObjectCollection result = ExecuteWMIQuery(wmiNamespaceAndClassName[0], "SELECT * FROM " + wmiNamespaceAndClassName[1]);
                foreach (ManagementObject objManageObj in result)
                {
                    // Reads the configured property from every instance of the class, with no
                    // WHERE clause, and filters afterwards in code.
                    string protocolVersion = objManageObj[wmiInfo.wmiProperty].ToString();
                    foreach (string filterVal in wmiFilterValues)
                    {
                        // A value that contains more than one filter substring is appended once
                        // per match. Example: filters "A/B" and value "AB-1" add "AB-1" twice.
                        if (protocolVersion.Contains(filterVal))
                        {
                            value += protocolVersion;
                            value += Environment.NewLine;
                        }
                    }
                }
                // Nothing matched gives m_NotAvailable, while an exception gives m_NotRetrievable,
                // so the two cases stay distinguishable.
                if (!string.IsNullOrEmpty(value))
                {
                    this.AddNameValueToCollection(infoName, value);
                }
                else
                {
                    this.AddNameValueToCollection(infoName, objRM.GetString("m_NotAvailable", originalCulture));
                }
            }
            catch (Exception ex)
            {
                this.AddNameValueToCollection(infoName, objRM.GetString("m_NotRetrievable", originalCulture));
                Trace.WriteLineIf(GatherInfo.traceSwitch.TraceError, "Error: Error in method GetGPIBInterface on system( " + this.MachineName + ").");
                ExceptionHandler.Publish(ex);
            }
        }
        #endregion
        #region DVD Drive Info (consumertechlab)
        /// <summary>
        /// Method to get the DVD Drive information from WMI
        /// </summary>
        /// <param name="strNamespaceClass">WMI namespace and class name</param>
        /// <param name="key">xml key for result output</param>
        /// <param name="expectedCheck">xml key for result output</param>
        private void GetInstalledDVDROM(string strNamespaceClass, string key, string expectedCheck)
        {
            // Becomes "1" once any drive name contains "DVD". The test is case-sensitive.
            string expectedCheckOutput = "0";
            string value = string.Empty;
            try
            {
                string[] wmiNamespaceAndClassName = strNamespaceClass.Split('/');
                ManagementObjectCollection objWMIModel = ExecuteWMIQuery(wmiNamespaceAndClassName[0], "SELECT * FROM " + wmiNamespaceAndClassName[1]);
                // If the query returns null, neither key nor expectedCheck is written at all.
                if (objWMIModel != null)
                {
                    if (objWMIModel.Count > 0)
                    {
                        foreach (ManagementObject objMObj in objWMIModel)
                        {
                            string dvdVal = objMObj["Name"].ToString();
                            if (dvdVal.Contains("DVD"))
                            {
                                // Matching names are joined with no separator between them.
                                value += dvdVal;
                                expectedCheckOutput = "1";
                            }
                        }
                    }
                    // With no DVD found, the text m_NotInstalled is stored under key and "0" under
                    // the check key.
                    if (expectedCheckOutput == "0")
                    {
                        value = objRM.GetString("m_NotInstalled", originalCulture);
                    }
                    AddNameValueToCollection(key, value);
                    // The check entry is optional; an empty or null expectedCheck writes only the
                    // display text.
                    if (!string.IsNullOrEmpty(expectedCheck))
                    {
                        AddNameValueToCollection(expectedCheck, expectedCheckOutput);
                    }
                }
            }
            catch (Exception ex)
            {
                // On exception nothing is written for key or expectedCheck.
                Trace.WriteLineIf(GatherInfo.traceSwitch.TraceError, "Error: Failed to gather DVD ROM information of current machine", "Error");
                ExceptionHandler.Publish(ex);
            }
        }
        #endregion

        #region Network Power Settings (productassurance)
        /// <summary>
        /// Method to get the Network Power Settings of the NIC from Registry
        /// </summary>
        /// <param name="strNamespaceClass">WMI namespace and class name of the NIC
        /// to check the registry settings for</param>
        /// <param name="infoName">xml key for result output</param>
        /// <param name="expectedCheck">xml key for result output</param>
        private void GetNetworkPowerSetting(string strNamespaceClass, string infoName, string expectedCheck)
        {
            string[] adapterKeys = null;
            try
            {
                string strAdapterPNPIDKey = null;
                string strAdapterPowerKey = null;
                string strOutput = string.Empty;
                // The OS code is inserted without quotes, so XPath reads it as an expression, a
                // number if it is numeric. The spaces around '/' are allowed in XPath and do not
                // change the path.
                XmlNode xmlNode = this.m_configXmlDoc.SelectSingleNode("ConfigInfo / GroupInfo / Info[@name='" + infoName + "']/RegInfo[@os=" + m_osVersionCode + "]");
                if (xmlNode != null)
                {
                    // "key" is the registry key whose subkeys hold one adapter each, and "value"
                    // is the name of the power value to read in each of them.
                    strAdapterPNPIDKey = xmlNode.Attributes["key"].Value;
                    strAdapterPowerKey = xmlNode.Attributes["value"].Value;
                }
                // Subkey names under the adapter key; every WMI result is matched against every
                // one of them.
                adapterKeys = EnumerateKeys(strAdapterPNPIDKey);
                string[] wmiNamespaceAndClassName = strNamespaceClass.Split('/');
                WMIInfo wmiInfo = null;
                GetWMINameSpaceClassPropertyFilter(infoName, ref wmiInfo);
                // Namespace, class, filter and property all come from the configuration entry for
                // infoName.
                ManagementObjectCollection wmiObjects = ExecuteWMIQuery
                    (wmiInfo.wmiNamespace, "SELECT * FROM " + wmiInfo.wmiClass + " WHERE " + wmiInfo.wmiFilterName
                    + " = '" + wmiInfo.wmiFilterValue + "'");
                foreach (ManagementObject wmiObj in wmiObjects)
                {
                    // Configured property text of this adapter, matched against each subkey's
                    // DriverDesc by substring search.
                    string pnpIDSubKey = wmiObj.GetPropertyValue(wmiInfo.wmiProperty).ToString();
                    for (int x = 0; x < adapterKeys.Length; x++)
                    {
                        string driverDesc = Convert.ToString(GetRegistryValue
                            (strAdapterPNPIDKey + "\\" + adapterKeys[x], "DriverDesc", Microsoft.Win32.RegistryValueKind.String));
                        // A subkey matches when its DriverDesc is non-empty and appears inside the
                        // WMI property text.
                        if (!string.IsNullOrEmpty(driverDesc) && pnpIDSubKey.Contains(driverDesc))
                        {
                            string strAdapterPNPValue = Convert.ToString(GetRegistryValue
                                (strAdapterPNPIDKey + "\\" + adapterKeys[x], strAdapterPowerKey, Microsoft.Win32.RegistryValueKind.DWord));
                            if (!string.IsNullOrEmpty(strAdapterPNPValue))
                            {
                                // If this value's text already appears in strOutput, the subkey
                                // scan for this WMI object stops without writing anything again.
                                if (strOutput.Contains(strAdapterPNPValue))
                                {
                                    break;
                                }
                                else
                                {
                                    strOutput += strAdapterPNPValue;
                                    strOutput += objRM.GetString("m_Dash", originalCulture);
                                }
                                // The check key receives the raw registry number, while infoName
                                // receives its formatted text.
                                AddNameValueToCollection(expectedCheck, strAdapterPNPValue);
                                // The resource name is built from the value. Example: value "5"
                                // looks up "m_Pnp5"; if that is missing or empty, m_PnpOthers is
                                // written instead.
                                string formattedPowerMode = objRM.GetString("m_Pnp" + strAdapterPNPValue, originalCulture);
                                if (!string.IsNullOrEmpty(formattedPowerMode))
                                {
                                    AddNameValueToCollection(infoName, formattedPowerMode);
                                    // Only the first matching subkey with a value is reported per
                                    // WMI object; a later WMI object may write both keys again.
                                    break;
                                }
                                else
                                {
                                    AddNameValueToCollection(infoName, objRM.GetString("m_PnpOthers", originalCulture));
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On exception nothing is written for infoName or expectedCheck, apart from
                // entries already added.
                Trace.WriteLineIf(GatherInfo.traceSwitch.TraceError, "Error: Error in method GetNetworkPowerSetting on system( " + this.MachineName + ").");
                ExceptionHandler.Publish(ex);
            }
        }
        #endregion

        #region Disk Free Space (testsystemstandardsandtoollogistics)
        /// <summary>
        /// Method to get the free disk space
        /// </summary>
        /// <param name="strNamespaceClass">WMI namespace and class name of the drives on the machine. 
        /// One of the drives is gathered after verification</param>
        /// <param name="infoName">xml key for result output</param>
        private void GetHardDiskSize(string strNamespaceClass, string infoName)
        {
            string[] wmiNamespaceAndClassName = strNamespaceClass.Split('/');
            WMIInfo wmiInfo = null;
            double totalSpace = 0.0;
            try
            {
                // Queries every instance of the argument class; the configured filter is applied
                // in code below.
                ManagementObjectCollection wmiObjects = ExecuteWMIQuery
                    (wmiNamespaceAndClassName[0], "SELECT * FROM " + wmiNamespaceAndClassName[1]);
                GetWMINameSpaceClassPropertyFilter(infoName, ref wmiInfo);
                string driveType;
                double diskSpace;
                foreach (ManagementObject wmiObj in wmiObjects)
                {
                    // Tabs in the filter property become spaces before the substring test against
                    // the configured filter value.
                    driveType = wmiObj[wmiInfo.wmiFilterName].ToString();
                    driveType = driveType.Replace("\t", " ");
                    if (driveType.Contains(wmiInfo.wmiFilterValue))
                    {
                        diskSpace = 0;
                        diskSpace = Convert.ToDouble(wmiObj.GetPropertyValue(wmiInfo.wmiProperty));
                        if (!string.IsNullOrEmpty(diskSpace.ToString()))
                        {
                            totalSpace = totalSpace + diskSpace;
                        }
                    }
                }
                // A zero total, whether from no matching drive or from zero sizes, is reported as
                // m_NotRetrievable.
                if (totalSpace != 0.0)
                {
                    // Divides by 1024 three times and rounds to two decimals. Example:
                    // 536870912000 becomes 500. ToString uses the current culture's decimal
                    // separator.
                    totalSpace = Math.Round(totalSpace / 1024 / 1024 / 1024, 2);
                    AddNameValueToCollection(infoName, totalSpace.ToString());
                }
                else
                {
                    AddNameValueToCollection(infoName, objRM.GetString("m_NotRetrievable", originalCulture));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(GatherInfo.traceSwitch.TraceError, "Error: Error in method GetHardDiskSize on system( " + this.MachineName + ").");
                ExceptionHandler.Publish(ex);
                // The failure text is written after publishing, so infoName always ends up with a
                // value.
                AddNameValueToCollection(infoName, objRM.GetString("m_NotRetrievable", originalCulture));
            }
        }
        #endregion
        #region Software Security Setting (securityassurance)
        /// <summary>
        /// Method to get the software security setting - outlook alerts display from registry
        /// </summary>
        /// <param name="strKeyValOs">Appropriate registry key for the OS</param>
        /// <param name="infoName">xml key for the info</param>
        /// <param name="expectedCheck">The alert status is verified with this key in the result output</param>
        private void GetSecurityAlertsNotificationSetting(string strKeyValOs, string infoName, string expectedCheck)
        {
            // strKeyValOs must hold at least three '*'-separated parts: key, value name and OS.
            // Fewer parts throw here, before the try, so the exception reaches the caller.
            string[] regKeyValue = strKeyValOs.Split('*');
            string strRegKey = regKeyValue[0];
            string strRegValName = regKeyValue[1];
            string strOs = regKeyValue[2];
            string[] registryKeySubKey = null;
            string[] userSubKeys = null;
            bool regValueRetrieved = false;
            try
            {
                // The key must contain a backslash. Its parent's subkeys are listed to confirm
                // that the last segment exists before it is enumerated. Example: "A\B\C" lists
                // "A\B" and looks for "C". A key without a backslash throws, and the catch records
                // m_NotRetrievable.
                registryKeySubKey = EnumerateKeys(strRegKey.Substring(0, strRegKey.LastIndexOf("\\")));
                if (registryKeySubKey != null && registryKeySubKey.Length > 0)
                {
                    foreach (string regSubKey in registryKeySubKey)
                    {
                        if (regSubKey == strRegKey.Substring(strRegKey.LastIndexOf("\\") + 1))
                        {
                            userSubKeys = EnumerateKeys(strRegKey);
                            if (userSubKeys != null && userSubKeys.Length > 0)
                            {
                                foreach (string userSubKey in userSubKeys)
                                {
                                    // Only subkeys whose names contain the prefix of a Windows
                                    // account security identifier are read.
                                    if (userSubKey.Contains("S-1-5-21-"))
                                    {
                                        // Called once for each matching user subkey, so both keys
                                        // are written once per user found.
                                        object regValue = GetRegistryValue(strRegKey + "\\" + userSubKey, strRegValName, Microsoft.Win32.RegistryValueKind.DWord);
                                        string regValueString = Convert.ToString(regValue);
                                        AddNameValueToCollection(expectedCheck, regValueString);
                                        regValueRetrieved = true;
                                        // Values other than "0", "1" or "2", including an empty
                                        // string for a missing value, write nothing under
                                        // infoName. They still count as retrieved, so no failure
                                        // text is written either.
                                        switch (regValueString)
                                        {
                                            case "0":
                                                AddNameValueToCollection(infoName, objRM.GetString("m_NoNotifyNoDisplay", originalCulture));
                                                break;
                                            case "1":
                                                AddNameValueToCollection(infoName, objRM.GetString("m_NotifyDisplay", originalCulture));
                                                break;
                                            case "2":
                                                AddNameValueToCollection(infoName, objRM.GetString("m_NoNotifyDisplay", originalCulture));
                                                break;
                                            default:
                                                break;
                                        }                                
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached with false when the parent key, the subkey or any user subkey was
                // absent.
                if (!regValueRetrieved)
                {
                    AddNameValueToCollection(infoName, objRM.GetString("m_NotRetrievable", originalCulture));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(GatherInfo.traceSwitch.TraceError, "Error: Error in method GetSecurityAlertsNotificationSetting on system( " + this.MachineName + ").");
                ExceptionHandler.Publish(ex);
                AddNameValueToCollection(infoName, objRM.GetString("m_NotRetrievable", originalCulture));
            }
        }
        #endregion

        #region Service Information (diagnosticsupport)
        /// <summary>
        /// Method to get the service state from WMI
        /// </summary>
        /// <param name="infoName">xml key for result output</param>
        private void GetServiceState(string infoName)
        {
            WMIInfo wmiInfo = null;
            string strWmiOut = "";
            string serviceCheckKey = null;
            try
            {
                GetWMINameSpaceClassPropertyFilter(infoName, ref wmiInfo);
                // The WHERE clause is built from the configured filter name and value.
                ManagementObjectCollection objWMIService = ExecuteWMIQuery(wmiInfo.wmiNamespace, "SELECT * FROM " + wmiInfo.wmiClass + " WHERE " + wmiInfo.wmiFilterName + " = '" + wmiInfo.wmiFilterValue + "'");
                // If several instances match, the last one's property wins. If none match, the
                // text stays empty and is reported as not running.
                foreach (ManagementObject objWMIMObj in objWMIService)
                {
                    strWmiOut = Convert.ToString(objWMIMObj[wmiInfo.wmiProperty]);
                }
                // The check key is the name of the Info element whose WMIInfo has expected equal
                // to infoName. If no such node exists this throws, and the catch then writes "0"
                // under a null key.
                serviceCheckKey = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo/Info/WMIInfo[@expected='" + infoName + "']").ParentNode.Attributes["name"].Value;
                // Exact, case-sensitive comparison with "Running"; every other state counts as not
                // running.
                if (strWmiOut == "Running")
                {
                    strWmiOut = objRM.GetString("m_Running", originalCulture);
                    AddNameValueToCollection(serviceCheckKey, "1");
                }
                else
                {
                    strWmiOut = objRM.GetString("m_NotRunning", originalCulture);
                    AddNameValueToCollection(serviceCheckKey, "0");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(GatherInfo.traceSwitch.TraceError, "Error: Error in method GetServiceState on system( " + this.MachineName + ").");
                ExceptionHandler.Publish(ex);
                strWmiOut = objRM.GetString("m_NotRetrievable", originalCulture);
                AddNameValueToCollection(serviceCheckKey, "0");
            }

            // Runs after both the success and the failure path, so infoName is always written,
            // with m_NotRetrievable after a failure.
            AddNameValueToCollection(infoName, strWmiOut);
        }
        #endregion
        #region Free PCI Slot Information (wam)
        /// <summary>
        /// Method to get the free PCI slot information from WMI
        /// </summary>
        /// <param name="strNamespaceClass">WMI namespace and class name</param>
        /// <param name="infoName">xml key for result output</param>
        /// <param name="expectedCheck">xml key for the result output</param>
        private void GetFreePCISlot(string strNamespaceClass, string infoName, string expectedCheck)
        {
            string[] wmiNamespaceAndClassName = strNamespaceClass.Split('/');
            int count = 0;
            WMIInfo wmiInfo = null;

            // Called outside the try, so a failure while reading the configuration reaches the
            // caller.
            GetWMINameSpaceClassPropertyFilter(infoName, ref wmiInfo);
            try
            {
                ManagementObjectCollection wmiObjects = ExecuteWMIQuery
                    (wmiInfo.wmiNamespace, "SELECT * FROM " + wmiInfo.wmiClass + " WHERE " + wmiInfo.wmiFilterName
                     + " = '" + wmiInfo.wmiFilterValue + "'");
                ushort[] intArray;
                foreach (ManagementObject wmiObj in wmiObjects)
                {
                    if (wmiObj[wmiInfo.wmiProperty] != null)
                    {
                        // The property must be an array of ushort; any other type throws
                        // InvalidCastException, and the catch then writes nothing.
                        intArray = (ushort[])wmiObj[wmiInfo.wmiProperty];
                        foreach (ushort usValue in intArray)
                        {
                            // Counts elements equal to 43 across the arrays of all instances.
                            if (usValue == 43)
                            {
                                count = count + 1;
                            }
                        }
                    }
                }
                // Any count above zero gives m_Yes and "1". No matching element, including no
                // instances at all, gives m_No and "0".
                if (count > 0)
                {
                    AddNameValueToCollection(infoName, objRM.GetString("m_Yes", originalCulture));
                    AddNameValueToCollection(expectedCheck, "1");
                }
                else
                {
                    AddNameValueToCollection(infoName, objRM.GetString("m_No", originalCulture));
                    AddNameValueToCollection(expectedCheck, "0");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(GatherInfo.traceSwitch.TraceError, "Error: Error in method GetFreePCISlot on system( " + this.MachineName + ").");
                // On exception neither infoName nor expectedCheck is written.
                ExceptionHandler.Publish(ex);
            }
        }
        #endregion
        #region Check Instrument type (pssutcs)
        /// <summary>
        /// Method to check if an instrument is certain instrument like e8962xx
        /// Read the Infos.ini for "Type*" keys to identify the instrument type
        /// </summary>
        private void GetInstrumentType()
        {
            string filelocationFromXml = null;
            string filenameFromXml = null;
            string sectionNameFromXml = null;
            string keyNameFromXml = null;
            string infoLocation = null;
            string valueReadFromIni = null;
            bool useLcCemsd = false;
            bool use7890A = false;
            IniReader ir = null;
            string keyNameLcCemsd = null, keyName7890AInstType = null;
            ProductNumberInfo productNoInfo = null;

            StringBuilder sbInfos = new StringBuilder();
            try
            {
                // Only the IniInfo node for the current OS code is used for the file location. If
                // none exists, nothing is written.
                XmlNode infoFileNode = m_configXmlDoc.SelectSingleNode("ConfigInfo/GroupInfo[@name='InstrumentType']/Info/IniInfo[@os='" + m_osVersionCode + "']"); //get the ini file os field of the Xml file
                // Result key for the collected InstType codes, taken from the name of the Info
                // element that holds that node.
                string strInstType = (infoFileNode == null) ? (null) : (infoFileNode.ParentNode.Attributes["name"].Value);   //get the infoname

                // Scans every Info in the InstrumentType group for the two expected markers; if
                // several Info elements carry the same marker, the last one wins.
                foreach (XmlNode xmlInfonode in m_configXmlDoc.SelectNodes("ConfigInfo/GroupInfo[@name='InstrumentType']/Info"))
                {
                    if (xmlInfonode.SelectSingleNode("IniInfo[@expected='TypeLC_CE_MSD']") != null)
                    {
                        keyNameLcCemsd = xmlInfonode.SelectSingleNode("IniInfo[@expected='TypeLC_CE_MSD']").ParentNode.Attributes["name"].Value;
                    }
                    if (xmlInfonode.SelectSingleNode("IniInfo[@expected='Type7890A']") != null)
                    {
                        keyName7890AInstType = xmlInfonode.SelectSingleNode("IniInfo[@expected='Type7890A']").ParentNode.Attributes["name"].Value;
                    }
                }

                if (infoFileNode != null)
                {
                    // A missing attribute leaves its value null, which skips the whole block
                    // below, so no result or check key is written.
                    filelocationFromXml = (infoFileNode.Attributes["filelocation"] == null) ? (null) : (infoFileNode.Attributes["filelocation"].Value); //set filelocation from xml
                    filenameFromXml = (infoFileNode.Attributes["filename"] == null) ? (null) : (infoFileNode.Attributes["filename"].Value);                //set filename from xml
                    sectionNameFromXml = (infoFileNode.Attributes["section"] == null) ? (null) : (infoFileNode.Attributes["section"].Value);        //set sectionName from xml
                    keyNameFromXml = (infoFileNode.Attributes["key"] == null) ? (null) : (infoFileNode.Attributes["key"].Value);                     //set keyName from xml
                    // Check if the information is not null
                    if (!string.IsNullOrEmpty(filelocationFromXml) && !string.IsNullOrEmpty(filenameFromXml) && !string.IsNullOrEmpty(sectionNameFromXml) && !string.IsNullOrEmpty(keyNameFromXml))
                    {
                        // All percent signs are removed and the rest is looked up as a
                        // machine-level environment variable. Example: "%INSTALLDIR%" reads
                        // INSTALLDIR. Any text around the variable becomes part of the variable
                        // name.
                        if (filelocationFromXml.Contains("%"))
                        {
                            filelocationFromXml = filelocationFromXml.Replace("%", string.Empty);
                            filelocationFromXml = Environment.GetEnvironmentVariable(filelocationFromXml, EnvironmentVariableTarget.Machine);
                        }
                        // An undefined variable leaves no location, so no file is read.
                        infoLocation = (filelocationFromXml == null) ? (null) : (Path.Combine(filelocationFromXml, filenameFromXml));// build the complete path for the Ini file

                        // File.Exists returns false for a null path, so with no location nothing
                        // is read. The code below then still writes m_NotRetrievable and "0" for
                        // both check keys.
                        if (File.Exists(infoLocation) == true)
                        {
                            ir = new IniReader(infoLocation);
                            // The key holds a comma-separated list of product names, each naming
                            // its own section. Example: section "S" with value "P1,P2" reads
                            // sections "S,P1" and "S,P2".
                            valueReadFromIni = ir.ReadString(sectionNameFromXml, keyNameFromXml, string.Empty);
                            productNoInfo = new ProductNumberInfo();
                            foreach (string product in valueReadFromIni.Split(','))
                            {
                                // Each InstType code found is appended with a trailing comma;
                                // sections without one add nothing.
                                string instTypeCode = ir.ReadString(sectionNameFromXml + "," + product, "InstType", null);

                                if (!string.IsNullOrEmpty(instTypeCode))
                                {
                                    sbInfos.Append(instTypeCode);
                                    sbInfos.Append(",");
                                }

                                // A section without ProductNumbers matches no product number.
                                string productNo = ir.ReadString(sectionNameFromXml + "," + product, "ProductNumbers", string.Empty);
                                //Cem/SD check then !useLcCemsd 
                                if (useLcCemsd == false)
                                {
                                    // Either product-number substring sets the LC/CE/MSD check to
                                    // "1". Both tests run, so one product can write "1" twice;
                                    // after that the flag stops further writes.
                                    if (productNo.Contains(productNoInfo.strCEMSd))
                                    {
                                        AddNameValueToCollection(keyNameLcCemsd, "1");
                                        useLcCemsd = true;
                                    }
                                    if (productNo.Contains(productNoInfo.strLCMSD))
                                    {
                                        AddNameValueToCollection(keyNameLcCemsd, "1");
                                        useLcCemsd = true;
                                    }
                                }
                                // The 7890A check is written at most once with "1", on the first
                                // product whose numbers contain that substring.
                                if (use7890A == false && productNo.Contains(productNoInfo.str7890A))
                                {
                                    AddNameValueToCollection(keyName7890AInstType, "1");
                                    use7890A = true;
                                }
                            }                                
                        }//if file exists

                        if (!string.IsNullOrEmpty(sbInfos.ToString()))
                        {
                            // Drops the trailing comma. Example: "A,B," becomes "A,B".
                            AddNameValueToCollection(strInstType, sbInfos.ToString().Substring(0, sbInfos.ToString().LastIndexOf(",")));
                        }
                        else
                        {
                            AddNameValueToCollection(strInstType, objRM.GetString("m_NotRetrievable", originalCulture));
                        }
                        // If the system doesnot have ANY of the appropriate Product Numbers, 
                        //create the corresponding check element in the Result XML with a zero value
                        if (!use7890A)
                        {
                            AddNameValueToCollection(keyName7890AInstType, "0");
                        }
                        if (!useLcCemsd)
                        {
                            AddNameValueToCollection(keyNameLcCemsd, "0");
                        }
                    }//If parameter not null
                }
            }
            catch (Exception ex)
            {
                // On exception nothing further is written, but entries added before the failure
                // remain in the collection.
                Trace.WriteLineIf(GatherInfo.traceSwitch.TraceError, "Error: Error in method GetInstrumentType on system( " + this.MachineName + ").");
                ExceptionHandler.Publish(ex);
            }
        }
        #endregion
    }
}
