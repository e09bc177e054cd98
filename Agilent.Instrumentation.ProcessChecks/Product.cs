using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Collections.Specialized;
using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;
using System.Configuration;
using Agilent.Instrumentation.ProcessChecks.Properties;


namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// Stores information about a Product
    /// </summary>
    public class Product
    {

        private string _productName;
        private string _productVersion;

        private string _preInstallChecksConfig;
        private string _postInstallChecksConfig;

        private bool _supportsPreInstallChecks;
        private bool _supportsPostInstallChecks;

        private NameValueCollection _supportedOS = new NameValueCollection();

        private string _correctiveActionXmlFilePath = null;

        /// <summary>
        /// Resolves to a "Help" folder beside the parent of the application folder, e.g. base
        /// C:\App\bin\ gives C:\App\Help.
        /// </summary>
        private string helpFolderPath = Path.Combine(Directory.GetParent(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).FullName).FullName, "Help");

        /// <summary>
        /// Any failure while loading or parsing is traced and published, not rethrown, so the
        /// object can come back with null name, unset check flags and no corrective action path.
        /// </summary>
        public Product(string productXmlFilePath, string correctiveActionXmlFilePath)
        {
           

            XmlDocument productDoc = new XmlDocument();
            try
            {
                productDoc.Load(productXmlFilePath);
                // Read Product Info
                XmlNode node = productDoc.SelectSingleNode("ConfigInfo/Product");
                // A missing Product node or name attribute throws here and skips every later step,
                // including the corrective action path.
                _productName = node.Attributes["name"].Value;
                // A missing version attribute is treated as empty. When present, the name becomes
                // trimmed name plus version, e.g. "Tool " and "2.1" give "Tool 2.1".
                if (node.Attributes["version"] != null && !String.IsNullOrEmpty(node.Attributes["version"].Value))
                {
                    _productVersion = node.Attributes["version"].Value;
                    _productName = _productName.Trim() + " " + node.Attributes["version"].Value.Trim();
                }
                
                #region Default Task Support
                // Read Check Info
                if ((node.Attributes["checktype"] != null))
                {
                    // Matching ignores case; any value other than the three listed leaves both
                    // check types unsupported. The same product file serves as the configuration
                    // for each supported check type.
                    switch (node.Attributes["checktype"].Value.ToLower())
                    {
                        case "preinstall":
                            _preInstallChecksConfig = productXmlFilePath;
                            _supportsPreInstallChecks = true;
                            break;
                        case "postinstall":
                            _postInstallChecksConfig = productXmlFilePath;
                            _supportsPostInstallChecks = true;
                            break;
                        case "all":
                            _preInstallChecksConfig = productXmlFilePath;
                            _supportsPreInstallChecks = true;
                            _postInstallChecksConfig = productXmlFilePath;
                            _supportsPostInstallChecks = true;
                            break;
                    }
                }

                // Only the expected results of the check whose id is "os" are read; each entry
                // must carry both name and version attributes or the constructor stops here.
                XmlNodeList osCheckProperties = productDoc.SelectNodes("ConfigInfo/checks/check[@id='os']/expectedresults/property/os");
                foreach (XmlNode osCheckProperty in osCheckProperties)
                {
                    string os = osCheckProperty.Attributes["name"].Value;
                    string version = osCheckProperty.Attributes["version"].Value;
                    // Keyed by version, so two names with the same version are held under one key.
                    this._supportedOS.Add(version, os);
                }
                #endregion
                #region Corrective actions initialization
                //If the Cmd line arg is provided, it has preference over the app.config value.
                if (!String.IsNullOrEmpty(correctiveActionXmlFilePath))
                {
                    //Setting to appropriate path.
                    FileInfo correctiveActionsFile = new FileInfo(correctiveActionXmlFilePath);
                    // A colon is taken as the mark of an absolute path, and it is kept only if its
                    // folder exists; otherwise just the file name is kept and looked up in the
                    // Help folder.
                    if (correctiveActionXmlFilePath.Contains(":") && Directory.Exists(correctiveActionsFile.Directory.FullName))
                    {
                        //It is an absolute path.
                        _correctiveActionXmlFilePath = correctiveActionsFile.FullName;
                    }
                    else
                    {
                        //It is a relative path, assuming standard ExpertChecks directory structure. Though the probability is very low.
                        _correctiveActionXmlFilePath = Path.Combine(helpFolderPath, correctiveActionsFile.Name);
                    }
                }
                else
                {
                    //No cmdline args, click once setup.
                    _correctiveActionXmlFilePath = Path.Combine(helpFolderPath, ConfigurationManager.AppSettings["CorrectiveActions"]);
                }
                #endregion

            }
            catch (Exception excep)
            {
                Trace.WriteLine("Error: Error occured in Product constructor for " + productXmlFilePath + " product xml. ");
                ExceptionHandler.Publish(excep);
            }
        }

        public string ProductName
        {
            get
            {
                return _productName;
            }
            set
            {
                _productName = value;
            }
        }

        public string ProductVersion
        {
            get
            {
                return _productVersion;
            }
            set
            {
                _productVersion = value;
            }
        }   
        public bool SupportsPreInstallChecks
        {
            get
            {
                return _supportsPreInstallChecks;
            }
            set
            {
                _supportsPreInstallChecks = value;
            }
        }

        public string PreInstallChecksConfig
        {
            get
            {
                return _preInstallChecksConfig;
            }
            set
            {
                _preInstallChecksConfig = value;
            }
        }

        /// <summary>
        /// Returns a boolean value indicating whether the product supported post install checks
        /// </summary>
        public bool SupportsPostInstallChecks
        {
            get
            {
                return _supportsPostInstallChecks;
            }
            set
            {
                _supportsPostInstallChecks = value;
            }
        }


        /// <summary>
        /// Returns a string path to the the post install checks Xml Config file for the product
        /// </summary>
        public string PostInstallChecksConfig
        {
            get
            {
                return _postInstallChecksConfig;
            }
            set
            {
                _postInstallChecksConfig = value;
            }
        }        
        

        /// <summary>
        /// Get the name and supported versions of OS for the product
        /// </summary>
        public NameValueCollection SupportedOS
        {
            get
            {
                return _supportedOS;
            }
            set
            {
                _supportedOS = value;
            }
        }
        
        /// <summary>
        /// To check if the specified OSVersion is supported by the product
        /// </summary>
        /// <param name="OSVersion">Version of OS to check</param>
        /// <returns>A bool value indicating whether the specified OSVersion is supported by the product</returns>
        public bool IsOSSupportedByProduct(string OSVersion)
        {
            bool supported = false;
            if (_supportedOS.Count > 0)
            {
                foreach (string key in _supportedOS.AllKeys)
                {
                    // Substring match on the version key, so "6.1" also matches a key such as
                    // "6.1.7601"; an empty string matches any key, and a null argument throws.
                    // With no entries the result is always false.
                    if (key.Contains(OSVersion))
                    {
                        supported = true;
                        break;
                    }
                }
            }
            return supported;
        }

        /// <summary>
        /// Gets the path to CorrectiveActions XML file
        /// </summary>
        public string CorrectiveActionXmlFilePath
        {
            get
            {
                return _correctiveActionXmlFilePath;
            }
        }
               


        /// <summary>
        /// Returns the ProductName string as the value for the Product when ToString method is called
        /// </summary>
        /// <returns>The ProductName string, which is the value of the Product object's _productName</returns>
        public override string ToString()
        {
            return _productName;
        }
    }
}
