using System.Collections.Generic;

namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// A .cfg file: a named set of parameters and the products it runs, read with XmlSerializer
    /// (see ClassSerializer). Declared in this namespace so that it wins over
    /// System.Configuration.Configuration in the files that import System.Configuration.
    /// </summary>
    /// <example>
    /// &lt;Configuration&gt;&lt;ConfigName&gt;Lab&lt;/ConfigName&gt;
    ///   &lt;ConfigParameters&gt;&lt;Parameter&gt;&lt;Name&gt;reportpath&lt;/Name&gt;&lt;Value&gt;C:\Reports&lt;/Value&gt;&lt;/Parameter&gt;&lt;/ConfigParameters&gt;
    ///   &lt;Products&gt;&lt;CfgProduct&gt;&lt;ProductXmlFilename&gt;Demo.xml&lt;/ProductXmlFilename&gt;&lt;Include&gt;yes&lt;/Include&gt;&lt;/CfgProduct&gt;&lt;/Products&gt;
    /// &lt;/Configuration&gt;
    /// </example>
    public class Configuration
    {
        #region Private Members
        private string m_configName;
        private List<Parameter> m_configParameters = new List<Parameter>();
        private List<CfgProduct> m_products = new List<CfgProduct>();
        #endregion

        #region Properties
        /// <summary>
        /// Name shown in the configuration list of the login form.
        /// </summary>
        public string ConfigName
        {
            get { return m_configName; }
            set { m_configName = value; }
        }

        /// <summary>
        /// Configuration-level parameters (reportpath, reportname, orgname, ...).
        /// </summary>
        public List<Parameter> ConfigParameters
        {
            get { return m_configParameters; }
            set { m_configParameters = value; }
        }

        /// <summary>
        /// Products run by this configuration.
        /// </summary>
        public List<CfgProduct> Products
        {
            get { return m_products; }
            set { m_products = value; }
        }
        #endregion

        /// <summary>
        /// The configuration name, as shown in the list.
        /// </summary>
        public override string ToString()
        {
            return m_configName;
        }
    }

    /// <summary>
    /// One product of a .cfg file: its product XML, its corrective-actions XML, whether the login
    /// form lists it ("yes") and its own parameters.
    /// </summary>
    public class CfgProduct
    {
        #region Private Members
        private string m_productXmlFilename;
        private string m_correctiveActionXmlFilename;
        private string m_include;
        private List<Parameter> m_productParameters = new List<Parameter>();
        #endregion

        #region Properties
        /// <summary>
        /// Path or bare file name of the product XML (bare names are looked up in ProductChecks).
        /// </summary>
        public string ProductXmlFilename
        {
            get { return m_productXmlFilename; }
            set { m_productXmlFilename = value; }
        }

        /// <summary>
        /// Path or bare file name of the corrective-actions XML (bare names are looked up in Help).
        /// </summary>
        public string CorrectiveActionXmlFilename
        {
            get { return m_correctiveActionXmlFilename; }
            set { m_correctiveActionXmlFilename = value; }
        }

        /// <summary>
        /// "yes" when the product is used.
        /// </summary>
        public string Include
        {
            get { return m_include; }
            set { m_include = value; }
        }

        /// <summary>
        /// Product-level parameters (gwname, apmport, ...).
        /// </summary>
        public List<Parameter> ProductParameters
        {
            get { return m_productParameters; }
            set { m_productParameters = value; }
        }
        #endregion
    }

    /// <summary>
    /// A name/value pair of a .cfg file.
    /// </summary>
    public class Parameter
    {
        #region Private Members
        private string m_name;
        private string m_value;
        #endregion

        #region Properties
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
        #endregion
    }
}
