using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Text.RegularExpressions;
using System.Xml;
using Agilent.Instrumentation.InfoGathering;
using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;
using Agilent.MVC.TransAxle.XMLDataHandling;

namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// Engine between the product XML, the information gathering (GatherInfo) and the report PDF fields.
    /// The product XML names the report sections, the checks and the inputs:
    /// ConfigInfo/sections/section[@id,@name,@firstproductonly] (the section "header" lists band[@token]),
    /// ConfigInfo/inputs/input[@name,@token,@required,@default] and
    /// ConfigInfo/checks/check[@id,@section,@token,@name,@info,@correctiveaction] with
    /// expectedresults/property[@value,@operator] (or property/os[@name,@version] for the check "os").
    /// Each check token T names the report fields %T%, %T_exp_result%, %T_exp_opr1% and %T_status%; the
    /// comparisons themselves are made by the report form.
    /// </summary>
    public class ProcessInfo
    {
        //TraceSwitch Declarations
        static TraceSwitch traceSwitch = new TraceSwitch("ProcessInfo", "Switch for SitePrep ProcessInfo Trace");

        #region Delegates and events

        /// <summary>Writes a value into the report field of a token (the name without %).</summary>
        public delegate void ETokenValueOnPdf(string checkValue, string tokenName);

        /// <summary>Reads the report field of a token; null when the field is absent.</summary>
        public delegate string EGetTokenValueOnPdf(string tokenName);

        /// <summary>Raised for each gathered value, expected result, operator and status.</summary>
        public event ETokenValueOnPdf NewCheckToken;

        /// <summary>Raised to read a field of the report.</summary>
        public event EGetTokenValueOnPdf GetCheckToken;

        #endregion

        #region Private Variables

        /// <summary>One check of the product XML: one band of the report and one leaf of the tree.</summary>
        private class Check
        {
            public string Id;
            public string Token;
            public string Name;
            public string Info;
            public bool HasExpected;
            public string Expected;
            public string Operator;
            public string CorrectiveActionId;
            public List<string> OSNames = new List<string>();
        }

        /// <summary>One report section with its checks.</summary>
        private class Section
        {
            public string Key;
            public string Name;
            public List<Check> Checks = new List<Check>();
        }

        private string m_osName = string.Empty;
        private string m_osVersion = string.Empty;
        private string m_osVersionCode = string.Empty;
        private string m_productTokenPrefix = "sp";
        private bool m_isProductOSSupported = false;
        private Dictionary<string, string> m_arguments = new Dictionary<string, string>();

        private string m_productName = string.Empty;
        private List<string> m_bands = new List<string>();
        private List<Section> m_sections = new List<Section>();
        private List<Check> m_checks = new List<Check>();
        private XmlNodeList m_inputs = null;
        private NameValueCollection m_output = new NameValueCollection();
        private ArrayList m_emptyFields = new ArrayList();

        #endregion

        #region Constructor and properties

        public ProcessInfo()
        {
        }

        /// <summary>Caption of the local operating system (after GetOSName); never null.</summary>
        public string OSName
        {
            get { return m_osName; }
        }

        /// <summary>The OS version code the checks run for, e.g. "1000" for 10.0, "601" for 6.1; never null.</summary>
        public string OSVersionCode
        {
            get { return m_osVersionCode; }
        }

        /// <summary>Decides the status of the operating system check.</summary>
        public bool IsProductOSSupported
        {
            get { return m_isProductOSSupported; }
            set { m_isProductOSSupported = value; }
        }

        /// <summary>Prefix of the report tokens the engine writes itself (e.g. "sp_osname").</summary>
        public string ProductTokenPrefix
        {
            get { return m_productTokenPrefix; }
            set { m_productTokenPrefix = value; }
        }

        /// <summary>
        /// The run arguments ({name} in expected values). The dictionary is kept, not copied: the report
        /// adds the input values to it later. Null is ignored.
        /// </summary>
        public Dictionary<string, string> Arguments
        {
            get { return m_arguments; }
            set
            {
                if (value != null)
                {
                    m_arguments = value;
                }
            }
        }

        #endregion

        #region Operating system

        /// <summary>
        /// Reads the caption and version of the local operating system from WMI Win32_OperatingSystem and
        /// sets OSName and OSVersionCode (major version and the minor one on two digits: 10.0 gives "1000",
        /// 6.1 gives "601", 5.2 gives "502").
        /// </summary>
        public void GetOSName()
        {
            try
            {
                ManagementScope scope = new ManagementScope(@"\\localhost\root\cimv2", new ConnectionOptions());
                scope.Connect();
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new ObjectQuery("SELECT * FROM Win32_OperatingSystem"));
                foreach (ManagementObject os in searcher.Get())
                {
                    m_osName = Convert.ToString(os["Caption"]).Trim();
                    m_osVersion = Convert.ToString(os["Version"]);
                }
                string[] parts = m_osVersion.Split('.');
                if (parts.Length > 1)
                {
                    m_osVersionCode = Convert.ToInt32(parts[0]).ToString() + Convert.ToInt32(parts[1]).ToString("00");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method GetOSName, while reading the operating system." + ex.Message);
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>Sets the OS version the checks run for.</summary>
        public void SetOSVersion(string osVersion)
        {
            m_osVersion = osVersion ?? string.Empty;
        }

        /// <summary>Sets the OS version code the configuration entries (@os) are chosen by.</summary>
        public void SetOSVersionCode(string osVersionCode)
        {
            m_osVersionCode = osVersionCode ?? string.Empty;
        }

        /// <summary>True when the target machine can be reached with these credentials (host = domain).</summary>
        public bool IsAuthorised(string userName, string password, string host, string machineName)
        {
            try
            {
                return new GatherInfo().IsAuthorised(userName, password, host, machineName);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method IsAuthorised, while connecting to " + machineName + ". " + ex.Message);
                ExceptionHandler.Publish(ex);
                return false;
            }
        }

        #endregion

        #region Report layout

        /// <summary>
        /// Loads the product XML. Returns the report layout: the key "header" with the header bands, then one
        /// key per section holding its check tokens, in document order. Sections marked firstproductonly are
        /// left out unless this is the first product. Null when the product XML cannot be read.
        /// </summary>
        public NameValueCollection GetSectionAndSubsectionCollection(string productConfigPath, string workingPath, string internalConfig, bool isFirstProduct)
        {
            NameValueCollection collection = new NameValueCollection();
            try
            {
                m_bands.Clear();
                m_sections.Clear();
                m_checks.Clear();

                XmlDocument doc = new XmlDocument();
                doc.Load(Resolve(workingPath, productConfigPath));
                XmlElement product = (XmlElement)doc.SelectSingleNode("ConfigInfo/Product");
                m_productName = product.GetAttribute("name").Trim() + " " + product.GetAttribute("version").Trim();
                m_inputs = doc.SelectNodes("ConfigInfo/inputs/input");

                foreach (XmlElement node in doc.SelectNodes("ConfigInfo/sections/section"))
                {
                    if (node.GetAttribute("firstproductonly") == "true" && !isFirstProduct)
                    {
                        continue;
                    }
                    if (node.GetAttribute("id") == "header")
                    {
                        foreach (XmlElement band in node.SelectNodes("band"))
                        {
                            m_bands.Add(band.GetAttribute("token"));
                        }
                        continue;
                    }
                    Section section = new Section();
                    section.Key = node.GetAttribute("id");
                    section.Name = node.GetAttribute("name");
                    m_sections.Add(section);
                }

                foreach (XmlElement node in doc.SelectNodes("ConfigInfo/checks/check"))
                {
                    Section section = m_sections.Find(s => s.Key == node.GetAttribute("section"));
                    if (section == null)
                    {
                        continue;
                    }
                    Check check = new Check();
                    check.Id = node.GetAttribute("id");
                    check.Token = Attribute(node, "token", check.Id);
                    check.Name = Attribute(node, "name", check.Id);
                    check.Info = Attribute(node, "info", check.Token);
                    check.CorrectiveActionId = node.GetAttribute("correctiveaction");
                    XmlElement property = (XmlElement)node.SelectSingleNode("expectedresults/property");
                    check.HasExpected = property != null;
                    if (property != null)
                    {
                        check.Expected = property.GetAttribute("value");
                        check.Operator = Attribute(property, "operator", "=");
                        foreach (XmlElement os in property.SelectNodes("os"))
                        {
                            check.OSNames.Add(os.GetAttribute("name"));
                        }
                    }
                    section.Checks.Add(check);
                    m_checks.Add(check);
                }

                foreach (string band in m_bands)
                {
                    collection.Add("header", band);
                }
                foreach (Section section in m_sections)
                {
                    foreach (Check check in section.Checks)
                    {
                        collection.Add(section.Key, check.Token);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method GetSectionAndSubsectionCollection, while reading " + productConfigPath + ". " + ex.Message);
                ExceptionHandler.Publish(ex);
                return null;
            }
            return collection;
        }

        /// <summary>
        /// The tree of the report: the product, its sections (token "key_header") and their checks (token
        /// of the check). Element names are the names without ". ( )" and spaces, as the report builds
        /// its XPath from the tree path.
        /// </summary>
        public XmlDocument GetTreeViewXML()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = TreeElement(doc, m_productName, m_productName);
            doc.AppendChild(root);
            foreach (Section section in m_sections)
            {
                if (section.Checks.Count == 0)
                {
                    continue;
                }
                XmlElement sectionNode = TreeElement(doc, section.Name, section.Key + "_header");
                root.AppendChild(sectionNode);
                foreach (Check check in section.Checks)
                {
                    sectionNode.AppendChild(TreeElement(doc, check.Name, check.Token));
                }
            }
            return doc;
        }

        /// <summary>Check token to corrective action id ("" when the check has none).</summary>
        public NameValueCollection GetCorrectiveAction()
        {
            NameValueCollection collection = new NameValueCollection();
            foreach (Check check in m_checks)
            {
                collection.Add(check.Token, check.CorrectiveActionId);
            }
            return collection;
        }

        /// <summary>
        /// The inputs of the product, keyed by the lower-case input name: [0] required ("yes"/"no"),
        /// [1] report token, [2] default value. All three are null when the product has no inputs.
        /// </summary>
        public NameValueCollection[] GetInputFieldCollections()
        {
            NameValueCollection[] collections = new NameValueCollection[3];
            if (m_inputs == null || m_inputs.Count == 0)
            {
                return collections;
            }
            for (int i = 0; i < collections.Length; i++)
            {
                collections[i] = new NameValueCollection();
            }
            foreach (XmlElement input in m_inputs)
            {
                string name = input.GetAttribute("name").ToLower();
                collections[0].Add(name, Attribute(input, "required", "no"));
                collections[1].Add(name, input.GetAttribute("token"));
                collections[2].Add(name, input.GetAttribute("default"));
            }
            return collections;
        }

        #endregion

        #region Gathering

        /// <summary>Gathers the values of the local machine. See the overload.</summary>
        public bool GetOutputPdfXmlFile(string productConfigPath, string workingPath, string internalConfig)
        {
            return GetOutputPdfXmlFile(productConfigPath, workingPath, internalConfig, null, null, null, null);
        }

        /// <summary>
        /// Gathers the values named by the internal configuration on the target machine, writes each
        /// check's value (a check with nothing gathered is listed by EmptyFieldsOnPdf), the status of
        /// the OS check and "-1" for the other statuses, and exports the values to the XML report folder.
        /// False when the target cannot be reached.
        /// </summary>
        public bool GetOutputPdfXmlFile(string productConfigPath, string workingPath, string internalConfig, string userName, string password, string host, string machineName)
        {
            NameValueCollection values = null;
            try
            {
                GatherInfo gatherInfo = new GatherInfo();
                gatherInfo.Arguments = m_arguments;
                gatherInfo.SetOSName(m_osName);
                gatherInfo.SetOSVersion(m_osVersion);
                gatherInfo.SetOSVersionCode(m_osVersionCode);
                values = gatherInfo.Gather(Resolve(workingPath, internalConfig), userName, password, host, machineName);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method GetOutputPdfXmlFile, while gathering the values. " + ex.Message);
                ExceptionHandler.Publish(ex);
            }
            if (values == null)
            {
                return false;
            }

            m_output = new NameValueCollection();
            m_emptyFields = new ArrayList();
            Put(m_osName, m_productTokenPrefix + "_osname");
            foreach (Check check in m_checks)
            {
                string value = check.Id == "os" ? m_osName : values[check.Info];
                if (String.IsNullOrEmpty(value))
                {
                    m_emptyFields.Add(check.Token);
                }
                else
                {
                    Put(value, check.Token);
                    m_output[check.Token] = value;
                }
                if (check.Id == "os")
                {
                    Put(m_isProductOSSupported ? "Pass" : "Fail", check.Token + "_status");
                }
                else
                {
                    Put("-1", check.Token + "_status");
                }
            }
            Export();
            return true;
        }

        /// <summary>Tokens of the checks for which nothing was gathered (to be typed in).</summary>
        public ArrayList EmptyFieldsOnPdf()
        {
            return new ArrayList(m_emptyFields);
        }

        #endregion

        #region Expected values and statuses

        /// <summary>
        /// Writes the expected results: the supported OS names for the check "os", else the configured
        /// value with {input} replaced by the argument. Returns the expected-result token of every check
        /// that has one; those left blank are variable.
        /// </summary>
        public ArrayList FillExpectedFields()
        {
            ArrayList tokens = new ArrayList();
            foreach (Check check in m_checks)
            {
                if (!check.HasExpected)
                {
                    continue;
                }
                string expected = check.Id == "os" ? String.Join(", ", check.OSNames.ToArray()) : Expand(check.Expected);
                if (!String.IsNullOrEmpty(expected))
                {
                    Put(expected, check.Token + "_exp_result");
                    m_output[check.Token + "_exp_result"] = expected;
                }
                tokens.Add(check.Token + "_exp_result");
            }
            return tokens;
        }

        /// <summary>Writes the comparison operator of each check that has an expected result.</summary>
        public void FillOperatorField()
        {
            foreach (Check check in m_checks)
            {
                if (check.HasExpected && check.Id != "os")
                {
                    Put(check.Operator, check.Token + "_exp_opr1");
                }
            }
        }

        /// <summary>Adds the expected values typed by the user to the exported values.</summary>
        public void AppendUsersExpectedValue(NameValueCollection userValues)
        {
            if (userValues == null)
            {
                return;
            }
            foreach (string key in userValues.AllKeys)
            {
                if (userValues[key] != null)
                {
                    m_output[key] = userValues[key];
                }
            }
            Export();
        }

        /// <summary>Status tokens still without a result (blank or "-1") of checks with an expected result or without a value.</summary>
        public ArrayList FillStatusFields()
        {
            ArrayList tokens = new ArrayList();
            foreach (Check check in m_checks)
            {
                if ((check.HasExpected || m_emptyFields.Contains(check.Token)) && IsBlank(Get(check.Token + "_status")))
                {
                    tokens.Add(check.Token + "_status");
                }
            }
            return tokens;
        }

        /// <summary>Writes each section status; false while a check with an expected result has no status.</summary>
        public bool FillSectionStatusAndValidate()
        {
            WriteSectionStatus();
            foreach (Check check in m_checks)
            {
                if (check.HasExpected && IsBlank(Get(check.Token + "_status")))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Writes the section statuses and the overall status (the worst of them).</summary>
        public void FillOverAllStatus()
        {
            string worst = "Pass";
            foreach (string status in WriteSectionStatus())
            {
                if (Rank(status) > Rank(worst))
                {
                    worst = status;
                }
            }
            Put(worst, "summary_sta");
        }

        /// <summary>Check id to its expected-result token.</summary>
        public NameValueCollection GetExpectedFieldToken()
        {
            NameValueCollection collection = new NameValueCollection();
            foreach (Check check in m_checks)
            {
                collection.Add(check.Id, check.Token + "_exp_result");
            }
            return collection;
        }

        /// <summary>Check token to its status token.</summary>
        public NameValueCollection GetSectionStatusToken()
        {
            NameValueCollection collection = new NameValueCollection();
            foreach (Check check in m_checks)
            {
                collection.Add(check.Token, check.Token + "_status");
            }
            return collection;
        }

        /// <summary>Check id to its corrective action id, for the checks that name one.</summary>
        public NameValueCollection GetCorrectiveActionID()
        {
            NameValueCollection collection = new NameValueCollection();
            foreach (Check check in m_checks)
            {
                if (!String.IsNullOrEmpty(check.CorrectiveActionId))
                {
                    collection.Add(check.Id, check.CorrectiveActionId);
                }
            }
            return collection;
        }

        #endregion

        #region Helpers

        private void Put(string value, string tokenName)
        {
            if (value != null && NewCheckToken != null)
            {
                NewCheckToken(value, tokenName);
            }
        }

        private string Get(string tokenName)
        {
            return GetCheckToken != null ? GetCheckToken(tokenName) : null;
        }

        /// <summary>Writes the worst check status of each section to "key_sta" ("Pass" when none ranks) and returns them.</summary>
        private List<string> WriteSectionStatus()
        {
            List<string> statuses = new List<string>();
            foreach (Section section in m_sections)
            {
                string worst = "Pass";
                foreach (Check check in section.Checks)
                {
                    string status = Get(check.Token + "_status");
                    if (Rank(status) > Rank(worst))
                    {
                        worst = status;
                    }
                }
                Put(worst, section.Key + "_sta");
                statuses.Add(worst);
            }
            return statuses;
        }

        private static int Rank(string status)
        {
            switch ((status ?? string.Empty).ToLower())
            {
                case "fail":
                    return 4;
                case "critical warning":
                    return 3;
                case "warning":
                    return 2;
                case "pass":
                    return 1;
                default:
                    return 0;
            }
        }

        private static bool IsBlank(string value)
        {
            return String.IsNullOrEmpty(value) || value.Trim() == string.Empty || value == "-1";
        }

        /// <summary>Replaces each {name} by the argument of that name, else the input's default, else "".</summary>
        private string Expand(string text)
        {
            return Regex.Replace(text ?? string.Empty, @"\{(\w+)\}", delegate(Match m)
            {
                string name = m.Groups[1].Value.ToLower();
                if (m_arguments.ContainsKey(name) && m_arguments[name] != null)
                {
                    return m_arguments[name];
                }
                if (m_inputs != null)
                {
                    foreach (XmlElement input in m_inputs)
                    {
                        if (input.GetAttribute("name").ToLower() == name)
                        {
                            return input.GetAttribute("default");
                        }
                    }
                }
                return string.Empty;
            });
        }

        /// <summary>Writes the gathered and expected values to "product.xml" in the XML report folder.</summary>
        private void Export()
        {
            try
            {
                if (!String.IsNullOrEmpty(Global.XmlReportFolderPath))
                {
                    new ParseXML().ExportXML(m_output, Path.Combine(Global.XmlReportFolderPath, m_productName + ".xml"));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method Export, while writing the XML report. " + ex.Message);
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>A rooted path as it is, else the path under the working path; "\" becomes the local separator.</summary>
        private static string Resolve(string workingPath, string path)
        {
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            if (Path.IsPathRooted(path))
            {
                return path;
            }
            return Path.Combine((workingPath ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar), path);
        }

        private static string Attribute(XmlElement node, string name, string defaultValue)
        {
            return node.HasAttribute(name) ? node.GetAttribute(name) : defaultValue;
        }

        private static XmlElement TreeElement(XmlDocument doc, string name, string token)
        {
            XmlElement element = doc.CreateElement(name.Replace(".", "").Replace("(", "").Replace(")", "").Replace(" ", ""));
            element.SetAttribute("name", name);
            element.SetAttribute("token", token);
            return element;
        }

        #endregion
    }
}
