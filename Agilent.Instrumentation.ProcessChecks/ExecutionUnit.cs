using System.Collections.Generic;

namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// One run of the tool: the products to check, the target host and the report files.
    /// </summary>
    public class ExecutionUnit
    {
        #region Private Members
        private ProductExecutionUnits m_executionUnitList = new ProductExecutionUnits();
        private string m_hostName;
        private string m_pdfReportName;
        private string m_textReportName;
        #endregion

        #region Properties
        /// <summary>
        /// The products of this run, one report tab each.
        /// </summary>
        public ProductExecutionUnits ExecutionUnitList
        {
            get { return m_executionUnitList; }
        }

        /// <summary>
        /// The machine the checks run against.
        /// </summary>
        public string HostName
        {
            get { return m_hostName; }
            set { m_hostName = value; }
        }

        /// <summary>
        /// Full path of the PDF report.
        /// </summary>
        public string PDFReportName
        {
            get { return m_pdfReportName; }
            set { m_pdfReportName = value; }
        }

        /// <summary>
        /// Full path of the text report (command-line runs).
        /// </summary>
        public string TextReportName
        {
            get { return m_textReportName; }
            set { m_textReportName = value; }
        }
        #endregion
    }

    /// <summary>
    /// The product units of an ExecutionUnit, in the order they were added.
    /// </summary>
    public class ProductExecutionUnits
    {
        #region Private Members
        private List<ProductExecutionUnit> m_executionUnitList = new List<ProductExecutionUnit>();
        #endregion

        /// <summary>
        /// Appends a product unit.
        /// </summary>
        public void Add(ProductExecutionUnit productExecutionUnit)
        {
            m_executionUnitList.Add(productExecutionUnit);
        }

        /// <summary>
        /// The product units.
        /// </summary>
        public List<ProductExecutionUnit> ExecutionUnitList
        {
            get { return m_executionUnitList; }
        }
    }

    /// <summary>
    /// A product and the OS version its checks are run for (the machine's own, or the one the
    /// user picked for an unsupported OS).
    /// </summary>
    public class ProductExecutionUnit
    {
        #region Private Members
        private Product m_product;
        private string m_osVersionForExecution;
        #endregion

        #region Constructors
        public ProductExecutionUnit()
        {
        }

        public ProductExecutionUnit(Product product, string osVersion)
        {
            m_product = product;
            m_osVersionForExecution = osVersion;
        }
        #endregion

        #region Properties
        public Product Product
        {
            get { return m_product; }
        }

        /// <summary>
        /// OS version code the checks are run for.
        /// </summary>
        public string OSVersionForExecution
        {
            get { return m_osVersionForExecution; }
        }
        #endregion
    }
}
