using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Shared;
using System.Xml;
using O2S.Components.PDFView4NET;
using Agilent.MVC.ACEViewer;
using System.Drawing;
using System.Diagnostics;
using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;
using System.Windows.Forms.Design;
using System.Resources;
using System.Threading;
using System.Reflection;
using System.Diagnostics.Eventing;
using System.Text;
using System.Collections.Generic;
using System.Configuration;
using System.IO;



namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// Summary description for ShowReport.
    /// </summary>
    public class ShowReport : System.Windows.Forms.Form
    {
        //TraceSwitch Declarations
        static TraceSwitch traceSwitch = new TraceSwitch("ShowReport", "Switch for SitePrep ShowReport Trace");

        #region Private Variables
        /// <summary>
        /// The generated report document. StartReportGeneration creates it, and SaveReport hands
        /// this same instance back to the caller when header validation passes or silent mode is
        /// on.
        /// </summary>
        private ACEDocument aceDoc = null;
        /// <summary>
        /// Section tree XML from ProcessInfo.GetTreeViewXML. Tree node paths are turned into XPath
        /// queries against it to read each node's "token" attribute, so it must describe the same
        /// nodes that tvSections was built from.
        /// </summary>
        private XmlDocument xmlDocTree = null;
        /// <summary>
        /// Corrective action texts keyed by section token, read in ProcessTreeNodeEvent for
        /// sections that still have unresolved checks.
        /// </summary>
        private NameValueCollection nameValueCorrectiveAction = null;

        /// <summary>
        /// Names of fields that ProcessInfo reported as empty after collection.
        /// ValidateBlankFieldsOnPdf rebuilds it on every call, and ValidateActualFields rechecks
        /// those fields and stores what the user typed as the value for each name.
        /// </summary>
        private NameValueCollection namevalueUserValue = null;
        /// <summary>
        /// Current ProcessInfo. ReportGeneration replaces any earlier instance and wires its
        /// NewCheckToken and GetCheckToken events to this form. Almost every later step calls into
        /// it, so it must exist before a fill, a validation or a tree update.
        /// </summary>
        private ProcessInfo objProcessInfo = null;
        /// <summary>
        /// Assigned only in GetExecutionResult, where a LoginForm is created to run
        /// CompatibilityCheck against the product config.
        /// </summary>
        private LoginForm objLoginForm = null;
        /// <summary>
        /// Fill colour for ordinary fields. StartReportGeneration replaces it with the template's
        /// "&lt;prefix&gt;_org_name" field colour when that field exists.
        /// </summary>
        private Color colorPdfField = Color.Blue;
        /// <summary>
        /// Fill colour for passing status fields. StartReportGeneration replaces it with the
        /// template's "&lt;prefix&gt;_software_type" field colour.
        /// </summary>
        private Color colorStatusField = Color.Green;
        /// <summary>
        /// Parent of the entry assembly's folder, with a trailing backslash. Help PDFs and the
        /// master template are resolved relative to it.
        /// </summary>
        private string m_workingPath = null;
        private string m_productName = null;
        /// <summary>
        /// Status tokens that were still blank the last time ValidateIndividualSectionFields ran.
        /// That method rechecks them on its next call and then replaces the array with the full
        /// current list.
        /// </summary>
        private string[] m_statusToken = null;
        /// <summary>
        /// Set as soon as a fill starts. It makes OnFillReportClick refuse a second fill, lets
        /// OnReEvaluationClick run, and lets UpdateTreeNodeColor paint the root node green.
        /// </summary>
        private bool m_IsReportFilled = false;
        /// <summary>
        /// Set on every path that closes the form because of an error or a failed access check.
        /// Dispose releases resources only when this is true.
        /// </summary>
        private bool m_CloseShowReport = false;
        private bool m_ReportSaved = false;
        /// <summary>
        /// Progress window shown during non-silent collection for the first product only;
        /// CloseProcessMsgWindow closes it.
        /// </summary>
        private ProgressMessage objProgressMsg = null;
        /// <summary>
        /// Localized message, status-bar and status texts, created in the constructor from the
        /// SitePrepResource resources of this assembly.
        /// </summary>
        private ResourceManager objRM = null;
        /// <summary>
        /// The lgn_ fields are copies taken in the constructor from the LoginForm and the
        /// ProductExecutionUnit; nothing later assigns them again.
        /// </summary>
        private string lgn_SelectedProduct = "";
        private string lgn_HostName = "";
        private string lgn_MachineName = "";
        private string lgn_MachineOSName = "";
        private string lgn_MachineOSVersion = "";
        private string lgn_SelectedProductName = "";
        private string lgn_SelectedProductVersion = "";
        private string lgn_ProductConfigPath = "";
        private string lgn_ProductName = "";
        private string lgn_ProductOSVersion = "";
        private string lgn_ProductVersion = "";
        private string lgn_UserName = "";
        /// <summary>
        /// Passed with the user, host and machine names to IsAuthorised and to the remote overload
        /// of GetOutputPdfXmlFile.
        /// </summary>
        private string lgn_UserPswd = "";
        /// <summary>
        /// CheckType.PostInstallation or CheckType.PreInstallation, chosen in the constructor. It
        /// is written into the report's system-check field and passed to ExecutionResult.
        /// </summary>
        private string lgn_CheckTypeValue = "";
        /// <summary>
        /// Prefix of product tokens in the template. Header lookups build names such as
        /// "%sp_org_name%" from it, while FillHeaderSection and ValidateHeaderSection spell the
        /// "sp_" names out directly.
        /// </summary>
        private string m_productTokenPrefix = "sp";
        /// <summary>
        /// Argument map that is also handed to ProcessInfo. ValidateInputFields stores input values
        /// under lower-cased keys, and GetExecutionResult reads gwname, apmport and dsportstart
        /// from it. It is non-null from construction on, because the constructor always assigns a
        /// map and the setter ignores null.
        /// </summary>
        private Dictionary<string, string> _arguments = null;
        /// <summary>
        /// Tree nodes that UpdateTreeNodeColor took out because their status was still "-1" with a
        /// variable expected value. The key is the status token or comma-separated token list, the
        /// value is the node text; the next collection holds the parent node text under the same
        /// key. Entries are removed once their node is put back.
        /// </summary>
        private NameValueCollection nameValueStatusTokenNodeText = null;
        private NameValueCollection nameValueStatusTokenParentText = null;
        /// <summary>
        /// Help folder found by going up two parent steps from the application base directory; used
        /// only to locate the default corrective-actions XML.
        /// </summary>
        private string helpFolderPath = "";
        /// <summary>
        /// Product-specific corrective-actions XML. When it is empty, GetExecutionResult falls back
        /// to the CorrectiveActions setting inside helpFolderPath.
        /// </summary>
        private string lgn_CorrectiveActionsXmlPath = "";
        /// <summary>
        /// When true, no message boxes or progress window are shown, header values come from
        /// command-line arguments, and collection runs synchronously on the calling thread.
        /// </summary>
        private bool lgn_IsSilentModeOn = false;
        private bool lgn_IsProductOSSupported = false;
        /// <summary>
        /// Chooses local collection (LocalSysReport) or remote collection with credentials
        /// (RemoteSysReport); a remote target must also pass IsAuthorised in Initialize.
        /// </summary>
        private bool lgn_IsLocal = false;
        /// <summary>
        /// Passed to GetSectionAndSubsectionCollection. It also limits the progress window and the
        /// "already filled" message to the first product.
        /// </summary>
        private bool _isFirstProduct = false;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Section tree. Image indices follow imageList1: 0 pass, 1 fail cross, 2 warning, 4
        /// critical warning.
        /// </summary>
        private System.Windows.Forms.TreeView tvSections;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label lblCorrectiveAction;
        /// <summary>
        /// Viewer whose AceDocument holds every field this form reads and writes; field keys
        /// include the surrounding % signs.
        /// </summary>
        private Agilent.MVC.ACEViewer.ACEViewer acvShowReport;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        #endregion

        #region Properties

        /// <summary>
        /// The setter ignores null, so callers cannot clear the map that ValidateInputFields and
        /// GetExecutionResult index without null checks.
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

        public bool IsReportFilled
        {
            get
            {
                return m_IsReportFilled;
            }
        }

        public bool IsReportSaved
        {
            get
            {
                return m_ReportSaved;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// 
        /// </summary> 
        /// <param name="objLogin"></param>
        /// <param name="prdExUnit"></param>
        /// <param name="isFirstProduct"></param>
        public ShowReport(LoginForm objLogin, ProductExecutionUnit prdExUnit, bool isFirstProduct)
        {
                // Get the arguments for this product
                if (objLogin.Arguments != null)
                {
                    // Shares the login form's dictionary object, so keys that ValidateInputFields
                    // adds later also appear through objLogin.Arguments.
                    _arguments = objLogin.Arguments;
                }
                else
                {
                    // An empty map keeps later ContainsKey and indexer calls free of null checks.
                    _arguments = new Dictionary<string,string>();
                }

                _isFirstProduct = isFirstProduct;
                lgn_SelectedProduct = prdExUnit.Product.ProductName;
                lgn_SelectedProductVersion = prdExUnit.Product.ProductVersion;
                lgn_HostName = objLogin.HostName;
                lgn_IsSilentModeOn = objLogin.IsSilentModeOn;
                lgn_MachineName = objLogin.MachineName;
                lgn_MachineOSName = objLogin.MachineOSName;
                lgn_MachineOSVersion = objLogin.MachineOSVersion;
                lgn_SelectedProductName = objLogin.SelectedProduct;
                // Support is evaluated for the machine's own OS version and later given to each
                // ProcessInfo as IsProductOSSupported.
                lgn_IsProductOSSupported = prdExUnit.Product.IsOSSupportedByProduct(lgn_MachineOSVersion);
                // Post-installation checks take precedence: a product that supports them always
                // uses its post-install config, otherwise its pre-install config. The check type
                // label follows the same choice.
                if (prdExUnit.Product.SupportsPostInstallChecks)
                {
                    lgn_ProductConfigPath = prdExUnit.Product.PostInstallChecksConfig;
                    lgn_CheckTypeValue = CheckType.PostInstallation;
                }
                else
                {
                    lgn_ProductConfigPath = prdExUnit.Product.PreInstallChecksConfig;
                    lgn_CheckTypeValue = CheckType.PreInstallation;
                }
                lgn_ProductName = prdExUnit.Product.ProductName;
                // OS version chosen for execution. SetOSVersion and SetOSVersionCode receive this
                // value, not the machine's own version.
                lgn_ProductOSVersion = prdExUnit.OSVersionForExecution;
                lgn_ProductVersion = prdExUnit.Product.ProductVersion;
                lgn_IsLocal = objLogin.IsLocal;
                lgn_UserName = objLogin.UserName;
                lgn_UserPswd = objLogin.UserPswd;

                // Working path is the parent of the entry assembly's folder plus a backslash; for
                // root\bin\app.exe this gives root\. StartReportGeneration recomputes the same
                // value before generating.
                Uri path = new Uri(Assembly.GetEntryAssembly().CodeBase);
                string wPath = Directory.GetParent(path.LocalPath).ToString();

                //Remove the \bin part from wPath
                m_workingPath = Directory.GetParent(wPath) + @"\";
                lgn_CorrectiveActionsXmlPath = prdExUnit.Product.CorrectiveActionXmlFilePath;
                // Used only by GetExecutionResult when the product gives no corrective-actions
                // path of its own.
                helpFolderPath = Path.Combine(Directory.GetParent(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).FullName).FullName, "Help");
    
                // Controls exist once this returns. Load, and with it Initialize and report
                // generation, runs later, when the form is shown.
                InitializeComponent();
                // The same resource set supplies the localized "statusFail" and "statusWarning"
                // texts that GetExecutionResult compares against.
                objRM = new System.Resources.ResourceManager("Agilent.Instrumentation.ProcessChecks.SitePrepResource", Assembly.GetExecutingAssembly());
            
        }

        #endregion
        #region Eventhandlers

        /// <summary>
        /// event hanler to handle all fields of pdf
        /// </summary>
        /// <param name="tokenName"></param>
        /// <param name="checkValue"></param>
        public delegate void DlgtToFillPdf(string checkValue, string tokenName);
        /// <summary>
        /// This delegate and DlgtToFillPdf above let the two ProcessInfo handlers re-enter
        /// themselves on the UI thread through Control.Invoke.
        /// </summary>
        public delegate string DlgtToGetPdfField(string tokenName);

        /// <summary>
        /// Handles ProcessInfo.NewCheckToken and is also called directly by the validators: it
        /// writes checkValue into "%tokenName%" and colours the field by status. ProcessInfo can
        /// raise the event on a worker thread during collection, so the call is first re-run on the
        /// UI thread with a blocking Invoke. A token the template lacks is ignored, and any error
        /// is only traced.
        /// </summary>
        private void objProcessInfo_NewCheckToken(string checkValue, string tokenName)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new DlgtToFillPdf(objProcessInfo_NewCheckToken), new object[] { checkValue, tokenName });
                    return;
                }

                if (acvShowReport.AceDocument.Fields.ContainsKey("%" + tokenName + "%"))
                {

                    acvShowReport.AceDocument.Fields["%" + tokenName + "%"].Value = checkValue;

                    // A name containing "_status" also contains "_sta", so this locks every field
                    // except those with "_status" in the name. Status fields therefore stay
                    // editable, which AssignEventHandlers relies on to catch user changes.
                    if (!tokenName.Contains("_sta") || !tokenName.Contains("_status"))
                    {
                        acvShowReport.AceDocument.Fields["%" + tokenName + "%"].ReadOnly = true;
                    }

                    // Matching is case-insensitive, and any other text, "-1" included, keeps the
                    // current fill. For example "FAIL" turns red, "Pass" takes colorStatusField,
                    // "Warning" yellow and "critical warning" gold.
                    if (checkValue.ToLower() == "fail")
                    {
                        acvShowReport.AceDocument.Fields["%" + tokenName + "%"].FillColor = Color.Red;
                    }
                    if (checkValue.ToLower() == "pass")
                    {
                        acvShowReport.AceDocument.Fields["%" + tokenName + "%"].FillColor = colorStatusField;
                    }
                    if (checkValue.ToLower() == "warning")
                    {
                        acvShowReport.AceDocument.Fields["%" + tokenName + "%"].FillColor = Color.Yellow;
                    }

                    if (checkValue.ToLower() == "critical warning")
                    {
                        acvShowReport.AceDocument.Fields["%" + tokenName + "%"].FillColor = Color.Gold;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: While setting values on report pdf. " + ex.Message);
            }
        }

        /// <summary>
        /// Handles ProcessInfo.GetCheckToken and is used directly by UpdateTreeNodeColor. It
        /// returns the field's value, or null when the token is not in the document or an error
        /// occurs. From a worker thread the Invoke blocks until the UI thread returns the value,
        /// which is then cast back to string.
        /// </summary>
        private string objProcessInfo_GetCheckToken(string tokenName)
        {
            string tokenValue = null;
            try
            {
                if (this.InvokeRequired)
                {
                    return (string)this.Invoke(new DlgtToGetPdfField(objProcessInfo_GetCheckToken), new object[] { tokenName });
                }

                if (acvShowReport.AceDocument.Fields.ContainsKey("%" + tokenName + "%"))
                {
                    tokenValue = acvShowReport.AceDocument.Fields["%" + tokenName + "%"].Value;
                }
             }
             catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method objProcessInfo_GetCheckToken." + ex.Message);
                ExceptionHandler.Publish(ex);
            }
            return tokenValue;

        }
        #endregion

        #region TreeView Event Handler

        /// <summary>
        /// Keeps the fail image (index 1) while a failing node is selected, then opens that node's
        /// report section.
        /// </summary>
        private void tvSections_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
        {
            try
            {
                if (e.Node.ImageIndex == 1)
                {
                    e.Node.SelectedImageIndex = 1;
                }
                LinkToPdfSection(e);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method tvSections_NodeMouseClick." + ex.Message);
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>
        /// Same handling as a mouse click, then focus and selection are put back on the node,
        /// because opening a section moves focus into the viewer.
        /// </summary>
        private void tvSections_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            try
            {
                if (e.Node.ImageIndex == 1)
                {
                    e.Node.SelectedImageIndex = 1;
                }
                LinkToPdfSection(e);
                tvSections.Focus();
                tvSections.SelectedNode = e.Node;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method tvSections_AfterSelect." + ex.Message);
                ExceptionHandler.Publish(ex);
            }
        }
        #endregion

        #region Check Local system checks and compatibility checks

        /// <summary>
        /// Initialize starts generation first. Outside silent mode, ReportGeneration is sent
        /// through a worker and has to wait for the UI thread, so the rest of this handler runs
        /// before the report exists.
        /// </summary>
        private void ShowReport_Load(object sender, System.EventArgs e)
        {

            Initialize();

            if (lgn_IsLocal)
            {

                // This ProcessInfo is only used here to get the OS version code that picks the
                // status strip renderer; ReportGeneration creates its own instance.
                objProcessInfo = new ProcessInfo();

                //Added code to find the OS name
                objProcessInfo.GetOSName();
                objProcessInfo.SetOSVersion(lgn_ProductOSVersion);
                objProcessInfo.SetOSVersionCode(lgn_ProductOSVersion);
                objProcessInfo.IsProductOSSupported = lgn_IsProductOSSupported;
                string osVersionCode = objProcessInfo.OSVersionCode;

                // The codes "500" and "502" switch the status strip to the Professional renderer;
                // other codes keep the default.
                if (osVersionCode == "500" ||
                    osVersionCode == "502")
                {
                    statusStrip1.RenderMode = ToolStripRenderMode.Professional;
                }
            }
        }

        /// <summary>
        /// Reports m_CloseShowReport; Dispose checks it before releasing anything.
        /// </summary>
        private bool ShowReport_FormClose()
        {
            if (m_CloseShowReport == true)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// When the message number is 0x100 and the key is Escape, the form closes; the key is
        /// still passed to the base handler in every case.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            if (msg.Msg == 0x100)
            {
                if (keyData == Keys.Escape)
                {
                    this.Close();
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void CurrentFieldAppearance_HelpClicked(string sectionName)
        {

        }

        #endregion
        #region Report Generation


        ///	<summary>
        ///	Start the whole process of reportgeneration.
        ///	</summary>
        private void ReportGeneration()
        {
            try
            {
                // Initialize may call this on a thread-pool thread. The call is sent through
                // statusStrip1 onto the UI thread, and the worker blocks until it finishes,
                // because everything below touches controls. DlgtCloseProcessMsgForm serves here
                // only as a no-argument void signature.
                if (this.InvokeRequired)
                {
                    statusStrip1.Invoke(new DlgtCloseProcessMsgForm(ReportGeneration));
                    return;
                }

                // Each generation gets a fresh ProcessInfo configured from the login snapshot and
                // wired to this form's field handlers, replacing any earlier instance.
                objProcessInfo = new ProcessInfo();
                objProcessInfo.SetOSVersion(lgn_ProductOSVersion);
                objProcessInfo.SetOSVersionCode(lgn_ProductOSVersion);
                objProcessInfo.IsProductOSSupported = lgn_IsProductOSSupported;
                objProcessInfo.Arguments = _arguments;
                objProcessInfo.ProductTokenPrefix = m_productTokenPrefix;
                objProcessInfo.NewCheckToken += new ProcessInfo.ETokenValueOnPdf(objProcessInfo_NewCheckToken);
                objProcessInfo.GetCheckToken += new ProcessInfo.EGetTokenValueOnPdf(objProcessInfo_GetCheckToken);

                m_productName = lgn_SelectedProduct;

                // An empty product name leaves nothing to report on, so the form closes without
                // generating.
                if (!String.IsNullOrEmpty(lgn_SelectedProduct))
                {
                    toolStripStatusLabel2.Text = objRM.GetString("toolStripStatusMsg3", Thread.CurrentThread.CurrentUICulture);
                    this.StartReportGeneration(objLoginForm);
                    // In silent mode no user types the front-page contact fields, so they are
                    // copied from the command-line arguments.
                    if (lgn_IsSilentModeOn)
                    {
                        FillHeaderSection();
                    }
                }
                else
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure marks the form for disposal and closes it, with a warning box unless
                // silent mode is on.
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ReportGeneration." + ex.Message);
                ExceptionHandler.Publish(ex);
                if (!lgn_IsSilentModeOn)
                {
                    MessageBox.Show(objRM.GetString("msgErrorReportGeneration", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                m_CloseShowReport = true;
                this.Close();
            }
        }

        /// <summary>
        /// Builds the ordered list of template section names, generates the report document from
        /// the master PDF template, and then builds the section tree and fills the header. A
        /// failure in either stage shows a message unless silent, sets m_CloseShowReport and closes
        /// the form. The method returns true on every path, so callers cannot learn about failure
        /// from the result.
        /// </summary>
        private bool StartReportGeneration(LoginForm objLoginForm)
        {
            this.Cursor = Cursors.WaitCursor;

            string[] SectionPdfFieldCollection = null;

            Uri path = new Uri(Assembly.GetEntryAssembly().CodeBase);
            string wPath = Directory.GetParent(path.LocalPath).ToString();

            ArrayList collection = null;
            string[] sectionsArray = null;
            string[] subsectionsArray = null;

            //Remove the \bin part from wPath
            wPath = Directory.GetParent(wPath) + @"\";
            m_workingPath = wPath;

            try
            {
                objProcessInfo.GetOSName();
                objProcessInfo.SetOSVersion(lgn_ProductOSVersion);
                objProcessInfo.SetOSVersionCode(lgn_ProductOSVersion);
                objProcessInfo.IsProductOSSupported = lgn_IsProductOSSupported;
                // Keys are section names and values their subsections; the key "header" holds the
                // front-page sections. The InternalConfig setting and _isFirstProduct are passed
                // through unchanged.
                NameValueCollection sectionNameValueCollection = objProcessInfo.GetSectionAndSubsectionCollection(lgn_ProductConfigPath, m_workingPath, ConfigurationManager.AppSettings["InternalConfig"].ToString(), _isFirstProduct);

                // When the collection is null or empty, collection stays null and the ToArray call
                // below throws. That lands in the catch, which closes the form.
                if (sectionNameValueCollection != null && sectionNameValueCollection.Count > 0)
                {
                    collection = new System.Collections.ArrayList();

                    // creating the user visible portion of the report
                    string[] allKeys = sectionNameValueCollection.AllKeys;
                    // First pass copies only the "header" entries, so the front-page sections come
                    // first in the document whatever position the key has.
                    for (int sectionCounter = 0; sectionCounter < sectionNameValueCollection.Count; sectionCounter++)
                    {
                        if (allKeys[sectionCounter] == "header")
                        {
                            sectionsArray = sectionNameValueCollection.GetValues(allKeys[sectionCounter]);
                            if (sectionsArray != null)
                            {
                                for (int i = 0; i < sectionsArray.Length; i++)
                                {
                                    collection.Add(sectionsArray[i]);
                                }
                            }
                        }
                    }
                    // create the summary section


                    collection.Add("break");
                    // Summary block: a "break", then "summary_header", one "<key>_summary" section
                    // per non-header key in collection order, then "summary_end".
                    collection.Add("summary_header");
                    for (int i = 0; i < sectionNameValueCollection.Count; i++)
                    {
                        if (allKeys[i] != "header")
                        {
                            collection.Add(allKeys[i] + "_summary");
                        }
                    }
                    collection.Add("summary_end");

                    // Each other key then adds "break", "<key>_header", its subsections and
                    // "<key>_end". Example: header=[h1], os=[os_a, os_b], net=[net_a] gives h1,
                    // break, summary_header, os_summary, net_summary, summary_end, break,
                    // os_header, os_a, os_b, os_end, break, net_header, net_a, net_end.
                    for (int sectionCounter = 0; sectionCounter < sectionNameValueCollection.Count; sectionCounter++)
                    {
                        if (allKeys[sectionCounter] != "header")
                        {
                            collection.Add("break");
                            collection.Add(allKeys[sectionCounter] + "_header");

                            subsectionsArray = sectionNameValueCollection.GetValues(allKeys[sectionCounter]);
                            if (subsectionsArray != null)
                            {
                                for (int i = 0; i < subsectionsArray.Length; i++)
                                {
                                    collection.Add(subsectionsArray[i]);
                                }
                            }
                            collection.Add(allKeys[sectionCounter] + "_end");
                        }
                    }
                }
                // The template API takes a string array, so the ArrayList is copied element by
                // element into one.
                object[] Collection = collection.ToArray();

                SectionPdfFieldCollection = new string[Collection.Length];
                Collection.CopyTo(SectionPdfFieldCollection, 0);

                aceDoc = new ACEDocument();
                // The document is generated from the MasterPdf template under the working path
                // with the section list above, and written to Global.TempMasterDocFolderPath. The
                // file name is the TempMasterPdf name with "_<product>" inserted before ".pdf", so
                // "Temp.pdf" for product "X" becomes "Temp_X.pdf".
                aceDoc.GenerateFromTemplate(m_workingPath + ConfigurationManager.AppSettings["MasterPdf"].ToString(), m_productTokenPrefix, SectionPdfFieldCollection, "", Path.Combine(Global.TempMasterDocFolderPath, ConfigurationManager.AppSettings["TempMasterPdf"].ToString().Replace(".pdf", "_" + lgn_ProductName + ".pdf")));
                aceDoc.Show(acvShowReport);
                // The footer year comes from the system clock at generation time.
                aceDoc.Fields["%footer_copyright_nam%"].Value = "© " + System.DateTime.Now.Year + " by Agilent Technologies";
                
                acvShowReport.ShowUnlock = false;
                // Help links are wired as soon as the document is shown. The tree stays disabled
                // until OnFillReportClick has started a fill.
                AssignHelpEventHandlers();
                tvSections.Enabled = false;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method StartReportGeneration, while getting collection of section and its corresponding subsection." + ex.Message);
                ExceptionHandler.Publish(ex);
                if (!lgn_IsSilentModeOn)
                {
                    MessageBox.Show(objRM.GetString("msgErrorSectionName", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
             
                m_CloseShowReport = true;
                this.Close();
            }

            // This stage runs whether or not the template stage above succeeded, and it reads
            // fields from the viewer's current document.
            xmlDocTree = new XmlDocument();
            try
            {

                // A null tree XML skips the tree, but the header and colours below are still
                // filled.
                xmlDocTree = objProcessInfo.GetTreeViewXML();

                if (xmlDocTree != null)
                {
                    UpdateTreeView(xmlDocTree);
                }

                //Get all the corrective actions values
                nameValueCorrectiveAction = objProcessInfo.GetCorrectiveAction();


                // The org_name colour is taken only when that field exists; otherwise
                // colorPdfField keeps its default.
                if (acvShowReport.AceDocument.Fields.ContainsKey("%" + m_productTokenPrefix + "_org_name%"))
                {
                    colorPdfField = acvShowReport.AceDocument.Fields["%" + m_productTokenPrefix + "_org_name%"].FillColor;
                }
                // This lookup has no ContainsKey guard, so the template must contain
                // "<prefix>_software_type". Without it the catch below closes the form.
                colorStatusField = acvShowReport.AceDocument.Fields["%" + m_productTokenPrefix + "_software_type%"].FillColor;

                //Set login form values on 1st page
                FillHeader(lgn_HostName, lgn_MachineName, lgn_UserName, lgn_SelectedProduct, lgn_CheckTypeValue);
                this.Cursor = Cursors.Default;

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: While generating treeview xml" + ex.Message);

                if (!lgn_IsSilentModeOn)
                {
                    MessageBox.Show(objRM.GetString("msgErrorSectionName", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                m_CloseShowReport = true;
                this.Close();
            }
            return true;
        }

        ///	<summary>
        ///	Main function which fill the Report pdf.
        ///	</summary>
        private void FillReport()
        {
            try
            {
                // Set before collection starts, so a second OnFillReportClick sees the report as
                // filled even while a worker is still collecting.
                m_IsReportFilled = true;
                // OnFillReportClick turns this form back on as soon as FillReport returns, which
                // outside silent mode is before the worker has finished.
                this.Enabled = false;


                if (!lgn_IsSilentModeOn)
                {
                    // The progress window is created at most once, and only for the first product;
                    // CloseProcessMsgWindow closes it when collection ends.
                    if (objProgressMsg == null && _isFirstProduct)
                    {
                        objProgressMsg = new ProgressMessage();
                        objProgressMsg.WaitMessage = objRM.GetString("m_PleaseWait", Thread.CurrentThread.CurrentUICulture);
                        objProgressMsg.Show();
                        objProgressMsg.BringToFront();
                    }
                }

                if (lgn_IsLocal)
                {
                    // Local and remote collection share the config path and working path; the
                    // remote path also passes the login credentials and target names.
                    LocalSysReport(lgn_ProductConfigPath, m_workingPath);
                }
                else if (!lgn_IsLocal)
                {
                    RemoteSysReport(lgn_ProductConfigPath, m_workingPath, lgn_UserName, lgn_UserPswd, lgn_HostName, lgn_MachineName);
                }


            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method FillReport." + ex.Message);
                ExceptionHandler.Publish(ex);
            }

        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        private void OnReEvaluationClick()
        {
            // Re-runs the staged checks in EvaluateFieldsOnPdf and shows the outcome in the status
            // bar. Tree node colours and status-field colours are then refreshed in every case.
            // Before the report is filled it only shows a hint, and does nothing when silent.
            try
            {
                if (m_IsReportFilled == true)
                {
                    if (EvaluateFieldsOnPdf())
                    {
                        toolStripStatusLabel2.Text = objRM.GetString("toolStripStatusMsg1", Thread.CurrentThread.CurrentUICulture);
                    }
                    else
                    {
                        toolStripStatusLabel2.Text = objRM.GetString("toolStripStatusMsg2", Thread.CurrentThread.CurrentUICulture);
                    }
                    UpdateTreeNodeColor();
                    UpdateColorsOfStatusFields();
                }
                else if (!lgn_IsSilentModeOn)
                {
                    MessageBox.Show(objRM.GetString("msgFillReport", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method OnReEvaluationClick." + ex.Message);
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>
        /// Recolours each status field, meaning names containing "_sta" or "_status" but not
        /// "_heading", from its current text. Fields with no recognised status are coloured by
        /// their expected result, and stay as they are when no expected-result field exists. Errors
        /// are swallowed, so one bad field stops the rest without notice.
        /// </summary>
        private void UpdateColorsOfStatusFields()
        {
            int expectedResult = -1;

            try
            {
                foreach (ACEDocument.ACEField aceField in acvShowReport.AceDocument.Fields.Values)
                {
                    if (aceField.Name.Contains("_sta") || aceField.Name.Contains("_status"))
                    {
                        if (!aceField.Name.Contains("_heading"))
                        {
                            switch (aceField.Value.ToLower())
                            {
                                case "pass":
                                    aceField.FillColor = colorStatusField;
                                    break;
                                case "warning":
                                    aceField.FillColor = Color.Yellow;
                                    break;
                                case "fail":
                                    aceField.FillColor = Color.Red;
                                    break;
                                case "critical warning":
                                    aceField.FillColor = Color.Gold;
                                    break;
                                default:
                                    // Example: "%disk_status%" holding "-1" looks up
                                    // "%disk_exp_result%". If that is blank or "-1", the value is
                                    // variable and the field gets colorStatusField; a fixed value
                                    // such as "4" turns it red.
                                    expectedResult = this.GetExpectedResult(aceField.Name);
                                    if (expectedResult == 1)
                                    {
                                        aceField.FillColor = colorStatusField;
                                    }
                                    else if (expectedResult == 0)
                                    {
                                        aceField.FillColor = Color.Red;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Classifies the expected-result field paired with a status field by replacing "_status"
        /// with "_exp_result" in the name as given, % signs included; a name without "_status" is
        /// looked up unchanged. Returns 1 when that field is blank, "-1", whitespace or the
        /// localized variable-info text. Returns 0 when it holds any other value, and -1 when there
        /// is no such field.
        /// </summary>
        private int GetExpectedResult(string fieldName)
        {
            string expValue = null;
            string expFieldName = fieldName.Replace("_status", "_exp_result");

            if (acvShowReport.AceDocument.Fields.ContainsKey(expFieldName))
            {
                expValue = acvShowReport.AceDocument.Fields[expFieldName].Value;
                if (String.IsNullOrEmpty(expValue) || expValue == "-1" || expValue.Trim() == string.Empty
                    || expValue.Trim() == objRM.GetString("msgVariableInfo", Thread.CurrentThread.CurrentUICulture))
                {
                    return 1; //variable
                }
                else
                {
                    return 0; // fixed
                }
            }
            return -1; //undefined
        }

        /// <summary>
        /// Checks the input fields ProcessInfo lists and copies their values into _arguments under
        /// lower-cased keys. GetInputFieldCollections returns collections keyed alike. In the
        /// first, a value containing "yes" marks the field required. The second gives its report
        /// token, and the third a value stored when the field is blank or missing from the
        /// document. Returns false when any required field is blank or an error occurs. A null
        /// first collection means there is nothing to check.
        /// </summary>
        public bool ValidateInputFields()
        {
            NameValueCollection[] collection = objProcessInfo.GetInputFieldCollections();

            int blankFlagCounter = 0;

            if (collection[0] == null)
            {
                return true;
            }

            try
            {
                        foreach (string key in collection[0].AllKeys)
                        {

                        string sPdfField = collection[1][key];
                             if (acvShowReport.AceDocument.Fields.ContainsKey("%" + sPdfField + "%"))
                             {
                                 // A blank required field is turned red, marked Required and
                                 // counted, which makes the method return false; other fields are
                                 // still processed.
                                 if (String.IsNullOrEmpty(acvShowReport.AceDocument.Fields["%" + sPdfField + "%"].Value))
                                {
                                    if (collection[0][key].ToLower().Contains("yes"))
                                    {
                                        acvShowReport.AceDocument.Fields["%" + sPdfField + "%"].FillColor = Color.Red;
                                        acvShowReport.AceDocument.Fields["%" + sPdfField + "%"].FieldState = ValidationState.Required;
                                        blankFlagCounter++;
                                    }
                                    else
                                    {
                                        // A blank optional field stores the third collection's
                                        // value under the lower-cased key, adding the key or
                                        // overwriting it.
                                        try
                                        {
                                            if (!_arguments.ContainsKey(key.ToLower()))
                                            {
                                                _arguments.Add(key.ToLower(), collection[2][key]);
                                            }
                                            else
                                            {
                                                _arguments[key.ToLower()] = collection[2][key];
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                else
                                {
                                    // A filled field gets the normal colour, becomes read-only and
                                    // its text is stored as the argument value.
                                    acvShowReport.AceDocument.Fields["%" + sPdfField + "%"].FillColor = colorPdfField;
                                    acvShowReport.AceDocument.Fields["%" + sPdfField + "%"].FieldState = ValidationState.ReadOnly;
                                        
                                    //enter valid values into arguments
                                    try
                                    {
                                        if (!_arguments.ContainsKey(key.ToLower()))
                                        {
                                            _arguments.Add(key.ToLower(), acvShowReport.AceDocument.Fields["%" + sPdfField + "%"].Value);
                                        }
                                        else
                                        {
                                            _arguments[key.ToLower()] = acvShowReport.AceDocument.Fields["%" + sPdfField + "%"].Value;
                                        }
                                    }
                                    catch { }
                                }
                             }
                             else // not present in the current document
                             {
                                 //enter valid values into arguments
                                 try
                                 {
                                     // A key with no field in this document still gets the third
                                     // collection's value, so every listed input ends up in
                                     // _arguments.
                                     if (!_arguments.ContainsKey(key.ToLower()))
                                     {
                                         _arguments.Add(key.ToLower(), collection[2][key]);
                                     }
                                     else
                                     {
                                         _arguments[key.ToLower()] = collection[2][key];
                                     }
                                 }
                                 catch { }
                             }
                        }

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ValidateInputFields, while validating input fields." + ex.Message);
                ExceptionHandler.Publish(ex);
                // An exception counts as a failed validation, so the method returns false.
                blankFlagCounter = 1;
            }
            if (blankFlagCounter > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        private void ShowStartInstPdf()
        {
            // Loads start.pdf from the Help folder under the working path into a PDFDocument when
            // the file exists. Directory.GetFiles throws when the Help folder itself is missing,
            // which leads to the warning below unless silent.
            try
            {

                PDFDocument helpStartPdf = new PDFDocument();
                helpStartPdf.SerialNumber = "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX-XXXXX";

                if (Directory.GetFiles(m_workingPath + @"Help", "start.pdf").Length > 0)
                {
                    helpStartPdf.FilePath = m_workingPath + @"Help\start.pdf";
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ShowStartInstPdf." + ex.Message);
                ExceptionHandler.Publish(ex);
                if (!lgn_IsSilentModeOn)
                {
                    MessageBox.Show(objRM.GetString("msgShowStartInstPdf", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        #region Synchronous/Asynchronous Invoke methods

        #region DlgtForLocalSysReport
        /// <summary>
        /// Matches the two-argument GetProcessedReport overload, so it can run through BeginInvoke
        /// and EndInvoke.
        /// </summary>
        public delegate bool DlgtForLocalSysReport(string productConfigPath, string workingPath);
        /// <summary>
        /// Method to get the system report asynchronously.
        /// </summary>
        /// <param name="productConfigPath">Path of the config xml.</param>
        /// <param name="workingPath">Workingpath</param>
        /// <returns></returns>
        private bool LocalSysReport(string productConfigPath, string workingPath)
        {
            // Outside silent mode, GetProcessedReport runs on a thread-pool thread and
            // ExecCloseProcessMsgWindow does the follow-up work. The delegate travels as the async
            // state so the callback can call EndInvoke on it. In silent mode the same steps run
            // inline and finish before this returns. The result is true either way; collection
            // success reaches only the callback.
            if (!lgn_IsSilentModeOn)
            {
                DlgtForLocalSysReport statObj;

                //Call the delegate FillTestReport.
                statObj = new DlgtForLocalSysReport(GetProcessedReport);
                statObj.BeginInvoke(productConfigPath, workingPath, new AsyncCallback(ExecCloseProcessMsgWindow), statObj);
            }
            else
            {
                GetProcessedReport(productConfigPath, workingPath);
                ValidateBlankFieldsOnPdf();
                TreeViewUpdate();
            }

            return true;
        }

        /// <summary>
        /// Method to get the system report asynchronously.
        /// </summary>
        /// <param name="productConfigPath">Path of the config xml.</param>
        /// <param name="workingPath">Workingpath</param>
        /// <param name="userName">Login name</param>
        /// <param name="userPswd">Login password</param>
        /// <param name="hostName">Login host name</param>
        /// <param name="machineName">Login machine name</param>
        /// <returns></returns>
        public delegate bool DlgtForRemoteSysReport(string productConfigPath, string workingPath, string userName, string userPswd, string hostName, string machineName);
        /// <summary>
        /// Remote counterpart of LocalSysReport carrying credentials and target names. In silent
        /// mode it validates but does not call TreeViewUpdate, so the tree is not expanded or
        /// recoloured and status fields get no change handlers.
        /// </summary>
        private bool RemoteSysReport(string productConfigPath, string workingPath, string userName, string userPswd, string hostName, string machineName)
        {
            if(!lgn_IsSilentModeOn)
            {
                DlgtForRemoteSysReport statObj;

                //Call the delegate FillTestReport.
                statObj = new DlgtForRemoteSysReport(GetProcessedReport);
                statObj.BeginInvoke(productConfigPath, workingPath, userName, userPswd, hostName, machineName, new AsyncCallback(ExecCloseProcessMsgWindowRemote), statObj);
            }
            else
            {
                GetProcessedReport(productConfigPath, workingPath, userName, userPswd, hostName, machineName);
                ValidateBlankFieldsOnPdf();
            }

            return true;
        }

        /// <summary>
        /// Both overloads return ProcessInfo.GetOutputPdfXmlFile's success flag; the callbacks use
        /// it to choose between finishing the report and closing the form.
        /// </summary>
        private bool GetProcessedReport(string productConfigPath, string workingPath)
        {
            return objProcessInfo.GetOutputPdfXmlFile(productConfigPath, workingPath, ConfigurationManager.AppSettings["InternalConfig"].ToString());
        }

        private bool GetProcessedReport(string productConfigPath, string workingPath, string userName, string userPswd, string hostName, string machineName)
        {
            return objProcessInfo.GetOutputPdfXmlFile(productConfigPath, workingPath, ConfigurationManager.AppSettings["InternalConfig"].ToString(), userName, userPswd, hostName, machineName);
        }

        #endregion

      
        
        /// <summary>
        /// Close process message window which is open while get the process report from a different namespace.
        /// </summary>
        public delegate void DlgtCloseProcessMsgForm();
        /// <summary>
        /// Used only to run ValidateBlankFieldsOnPdf on the UI thread; the returned flag is not
        /// read.
        /// </summary>
        public delegate bool DlgtReturnBool();       
        /// <param name="asyncResult"></param>
        public void ExecCloseProcessMsgWindow(IAsyncResult asyncResult)
        {
            // Completion callback for local collection, running on the worker's thread. On success
            // it runs four steps in order, each synchronously on the UI thread: field validation,
            // tree update, closing the progress window and re-enabling the main form. Validation
            // comes first because the tree colouring reads the statuses it writes.
            try
            {
                asyncResult.AsyncWaitHandle.WaitOne();

                DlgtForLocalSysReport statObj = (DlgtForLocalSysReport)asyncResult.AsyncState;
                // EndInvoke returns GetProcessedReport's result. It rethrows any exception that
                // method raised; the catch below logs it, closes the progress window and enables
                // the main form again.
                bool isGathered = statObj.EndInvoke(asyncResult);
                if (isGathered)
                {
                    this.Invoke(new DlgtReturnBool(ValidateBlankFieldsOnPdf));
                    this.Invoke(new DlgtCloseProcessMsgForm(TreeViewUpdate));
                    this.Invoke(new DlgtCloseProcessMsgForm(CloseProcessMsgWindow));
                    this.Invoke(new DlgtCloseProcessMsgForm(EnableShowReportWindow));

                }
                else
                {
                    // Collection reported failure: close the progress window, warn unless silent,
                    // mark the form for disposal and close it on the UI thread.
                    this.Invoke(new DlgtCloseProcessMsgForm(CloseProcessMsgWindow));
                    if (!lgn_IsSilentModeOn)
                    {
                        MessageBox.Show(objRM.GetString("msgTargetSysNotAccess", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    m_CloseShowReport = true;
                    this.Invoke(new DlgtCloseProcessMsgForm(this.Close));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ExecCloseProcessMsgWindow." + ex.Message);
                ExceptionHandler.Publish(ex);
                // Invoke needs a window handle; when the form has none, the clean-up calls are
                // skipped.
                if (this.IsHandleCreated)
                {
                    this.Invoke(new DlgtCloseProcessMsgForm(CloseProcessMsgWindow));
                    this.Invoke(new DlgtCloseProcessMsgForm(EnableShowReportWindow));
                }
            }
        }

        /// <summary>
        /// Close process message window which is open while get the process report from a different namespace.
		///	Enable the ShowReport page so that the user can interract with the page.
        /// </summary>
        /// <param name="asyncResult"></param>
        public void ExecCloseProcessMsgWindowRemote(IAsyncResult asyncResult)
        {
            // Same sequence as ExecCloseProcessMsgWindow, for the remote collection delegate.
            try
            {
                DlgtForRemoteSysReport statObj = (DlgtForRemoteSysReport)asyncResult.AsyncState;
                bool isGathered = statObj.EndInvoke(asyncResult);
                if (isGathered)
                {
                    this.Invoke(new DlgtReturnBool(ValidateBlankFieldsOnPdf));
                    this.Invoke(new DlgtCloseProcessMsgForm(TreeViewUpdate));
                    this.Invoke(new DlgtCloseProcessMsgForm(CloseProcessMsgWindow));
                    this.Invoke(new DlgtCloseProcessMsgForm(EnableShowReportWindow));
                }
                else
                {
                    this.Invoke(new DlgtCloseProcessMsgForm(CloseProcessMsgWindow));
                    if (!lgn_IsSilentModeOn)
                    {
                        MessageBox.Show(objRM.GetString("msgTargetSysNotAccess", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    m_CloseShowReport = true;
                    this.Invoke(new DlgtCloseProcessMsgForm(this.Close));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ExecCloseProcessMsgWindowRemote." + ex.Message);
                ExceptionHandler.Publish(ex);
                if (this.IsHandleCreated)
                {
                    this.Invoke(new DlgtCloseProcessMsgForm(CloseProcessMsgWindow));
                    this.Invoke(new DlgtCloseProcessMsgForm(EnableShowReportWindow));
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void EnableShowReportWindow()
        {
            ((MainForm)this.Parent.FindForm()).SetMainFormControls(true);
        }
        /// <summary>
        /// Expands the tree, recolours it from the statuses just filled, and subscribes
        /// StatusChanged to each status field so later user edits refresh colours. Each call
        /// subscribes the handlers again.
        /// </summary>
        private void TreeViewUpdate()
        {
            if (tvSections != null)
            {
                tvSections.ExpandAll();
            }
            UpdateTreeNodeColor();
            AssignEventHandlers();
        }

        #endregion
        #region SubHandlers

        /// <summary>
        /// 
        /// </summary>
        private void AssignEventHandlers()
        {
            // Only names containing "_status" get the handler; section "_sta" fields are set by
            // code, not picked by the user.
            foreach (ACEDocument.ACEField aceField in acvShowReport.AceDocument.Fields.Values)
            {
                if (aceField.Name.Contains("_status"))
                {
                    aceField.SelectionIndexChanged += new EventHandler(StatusChanged);
                }
            }
        }

        /// <summary>
        /// For each field whose name contains "_help", the section name is the field name without %
        /// signs and without "_help_section_link"; "%os_help_section_link%" gives "os". If
        /// Help\os.pdf exists under the working path the link is wired, otherwise the field is
        /// blanked so no dead link shows.
        /// </summary>
        private void AssignHelpEventHandlers()
        {
            string sectionName;

            foreach (ACEDocument.ACEField aceField in acvShowReport.AceDocument.Fields.Values)
            {
                if (aceField.Name.Contains("_help"))
                {
                  
                    sectionName = aceField.Name.Trim('%').Replace("_help_section_link", "");
                    if (Directory.GetFiles(m_workingPath + @"Help", sectionName + ".pdf").Length > 0)
                    {
                        aceField.LinkClicked += new EventHandler(this.aceField_LinkClicked);
                    }
                    else
                    {
                        aceField.Value = String.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the section the same way as AssignHelpEventHandlers, falls back to
        /// Help\nohelp.pdf when the file is gone, and shows the PDF in a modal HelpForm.
        /// </summary>
        private void aceField_LinkClicked(object Sender, EventArgs e)
        {
            string filePath = String.Empty;

            string fieldName = ((ACEDocument.ACEField)Sender).Name;

            string sectionName = fieldName.Trim('%').Replace("_help_section_link", "");

            if (Directory.GetFiles(m_workingPath + @"Help", sectionName + ".pdf").Length > 0)
            {
                filePath = m_workingPath + @"Help\" + sectionName + ".pdf";
            }
            else
            {
                filePath = m_workingPath + @"Help\" + "nohelp.pdf";
            }
            HelpForm helpForm = new HelpForm();
            helpForm.ShowHelpPDF(filePath);
            helpForm.ShowDialog();
        }

        /// <summary>
        /// Runs when the user changes a status selection: the tree is recoloured first, then the
        /// status fields, then the actual-value fields are read again into namevalueUserValue.
        /// </summary>
        private void StatusChanged(object sender, EventArgs e)
        {
            UpdateTreeNodeColor();
            UpdateColorsOfStatusFields();
            ValidateActualFields();
        }

        /// <summary>
        /// Method to close the key message box.
        /// </summary>
        private void CloseProcessMsgWindow()
        {
            // Closes the progress window if one was shown, then opens the summary section; only
            // the opening step is guarded against errors.
            if (objProgressMsg != null)
            {
                objProgressMsg.Close();
            }
            try
            {
                acvShowReport.AceDocument.OpenSection("summary_header");
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method CloseProcessMsgWindow, while opening summary section." + ex.Message);
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private bool EvaluateFieldsOnPdf()
        {
            // Runs the checks in stages and stops at the first stage that finds gaps: actual
            // values, expected values, individual status fields, then section statuses from
            // ProcessInfo. A failing stage shows its message and puts it in the status bar. Only
            // when all stages pass is the overall status filled and true returned. Example: one
            // blank actual field stops at stage one, so expected fields are not touched.
            bool isEvaluated = false;
            int blankCounter = 0;

            try
            {
                blankCounter = ValidateActualFields();
                if (blankCounter > 0)
                {
                    DialogResult = MessageBox.Show(objRM.GetString("msgEmptyActlFieldValidation", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    toolStripStatusLabel2.Text = objRM.GetString("msgEmptyActlFieldValidation", Thread.CurrentThread.CurrentUICulture);
                    
                }
                else
                {
                    blankCounter = ValidateExpectedFields();

                    if (blankCounter > 0)
                    {
                        DialogResult = MessageBox.Show(objRM.GetString("msgEmptyExpFieldValidation", Thread.CurrentThread.CurrentUICulture), "Site Preparaion Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        toolStripStatusLabel2.Text = objRM.GetString("msgEmptyExpFieldValidation", Thread.CurrentThread.CurrentUICulture);
                    }
                    else
                    {
                        blankCounter = ValidateIndividualSectionFields();

                        if (blankCounter > 0)
                        {
                            DialogResult = MessageBox.Show(objRM.GetString("msgIndStatusValidation", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            toolStripStatusLabel2.Text = objRM.GetString("msgIndStatusValidation", Thread.CurrentThread.CurrentUICulture);
                        }
                        else if (!objProcessInfo.FillSectionStatusAndValidate())
                        {
                            DialogResult = MessageBox.Show(objRM.GetString("msgIndSecStatusValidation", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            toolStripStatusLabel2.Text = objRM.GetString("msgIndSecStatusValidation", Thread.CurrentThread.CurrentUICulture);
                        }
                        else
                        {
                            objProcessInfo.FillOverAllStatus();
                            isEvaluated = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method EvaluateFieldsOnPdf, while validating all fields." + ex.Message);
                ExceptionHandler.Publish(ex);
            }
            return isEvaluated;
        }


        /// <summary>
        /// Checks that every status field holds a value and returns the number still blank or "-1".
        /// Tokens left blank on the previous call are handled first. Then the blank set is rebuilt
        /// from ProcessInfo.FillStatusFields.
        /// </summary>
        private int ValidateIndividualSectionFields()
        {

            int blankCounter = 0;
            NameValueCollection empty_Status_Fields_Collection = null;
            NameValueCollection in_status_Fields_Collection = null;
            in_status_Fields_Collection = new NameValueCollection();
            empty_Status_Fields_Collection = this.ValidateStatusFieldsOnPdf();//returns the collection of all status field tokenames
            string KeyValue = null;
            string value = null;
            int exp_result = -1;

            // Previously blank tokens that now hold a value get the pass colour and are pushed
            // through objProcessInfo_NewCheckToken, which recolours them by their text and locks
            // non-status fields. They are then cleared from m_statusToken.
            if (m_statusToken != null)
            {
                for (int toCount = 0; toCount < m_statusToken.Length; toCount++)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(m_statusToken[toCount]))
                        {
                            value = acvShowReport.AceDocument.Fields["%" + m_statusToken[toCount] + "%"].Value;
                            if (!String.IsNullOrEmpty(value) && value != "-1" && value.Trim() != string.Empty)
                            {
                                acvShowReport.AceDocument.Fields["%" + m_statusToken[toCount] + "%"].FillColor = colorStatusField;
                                objProcessInfo_NewCheckToken(value, m_statusToken[toCount]);
                                in_status_Fields_Collection.Add(m_statusToken[toCount], value);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ValidateIndividualSectionFields, while re-setting color." + ex.Message);
                        ExceptionHandler.Publish(ex);
                    }
                }


                try
                {
                    if (in_status_Fields_Collection != null && in_status_Fields_Collection.Count > 0)
                    {
                        for (int token = 0; token < in_status_Fields_Collection.Count; token++)
                        {
                            for (int allcount = 0; allcount < m_statusToken.Length; allcount++)
                            {
                                if (!string.IsNullOrEmpty(m_statusToken[allcount]) && m_statusToken[allcount] == in_status_Fields_Collection.Keys[token])
                                {
                                    m_statusToken[allcount] = null;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ValidateIndividualSectionFields, while clearing array." + ex.Message);
                    ExceptionHandler.Publish(ex);
                }
            }

            // m_statusToken is then replaced with every token from FillStatusFields. Each field
            // still blank or "-1" is counted, unlocked and coloured by its expected result:
            // variable gives colorStatusField, fixed gives red. Example: two fields, one "Pass"
            // and one "-1" with a fixed expected value, return 1.
            KeyValue = null;
            value = null;
            if (empty_Status_Fields_Collection != null)
            {
                m_statusToken = empty_Status_Fields_Collection.AllKeys;

                if (m_statusToken != null)
                {
                    for (int statusCount = 0; statusCount < empty_Status_Fields_Collection.Count; statusCount++)
                    {
                        try
                        {
                            KeyValue = "%" + empty_Status_Fields_Collection.AllKeys[statusCount] + "%";
                            if (acvShowReport.AceDocument.Fields.ContainsKey(KeyValue))
                            {
                                value = acvShowReport.AceDocument.Fields[KeyValue].Value;

                                if (String.IsNullOrEmpty(value) || value == "-1" || value.Trim() == string.Empty)
                                {
                                    blankCounter++;
                                    acvShowReport.AceDocument.Fields[KeyValue].ReadOnly = false;
                                    exp_result = this.GetExpectedResult(KeyValue);
                                    if (exp_result == 1) //variable
                                    {
                                        acvShowReport.AceDocument.Fields[KeyValue].FillColor = colorStatusField;
                                    }
                                    else if (exp_result == 0) //fixed
                                    {
                                        acvShowReport.AceDocument.Fields[KeyValue].FillColor = Color.Red;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ValidateIndividualSectionFields, while highlighting empty fields." + ex.Message);
                            ExceptionHandler.Publish(ex);
                        }
                    }
                }
            }
            return blankCounter;
        }

        /// <summary>
        /// Checks expected-value fields and works out missing statuses from them; FillOperatorField
        /// is called before any comparison. Statuses already "pass" or "fail" are first re-applied
        /// to refresh their colour and lock. Blank expected fields are counted, locked and given
        /// the localized variable-info text. Fields holding "-1" are counted and locked, and other
        /// values are compared with the actual value. The collected values go to
        /// AppendUsersExpectedValue, and the blank count is returned.
        /// </summary>
        private int ValidateExpectedFields()
        {
            int blankCounter = 0;
            string value = null;
            NameValueCollection namevalueBlankExpectedField = null;
            string KeyValue = null;
            ArrayList statusFieldTokenList = null;
            string checkValue = null;
            string statusFieldTokenName = null;
            namevalueBlankExpectedField = ValidateExpectedFieldsOnPdf();

            objProcessInfo.FillOperatorField();

            statusFieldTokenList = GetStatusFieldToken();
            try
            {
                for (int count = 0; count < statusFieldTokenList.Count; count++)
                {
                    statusFieldTokenName = "%" + statusFieldTokenList[count] + "%";
                    if (acvShowReport.AceDocument.Fields.ContainsKey(statusFieldTokenName))
                    {
                        checkValue = acvShowReport.AceDocument.Fields[statusFieldTokenName].Value;
                        if (checkValue.ToLower() == "pass" || checkValue.ToLower() == "fail")
                        {
                            objProcessInfo_NewCheckToken(checkValue, statusFieldTokenName.Replace("%", ""));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ValidateExpectedFields, while setting status." + ex.Message);
                ExceptionHandler.Publish(ex);
            }

            if (namevalueBlankExpectedField != null)
            {
                for (int Count = 0; Count < namevalueBlankExpectedField.Count; Count++)
                {
                    try
                    {
                        KeyValue = "%" + namevalueBlankExpectedField.AllKeys[Count] + "%";
                        if (acvShowReport.AceDocument.Fields.ContainsKey(KeyValue))
                        {
                            value = acvShowReport.AceDocument.Fields[KeyValue].Value;
                            if (String.IsNullOrEmpty(value) || value.Trim() == string.Empty)
                            {
                                // A blank expected field now holds the variable-info text, which
                                // GetExpectedResult later treats as variable (1).
                                blankCounter++;
                                acvShowReport.AceDocument.Fields[KeyValue].ReadOnly = true;
                                acvShowReport.AceDocument.Fields[KeyValue].Value = objRM.GetString("msgVariableInfo", Thread.CurrentThread.CurrentUICulture);

                            }
                            else if (value == "-1")
                            {
                                blankCounter++;
                                acvShowReport.AceDocument.Fields[KeyValue].FillColor = colorPdfField;
                                acvShowReport.AceDocument.Fields[KeyValue].ReadOnly = true;
                            }
                            else
                            {
                                acvShowReport.AceDocument.Fields[KeyValue].FillColor = colorPdfField;
                                acvShowReport.AceDocument.Fields[KeyValue].ReadOnly = true;
                                namevalueBlankExpectedField.Set(namevalueBlankExpectedField.AllKeys[Count], value);
                                // Names derived from the key "disk_exp_result": check field
                                // "%disk%", operator field "%disk_exp_opr1%" and status field
                                // "%disk_status%". A missing operator field means "=".
                                string checkFieldName = "%" + namevalueBlankExpectedField.AllKeys[Count].Replace("_exp_result", "") + "%";
                                string expOperatorFieldName = "%" + namevalueBlankExpectedField.AllKeys[Count].Replace("result", "opr1") + "%";
                                string statusFieldName = "%" + namevalueBlankExpectedField.AllKeys[Count].Replace("exp_result", "status") + "%";
                                string actualValue = null;
                                string operatorValue = null;
                                checkValue = null;
                                if (acvShowReport.AceDocument.Fields.ContainsKey(expOperatorFieldName))
                                {
                                    operatorValue = acvShowReport.AceDocument.Fields[expOperatorFieldName].Value;
                                }
                                else
                                {
                                    operatorValue = "=";
                                }
                                if (acvShowReport.AceDocument.Fields.ContainsKey(checkFieldName))
                                {
                                    actualValue = acvShowReport.AceDocument.Fields[checkFieldName].Value;
                                }
                                // A comparison happens only when both actual and expected values
                                // exist; a status already "pass" or "fail" is kept and just
                                // re-applied.
                                if (!String.IsNullOrEmpty(actualValue) && !String.IsNullOrEmpty(value))
                                {
                                    checkValue = acvShowReport.AceDocument.Fields[statusFieldName].Value;
                                    if (checkValue.ToLower() == "pass" || checkValue.ToLower() == "fail")
                                    {
                                        objProcessInfo_NewCheckToken(checkValue, statusFieldName.Replace("%", ""));
                                    }
                                    else
                                    {
                                        switch (operatorValue)
                                        {
                                            case ">":
                                                if (Convert.ToDouble(actualValue) > Convert.ToDouble(value))
                                                {

                                                    objProcessInfo_NewCheckToken("Pass", statusFieldName.Replace("%", ""));
                                                }
                                                else
                                                {
                                                    objProcessInfo_NewCheckToken("Fail", statusFieldName.Replace("%", ""));
                                                }
                                                break;
                                            case "<":
                                                if (Convert.ToDouble(actualValue) < Convert.ToDouble(value))
                                                {

                                                    objProcessInfo_NewCheckToken("Pass", statusFieldName.Replace("%", ""));
                                                }
                                                else
                                                {
                                                    objProcessInfo_NewCheckToken("Fail", statusFieldName.Replace("%", ""));
                                                }
                                                break;
                                            case ">=":
                                                if (Convert.ToDouble(actualValue) >= Convert.ToDouble(value))
                                                {

                                                    objProcessInfo_NewCheckToken("Pass", statusFieldName.Replace("%", ""));
                                                }
                                                else
                                                {
                                                    objProcessInfo_NewCheckToken("Fail", statusFieldName.Replace("%", ""));
                                                }
                                                break;
                                            case "<=":
                                                if (Convert.ToDouble(actualValue) <= Convert.ToDouble(value))
                                                {

                                                    objProcessInfo_NewCheckToken("Pass", statusFieldName.Replace("%", ""));
                                                }
                                                else
                                                {
                                                    objProcessInfo_NewCheckToken("Fail", statusFieldName.Replace("%", ""));
                                                }
                                                break;
                                            case "=":
                                                if (actualValue == value)
                                                {

                                                    objProcessInfo_NewCheckToken("Pass", statusFieldName.Replace("%", ""));
                                                }
                                                else
                                                {
                                                    objProcessInfo_NewCheckToken("Fail", statusFieldName.Replace("%", ""));
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ValidateExpectedFields, while setting status." + ex.Message);
                        ExceptionHandler.Publish(ex);
                    }
                }
            }

            // Only the user's expected values reach ProcessInfo, keyed by expected-result token;
            // blank entries still hold null at this point.
            if (namevalueBlankExpectedField != null && namevalueBlankExpectedField.Count > 0)
            {
                objProcessInfo.AppendUsersExpectedValue(namevalueBlankExpectedField);
            }
            return blankCounter;
        }

        /// <summary>
        /// Rechecks the fields listed in namevalueUserValue and returns how many are still missing,
        /// with "-1" counting as missing. Blank fields take the normal colour and are locked. "-1"
        /// fields turn yellow and stay editable. Filled fields take the normal colour, are locked
        /// unless "_status" is in the name, and their value is stored.
        /// </summary>
        private int ValidateActualFields()
        {
            int blankCounter = 0;
            string value = null;

            // getting all the actual fields to be written out, and modifying as well

            try
            {
                if (namevalueUserValue != null && namevalueUserValue.Count > 0)
                {
                    for (int Count = 0; Count < namevalueUserValue.Count; Count++)
                    {
                        if (acvShowReport.AceDocument.Fields.ContainsKey("%" + namevalueUserValue.AllKeys[Count] + "%"))
                        {
                            value = acvShowReport.AceDocument.Fields["%" + namevalueUserValue.AllKeys[Count] + "%"].Value;
                            if (String.IsNullOrEmpty(value) || value.Trim() == string.Empty)
                            {
                                blankCounter++;
                                acvShowReport.AceDocument.Fields["%" + namevalueUserValue.AllKeys[Count] + "%"].FillColor = colorPdfField;
                                acvShowReport.AceDocument.Fields["%" + namevalueUserValue.AllKeys[Count] + "%"].ReadOnly = true;
                            }
                            else if (value == "-1")
                            {
                                blankCounter++;
                                acvShowReport.AceDocument.Fields["%" + namevalueUserValue.AllKeys[Count] + "%"].FillColor = Color.Yellow;
                                acvShowReport.AceDocument.Fields["%" + namevalueUserValue.AllKeys[Count] + "%"].ReadOnly = false;
                            }
                            else
                            {
                                acvShowReport.AceDocument.Fields["%" + namevalueUserValue.AllKeys[Count] + "%"].FillColor = colorPdfField;
                                // As in objProcessInfo_NewCheckToken, only names containing
                                // "_status" escape the lock.
                                if (!namevalueUserValue.AllKeys[Count].Contains("_sta") || !namevalueUserValue.AllKeys[Count].Contains("_status"))
                                {
                                    acvShowReport.AceDocument.Fields["%" + namevalueUserValue.AllKeys[Count] + "%"].ReadOnly = true;
                                }
                                namevalueUserValue.Set(namevalueUserValue.AllKeys[Count], value);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ValidateActualFields, while validating fields." + ex.Message);
                ExceptionHandler.Publish(ex);
            }

            return blankCounter;
        }

        /// <summary>
        /// Create peace of arraylist for the empty token fields in Report and set background colors to red
        /// </summary>
        private bool ValidateBlankFieldsOnPdf()
        {
            bool blankExist = false;
            // Rebuilt on every call, so ValidateActualFields later sees only the fields
            // ProcessInfo reports as empty now.
            namevalueUserValue = new NameValueCollection();
            try
            {
                ArrayList emptyFieldList = objProcessInfo.EmptyFieldsOnPdf();
                string sKeyName = null;

                if (emptyFieldList != null)
                {
                    for (int Count = 0; Count < emptyFieldList.Count; Count++)
                    {
                        sKeyName = "%" + emptyFieldList[Count] + "%";
                        if (acvShowReport.AceDocument.Fields.ContainsKey(sKeyName))
                        {
                            // For a field that is present, this test holds whenever the field
                            // object is not null. Every listed field found in the document is
                            // therefore turned red, unlocked and recorded with a null value.
                            if (acvShowReport.AceDocument.Fields[sKeyName] != null || acvShowReport.AceDocument.Fields[sKeyName].Value == "-1" || String.IsNullOrEmpty(acvShowReport.AceDocument.Fields[sKeyName].Value.Trim()))
                            {
                                acvShowReport.AceDocument.Fields["%" + emptyFieldList[Count] + "%"].FillColor = Color.Red;
                                acvShowReport.AceDocument.Fields["%" + emptyFieldList[Count] + "%"].ReadOnly = false;
                                namevalueUserValue.Add(emptyFieldList[Count].ToString(), null);
                                blankExist = true;
                            }
                        }
                    }
                }

                // The three validators always run in this order. Section and overall status are
                // then computed whatever blanks remain, and the status bar shows whether section
                // validation passed.
                ValidateActualFields();
                ValidateExpectedFields();
                ValidateIndividualSectionFields();


                if (!objProcessInfo.FillSectionStatusAndValidate())
                {
                    toolStripStatusLabel2.Text = objRM.GetString("toolStripStatusMsg2", Thread.CurrentThread.CurrentUICulture);
                }
                else
                {
                    toolStripStatusLabel2.Text = objRM.GetString("toolStripStatusMsg1", Thread.CurrentThread.CurrentUICulture);
                }
                objProcessInfo.FillOverAllStatus();


            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ValidateBlankFieldsOnPdf, while validating fields on report." + ex.Message);
                ExceptionHandler.Publish(ex);
            }

            return blankExist;
        }

        private NameValueCollection ValidateExpectedFieldsOnPdf()
        {
            NameValueCollection namevalueBlankExpectedField = null;
            ArrayList emptyFieldList = null;
            // FillExpectedFields runs outside the try, so an exception from it goes to the caller.
            emptyFieldList = objProcessInfo.FillExpectedFields();
            try
            {
                if (emptyFieldList != null && emptyFieldList.Count > 0)
                {
                    namevalueBlankExpectedField = new NameValueCollection();
                    for (int Count = 0; Count < emptyFieldList.Count; Count++)
                    {
                        // Set adds or replaces, so duplicate tokens collapse into one key. The
                        // method returns null when ProcessInfo lists nothing.
                        namevalueBlankExpectedField.Set(emptyFieldList[Count].ToString(), null);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ValidateExpectedFieldsOnPdf, while validating expected field." + ex.Message);
                ExceptionHandler.Publish(ex);
            }

            return namevalueBlankExpectedField;
        }

        /// <summary>
        /// Lists the status token for each expected-result token by taking the first value of each
        /// entry and replacing "exp_result" with "status", so "disk_exp_result" gives
        /// "disk_status". The list is created first, so on error the caller gets the partial list,
        /// never null.
        /// </summary>
        private ArrayList GetStatusFieldToken()
        {
            ArrayList list = null;
            try
            {
                list = new ArrayList();
                NameValueCollection expectedResults = objProcessInfo.GetExpectedFieldToken();
                for (int count = 0; count < expectedResults.Count; count++)
                {
                    list.Add(expectedResults.GetValues(count)[0].Replace("exp_result", "status"));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method GetStatusFieldToken, while getting status field token." + ex.Message);
                ExceptionHandler.Publish(ex);
            }
            return list;
        }

        /// <summary>
        /// Collect the token names of all status fields on the report
        /// </summary>
        private NameValueCollection ValidateStatusFieldsOnPdf()
        {
            // Same shape as ValidateExpectedFieldsOnPdf for status fields, but without error
            // handling: keys are unique, values null, and the result is null when the list is
            // empty.
            NameValueCollection namevalueBlankStatusField = null;
            ArrayList empty_Status_Field_List = null;
            empty_Status_Field_List = objProcessInfo.FillStatusFields();
            if (empty_Status_Field_List != null && empty_Status_Field_List.Count > 0)
            {
                namevalueBlankStatusField = new NameValueCollection();
                for (int Count = 0; Count < empty_Status_Field_List.Count; Count++)
                {
                        namevalueBlankStatusField.Set(empty_Status_Field_List[Count].ToString(), null);                        
                }
            }
                return namevalueBlankStatusField;
        }
        #endregion


        

        #region Tree View Event Handler

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        private void LinkToPdfSection(TreeNodeMouseClickEventArgs e)
        {
            // Both overloads open the node's report section, clear the status message and recolour
            // the whole tree, so the tree colours reflect the latest field values after every
            // click or selection.
            ProcessTreeNodeEvent(e.Node);
            toolStripStatusLabel2.Text = "";
            UpdateTreeNodeColor();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        private void LinkToPdfSection(TreeViewEventArgs e)
        {
            ProcessTreeNodeEvent(e.Node);
            toolStripStatusLabel2.Text = "";
            UpdateTreeNodeColor();
        }

        /// <summary>
        /// Opens the report section for a tree node and, for sections tied to several status
        /// tokens, colours the node by whether any check is unresolved. Level 0 opens "header".
        /// Deeper nodes are found in xmlDocTree by path, and their "token" attribute names both the
        /// section and its status-token entry.
        /// </summary>
        private void ProcessTreeNodeEvent(TreeNode treeNode)
        {
            string checkValue;
            string token;
            string fullPath = null;
            NameValueCollection namevalueSectionStatusToken = objProcessInfo.GetSectionStatusToken();
            int level = treeNode.Level;

            if (level == 0)
            {
                acvShowReport.AceDocument.OpenSection("header");
                token = null;


                // Tree paths use backslashes and display text. For example "Report\Operating
                // System (OS)" becomes "Report/OperatingSystemOS" after the slash swap and
                // RemoveSpecialChars, matching the element names in xmlDocTree.
                fullPath = treeNode.FullPath.Replace("\\", "/");
                fullPath = RemoveSpecialChars(fullPath);
            }
            else if (level > 0)
            {
                try
                {
                    fullPath = treeNode.FullPath.Replace("\\", "/");
                    fullPath = RemoveSpecialChars(fullPath);

                    // The node must exist in xmlDocTree and carry a "token" attribute; otherwise
                    // the catch traces the error and no section opens.
                    XmlNode node = xmlDocTree.SelectSingleNode(fullPath);
                    token = node.Attributes["token"].Value;
                    acvShowReport.AceDocument.OpenSection(token);
                    // Only sections whose entry is a comma-separated token list are assessed here;
                    // single-token sections keep their colour until UpdateTreeNodeColor runs.
                    if (!token.Contains("header") && namevalueSectionStatusToken != null && namevalueSectionStatusToken.Get(token) != null)
                    {
                        string[] statusTokenNames = null;
                        if (namevalueSectionStatusToken.Get(token).Contains(","))
                        {
                            int unresolvedStatusCount = 0;
                            string statusToken = null;
                            statusTokenNames = namevalueSectionStatusToken.Get(token).Split(new char[] { ',' });
                            if (statusTokenNames != null && statusTokenNames.Length >0)
                            {
                                for (int k = 0; k < statusTokenNames.Length; k++)
                                {
                                    statusToken = null;
                                    statusToken = statusTokenNames[k];
                                    checkValue = acvShowReport.AceDocument.Fields["%" + statusToken + "%"].Value;
                                    // A check counts as unresolved when empty, "-1", fail, warning
                                    // or critical warning. One unresolved check makes the node red
                                    // with image 1. UpdateTreeNodeColor, called right after by
                                    // LinkToPdfSection, may colour it again.
                                    if (String.IsNullOrEmpty(checkValue) || checkValue.ToLower() == "fail" || checkValue == "-1" ||
                                        checkValue.ToLower() == "warning" || checkValue.ToLower() == "critical warning") 
                                    {
                                        unresolvedStatusCount++;
                                    }//this is done to enable the individual selection in treeview if one of the check doesnt have expected result..resulting in blankstatus field

                                }//end for
                            }//end if
                            if (unresolvedStatusCount > 0)
                            {
                                if (!String.IsNullOrEmpty(nameValueCorrectiveAction[token]))
                                {
                                    string correctiveAction = nameValueCorrectiveAction[token];
                                    if (correctiveAction.Contains(","))
                                    {
                                        correctiveAction = correctiveAction.Replace(",", "");
                                        correctiveAction = correctiveAction.Trim('\n');
                                    }
                                }
                                treeNode.ForeColor = Color.Red;
                                treeNode.SelectedImageIndex = 1;
                                treeNode.ImageIndex = 1;
                            }
                            else if (unresolvedStatusCount == 0)
                            {
                                treeNode.ForeColor = Color.Green;
                                treeNode.SelectedImageIndex = 0;
                                treeNode.ImageIndex = 0;
                                treeNode.ForeColor = Color.White;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ProcessTreeNodeEvent, while processing treenode select/click event." + ex.Message);
                    ExceptionHandler.Publish(ex);
                }

            }
            // The status bar shows the cleaned path that was used as the XPath query.
            toolStripStatusLabel1.Text = fullPath;



        }
        #endregion

        /// <summary>
        /// Writes the login details onto the front page. The check type is locked, and host and
        /// admin fields are filled only when the template has them. A template without
        /// "&lt;prefix&gt;_system_check" or "&lt;prefix&gt;_software_type" throws into the warning
        /// below.
        /// </summary>
        private void FillHeader(string hostName, string machineName, string userName, string productName, string checkType)
        {
            try
            {
                acvShowReport.AceDocument.Fields["%" + m_productTokenPrefix + "_system_check%"].Value = checkType;
                acvShowReport.AceDocument.Fields["%" + m_productTokenPrefix + "_system_check%"].ReadOnly = true;

                acvShowReport.AceDocument.Fields["%" + m_productTokenPrefix + "_software_type%"].Value = productName;
                if (acvShowReport.AceDocument.Fields.ContainsKey("%" + m_productTokenPrefix + "_system_hostnam%"))
                {
                    // The machine name with host "example.com" gives "lab01.example.com" for
                    // machine "lab01"; an empty host name leaves just "lab01".
                    acvShowReport.AceDocument.Fields["%" + m_productTokenPrefix + "_system_hostnam%"].Value = machineName + (!string.IsNullOrEmpty(hostName) ? "." + hostName : string.Empty);
                }

                if (acvShowReport.AceDocument.Fields.ContainsKey("%" + m_productTokenPrefix + "_admin%"))
                {
                    acvShowReport.AceDocument.Fields["%" + m_productTokenPrefix + "_admin%"].Value = userName;
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method FillHeader, while filling header from login page value on 1 page of report." + ex.Message);
                ExceptionHandler.Publish(ex);
                if (!lgn_IsSilentModeOn)
                {
                    MessageBox.Show(objRM.GetString("msgHeaderFieldError", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Silent mode only: copies organisation, contact, gateway, SMTP and database-instance
        /// values from the command-line arguments into the matching fields, skipping fields the
        /// template lacks. The database instance is written only when non-empty, so the template
        /// value stays otherwise. Errors are swallowed.
        /// </summary>
        private void FillHeaderSection()
        {
            try
            {
                if (acvShowReport.AceDocument.Fields.ContainsKey("%sp_org_name%"))
                {
                    acvShowReport.AceDocument.Fields["%sp_org_name%"].Value = ArgumentParser.GetArgumentValue("orgname");
                }
                if (acvShowReport.AceDocument.Fields.ContainsKey("%sp_org_loc%"))
                {
                    acvShowReport.AceDocument.Fields["%sp_org_loc%"].Value = ArgumentParser.GetArgumentValue("orgloc");
                }
                if (acvShowReport.AceDocument.Fields.ContainsKey("%sp_contact_name%"))
                {
                    acvShowReport.AceDocument.Fields["%sp_contact_name%"].Value = ArgumentParser.GetArgumentValue("contactname");
                }
                if (acvShowReport.AceDocument.Fields.ContainsKey("%sp_contact_title%"))
                {
                    acvShowReport.AceDocument.Fields["%sp_contact_title%"].Value = ArgumentParser.GetArgumentValue("contactjobtitle");
                }
                if (acvShowReport.AceDocument.Fields.ContainsKey("%sp_input_gatewayname%"))
                {
                    acvShowReport.AceDocument.Fields["%sp_input_gatewayname%"].Value = ArgumentParser.GetArgumentValue("gwname");
                }
                if (acvShowReport.AceDocument.Fields.ContainsKey("%sp_input_smtpserverport%"))
                {
                    acvShowReport.AceDocument.Fields["%sp_input_smtpserverport%"].Value = ArgumentParser.GetArgumentValue("smtpserverport");
                }
                if (acvShowReport.AceDocument.Fields.ContainsKey("%sp_input_smtpservername%"))
                {
                    acvShowReport.AceDocument.Fields["%sp_input_smtpservername%"].Value = ArgumentParser.GetArgumentValue("smtpservername");
                }
                if (acvShowReport.AceDocument.Fields.ContainsKey("%sp_input_databaseinstancename%"))
                {
                    string sqlInstanceName = ArgumentParser.GetArgumentValue("dbinstance");
                    
                    if (!string.IsNullOrEmpty(sqlInstanceName))
                    {
                        acvShowReport.AceDocument.Fields["%sp_input_databaseinstancename%"].Value = sqlInstanceName;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The four contact fields must be non-empty. Each empty one turns red, filled ones get the
        /// normal colour, and fields the template lacks are skipped. Returns true only with no
        /// blanks; an error shows a warning unless silent and returns false.
        /// </summary>
        private bool ValidateHeaderSection()
        {
            int blankCounter = 0;
            try
            {
                if (acvShowReport.AceDocument.Fields.ContainsKey("%sp_org_name%"))
                {
                    if (String.IsNullOrEmpty(acvShowReport.AceDocument.Fields["%sp_org_name%"].Value))
                    {
                        acvShowReport.AceDocument.Fields["%sp_org_name%"].FillColor = Color.Red;
                        blankCounter++;
                    }
                    else
                    {
                        acvShowReport.AceDocument.Fields["%sp_org_name%"].FillColor = colorPdfField;
                    }
                }
                if (acvShowReport.AceDocument.Fields.ContainsKey("%sp_org_loc%"))
                {
                    if (String.IsNullOrEmpty(acvShowReport.AceDocument.Fields["%sp_org_loc%"].Value))
                    {
                        acvShowReport.AceDocument.Fields["%sp_org_loc%"].FillColor = Color.Red;
                        blankCounter++;
                    }
                    else
                    {
                        acvShowReport.AceDocument.Fields["%sp_org_loc%"].FillColor = colorPdfField;
                    }
                }
                if (acvShowReport.AceDocument.Fields.ContainsKey("%sp_contact_name%"))
                {
                    if (String.IsNullOrEmpty(acvShowReport.AceDocument.Fields["%sp_contact_name%"].Value))
                    {
                        acvShowReport.AceDocument.Fields["%sp_contact_name%"].FillColor = Color.Red;
                        blankCounter++;
                    }
                    else
                    {
                        acvShowReport.AceDocument.Fields["%sp_contact_name%"].FillColor = colorPdfField;
                    }
                }
                if (acvShowReport.AceDocument.Fields.ContainsKey("%sp_contact_title%"))
                {
                    if (String.IsNullOrEmpty(acvShowReport.AceDocument.Fields["%sp_contact_title%"].Value))
                    {
                        acvShowReport.AceDocument.Fields["%sp_contact_title%"].FillColor = Color.Red;
                        blankCounter++;
                    }
                    else
                    {
                        acvShowReport.AceDocument.Fields["%sp_contact_title%"].FillColor = colorPdfField;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ValidateHeaderSection, while validating 1 page of report." + ex.Message);
                ExceptionHandler.Publish(ex);
                if (!lgn_IsSilentModeOn)
                {
                    MessageBox.Show(objRM.GetString("msgHeaderFieldError", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                blankCounter = 1;
            }
            if (blankCounter > 0)
            {
                return false;
            }
            else
            {
                return true;

            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public ACEDocument SaveReport()
        {
            // Returns the report document ready to save, or null when header validation fails
            // outside silent mode. Help and instruction values are stored by field name and
            // blanked, and status fields are locked, while the header is checked; the second loop
            // below restores both.
            Dictionary<string, string> savedField = new Dictionary<string, string>();
            ACEDocument savedDoc = null;
            try
            {
                acvShowReport.AceDocument.OpenSection("summary_header");

                // Temporarily remove help links before saving and make status fields read-only
                foreach (ACEDocument.ACEField aceField in acvShowReport.AceDocument.Fields.Values)
                {
                    if (aceField.Name.Contains("_instruction_hdr") || aceField.Name.Contains("_help_section_link"))
                    {
                        savedField.Add(aceField.Name, aceField.Value);
                        aceField.Value = String.Empty;
                    }

                    if (aceField.Name.ToLower().Contains("_status"))
                    {

                        aceField.ReadOnly = true;
                    }
                }

                // Silent mode skips header validation. Otherwise a failed check shows a message,
                // jumps back to the header and leaves savedDoc null.
                if (!lgn_IsSilentModeOn)
                {                    
                    if (ValidateHeaderSection())
                    {
                        // The same instance held in aceDoc is returned.
                        savedDoc= aceDoc;
                    }
                    else
                    {
                        if (!lgn_IsSilentModeOn)
                        {
                            MessageBox.Show(objRM.GetString("msgHeaderValidation", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        acvShowReport.AceDocument.OpenSection("header");
                    }
                }
                else
                {
                    savedDoc = aceDoc;
                }
                // Restore the help links and make status fields editable again

                foreach (ACEDocument.ACEField aceField in acvShowReport.AceDocument.Fields.Values)
                {
                    if (aceField.Name.Contains("_instruction_hdr") || aceField.Name.Contains("_help_section_link"))
                    {
                        aceField.Value = savedField[aceField.Name];
                    }

                    if (aceField.Name.ToLower().Contains("_status"))
                    {
                        aceField.ReadOnly = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method SaveReport." + ex.Message);
                ExceptionHandler.Publish(ex);
                if (!lgn_IsSilentModeOn)
                {
                    MessageBox.Show(objRM.GetString("msgReportSaveError", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            return savedDoc;
        }

        #region Process Methods
        /// <summary>
        /// Starts the fill once. Outside silent mode the input fields must pass ValidateInputFields
        /// first; on failure the view jumps back to the header. After the fill starts, the tree and
        /// this form are enabled. A repeat call only informs the user, for the first product when
        /// not silent, and re-enables the hosting MainForm.
        /// </summary>
        public void OnFillReportClick()
        {
            try
            {
                acvShowReport.AceDocument.OpenSection("summary_header");
                if (m_IsReportFilled == false)
                {
                    bool isInputValid = true;
                    if (!lgn_IsSilentModeOn)
                    {
                        isInputValid = this.ValidateInputFields();
                    }
                    if (isInputValid)
                    {
                        m_IsReportFilled = true;
                        FillReport();
                        tvSections.Enabled = true;
                        this.Enabled = true;
                    }
                    else
                    {
                        if (!lgn_IsSilentModeOn)
                        {
                            acvShowReport.AceDocument.OpenSection("header");
                        }
                    }
                }
                else
                {
                    if (!lgn_IsSilentModeOn && _isFirstProduct)
                    {
                        MessageBox.Show(objRM.GetString("msgReportFilledValidation", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    //TO Enable the MainForm if Report already filled
                    ((MainForm)this.Parent.FindForm()).Enabled = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method OnFillReportClick." + ex.Message);
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void UpdateTreeView(XmlDocument xmlDocTree)
        {
            // Builds tvSections from the XML document element. Errors are traced, published and
            // thrown again, so StartReportGeneration's catch closes the form.
            try
            {

                this.FillTree(xmlDocTree.DocumentElement, tvSections.Nodes);
               
            }
            catch (Exception ex)
            {

                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method UpdateTreeView, while creating node from xmldoc." + ex.Message);
                ExceptionHandler.Publish(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Recursive depth-first walk. Text and CDATA nodes add nothing themselves, because
        /// CreateTreeNodeFromXmlNode already turns a leading text child into a child tree node.
        /// </summary>
        private void FillTree(XmlNode node, TreeNodeCollection parentnode)
        {
            if (node == null || node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.CDATA)
            {
                return;
            }
            TreeNodeCollection nextparentnode = this.AddNodeToTree(node, parentnode);
            foreach (XmlNode childnode in node.ChildNodes)
            {
                FillTree(childnode, nextparentnode);
            }
        }

        /// <summary>
        /// When no tree node could be made, the XML node's children are added to the current parent
        /// collection, so that level is flattened rather than lost.
        /// </summary>
        private TreeNodeCollection AddNodeToTree(XmlNode node, TreeNodeCollection parentnode)
        {
            TreeNode newTreenode = CreateTreeNodeFromXmlNode(node);

            if (newTreenode == null)
            {
                return parentnode;
            }
            else
            {
                if (parentnode != null)
                {
                    parentnode.Add(newTreenode);
                }
                return newTreenode.Nodes;
            }
        }
        /// <summary>
        /// The tree node text is the XML element's "name" attribute, and a leading text child
        /// becomes an extra child node with that text. A node without a "name" attribute, or
        /// without attributes at all such as a comment, throws inside the try and yields null.
        /// </summary>
        private TreeNode CreateTreeNodeFromXmlNode(XmlNode node)
        {
            TreeNode treenode = null;
            try
            {
                if (node.HasChildNodes == true && node.FirstChild.Value != null)
                {
                    treenode = new TreeNode(node.Attributes["name"].Value);
                    TreeNode childTreenode = new TreeNode(node.FirstChild.Value);
                    treenode.Nodes.Add(childTreenode);
                }
                else
                {
                    if (node.NodeType != XmlNodeType.CDATA)
                    {
                        treenode = new TreeNode(node.Attributes["name"].Value);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method CreateTreeNodeFromXmlNode, while creating node." + ex.Message);
                ExceptionHandler.Publish(ex);
            }
            return treenode;
        }

        /// <summary>
        /// Recolours the whole tree from current field values and writes each section's rolled-up
        /// status into its "_sta" field. A first pass puts back nodes removed earlier once their
        /// status has a value. A second pass walks the top-level sections from last to first,
        /// colours each child and the section, and removes children that have no status to show
        /// yet.
        /// </summary>
        private void UpdateTreeNodeColor()
        {
            #region Node colored when report generated

            int parentNodesCount = 0;
            int subNodesCount = 0;
            int failCount = 0;
            int warningCount = 0;
            int criticalWarningCount = 0;
            string checkValue = null;
            string fullPath = null;
            string token = null;
            string[] splitSubTokenName = null;
            int exp_result = -1;
            string nodeText;
            string parentNodeText;
            NameValueCollection namevalueSectionStatusToken = objProcessInfo.GetSectionStatusToken();
            if (tvSections != null && tvSections.Nodes.Count > 0)
            {
                if (tvSections != null)
                {
                    if (m_IsReportFilled)
                    {
                        // The root turns green with image 0 once a fill has started, whatever the
                        // section results.
                        SetNodeColor(tvSections.Nodes[0], Color.Green, 0, 0);
                    }
                    parentNodesCount = tvSections.Nodes[0].Nodes.Count;
                    if (parentNodesCount > 0 && namevalueSectionStatusToken != null)
                    {

                        if (nameValueStatusTokenNodeText != null)
                        {
                            bool tokenAdded;
                            int addedTnIndex;

                            bool valueExists;

                            string[] subTokenNames;

                            // Reinsertion pass. AllKeys returns an array, so removing entries
                            // inside the loop is fine.
                            foreach (string token_Name in nameValueStatusTokenNodeText.AllKeys)
                            {
                                tokenAdded = false;
                                addedTnIndex = 0;
                                valueExists = false;
                               
                                #region Existing Logic for Adding Treenode
                                // valueExists is true when a single token's field is not "-1", or,
                                // for a comma list, when any member's field is not "-1".
                                if (!token_Name.Contains(","))
                                {
                                    valueExists = acvShowReport.AceDocument.Fields["%" + token_Name + "%"].Value != "-1";
                                }
                                else
                                {
                                    subTokenNames = token_Name.Split(new char[] { ',' });
                                    foreach (string subToken in subTokenNames)
                                    {
                                        if (acvShowReport.AceDocument.Fields["%" + subToken + "%"].Value != "-1")
                                        {
                                            valueExists = true;
                                            break;
                                        }
                                    }
                                }
                                #endregion
                                if (valueExists)
                                {
                                    nodeText = this.nameValueStatusTokenNodeText[token_Name];
                                    parentNodeText = this.nameValueStatusTokenParentText[token_Name];

                                    foreach (TreeNode parentNode in tvSections.Nodes[0].Nodes)
                                    {
                                        if (parentNode.Text.Equals(parentNodeText))
                                        {
                                            // indexToCheck is the position of the removed token
                                            // among the values of namevalueSectionStatusToken.
                                            // Example: with values [A, B, C] and B removed,
                                            // indexToCheck is 1.
                                            int indexToCheck = 0;
                                            foreach (string tokenNames in namevalueSectionStatusToken.AllKeys)
                                            {
                                                if (namevalueSectionStatusToken[tokenNames] == token_Name)
                                                {
                                                    break;
                                                }
                                                indexToCheck++;
                                            }
                                            if (parentNode.Nodes.Count > 0)
                                            {
                                                foreach (TreeNode node in parentNode.Nodes)
                                                {
                                                    int count = 0;

                                                    fullPath = this.RemoveSpecialChars(node.FullPath).Replace("\\", "/");
                                                    token = xmlDocTree.SelectSingleNode(fullPath).Attributes["token"].Value;
                                                    string nodeStatusTokens = namevalueSectionStatusToken[token];
                                                    if (nodeStatusTokens != null)
                                                    {
                                                        for (int j = 0; j < namevalueSectionStatusToken.Count; j++)
                                                        {
                                                            if (namevalueSectionStatusToken[j] == nodeStatusTokens)
                                                            {
                                                                break;
                                                            }
                                                            count++;
                                                        }
                                                        addedTnIndex = count;
                                                    }
                                                    else
                                                    {
                                                        addedTnIndex = addedTnIndex + 1;
                                                        count = addedTnIndex;
                                                    }
                                                    // Each existing child gets the position of its own
                                                    // status entry. The removed node goes before the
                                                    // first child at or after its own position, so with
                                                    // A at 0 and C at 2 it is inserted before C. A child
                                                    // without an entry takes the last position plus one.
                                                    if (count >= indexToCheck)
                                                    {
                                                        parentNode.Nodes.Insert(node.Index, nodeText);
                                                        tokenAdded = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            // No later sibling was found, so the node goes at the
                                            // end of that parent.
                                            if (!tokenAdded)
                                            {
                                                parentNode.Nodes.Insert(parentNode.Nodes.Count, nodeText);
                                            }

                                            tvSections.Refresh();
                                            // Once reinserted, the node is no longer pending, so
                                            // later passes do not add it twice.
                                            nameValueStatusTokenNodeText.Remove(token_Name);
                                            nameValueStatusTokenParentText.Remove(token_Name);
                                        }
                                    }
                                }
                            }
                        }
                        // Sections are visited from last to first, and children are removed inside
                        // the inner loop, so counts are re-read for each section.
                        for (int mainCount = parentNodesCount - 1; mainCount >= 0; mainCount--)
                        {
                            subNodesCount = 0;
                            failCount = 0;
                            checkValue = null;
                            warningCount = 0;
                            criticalWarningCount = 0;
                            subNodesCount = tvSections.Nodes[0].Nodes[mainCount].Nodes.Count;
                            // A section without children takes its colour from its own "_sta"
                            // field, read after FillOverAllStatus. Pass gives green 0, warning
                            // green 2, critical warning green 4, and any other text red 1.
                            if (subNodesCount == 0)
                            {
                                fullPath = this.RemoveSpecialChars(tvSections.Nodes[0].Nodes[mainCount].FullPath);
                                token = xmlDocTree.SelectSingleNode(fullPath.Replace("\\", "/")).Attributes["token"].Value;
                                objProcessInfo.FillOverAllStatus();
                                checkValue = objProcessInfo_GetCheckToken(token.Replace("header", "sta"));
                                if (checkValue.ToLower() == "pass")
                                {
                                    this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount], Color.Green, 0, 0);
                                }
                                else if (checkValue.ToLower() == "warning")
                                {
                                    this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount], Color.Green, 2, 2);
                                }
                                else if (checkValue.ToLower() == "critical warning")
                                {
                                    this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount], Color.Green, 4, 4);
                                }

                                    else
                                    {
                                        this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount], Color.Red, 1, 1);
                                    }
                            }

                            if (subNodesCount > 0)
                            {
                                for (int subCount = 0; subCount < subNodesCount; subCount++)
                                {
                                    try
                                    {
                                        fullPath = tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount].FullPath;
                                        string subNodeText = RemoveSpecialChars(fullPath);

                                        token = xmlDocTree.SelectSingleNode(subNodeText.Replace("\\", "/")).Attributes["token"].Value;
                                        // The child's token selects its entry in the
                                        // section-status collection, which is either one status
                                        // token or a comma-separated list.
                                        string subToken = namevalueSectionStatusToken.Get(token);

                                        if (!String.IsNullOrEmpty(subToken))
                                        {
                                            if (!subToken.Contains(","))  //there is only one validation associated with this section which is to be displayed in treeview
                                            {
                                                if (acvShowReport.AceDocument.Fields.ContainsKey("%" + subToken + "%"))
                                                {
                                                    checkValue = acvShowReport.AceDocument.Fields["%" + subToken + "%"].Value;
                                                    // A single status maps straight to colour and image;
                                                    // fail and the two warning levels are counted for
                                                    // the section roll-up.
                                                    if (checkValue.ToLower() == "fail")
                                                    {
                                                        failCount++;
                                                        this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount], Color.Red, 1, 1);
                                                    }
                                                    if (checkValue.ToLower() == "pass")
                                                    {
                                                        this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount], Color.Green, 0, 0);
                                                    }
                                                    if (checkValue.ToLower() == "warning")
                                                    {
                                                        warningCount++;
                                                        this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount], Color.Green, 2, 2);
                                                    }
                                                    if (checkValue.ToLower() == "critical warning")
                                                    {
                                                        criticalWarningCount++;
                                                        this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount], Color.Green, 4, 4);
                                                    }
                                                    // No status yet. A non-manual check with a variable
                                                    // expected value is taken out of the tree and
                                                    // remembered for reinsertion. A manual check, or one
                                                    // with a fixed expected value, is marked Warning,
                                                    // both in the field and on the node.
                                                    if (checkValue == "-1")
                                                    {
                                                        exp_result = this.GetExpectedResult("%" + subToken + "%");
                                                        //variable expected..only needs to be highlighted as a warning
                                                        if (!subToken.Contains("_manual") && exp_result == 1)
                                                        {
                                                            TreeNode blTn = tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount];
                                                            if (nameValueStatusTokenNodeText == null)
                                                            {
                                                                this.nameValueStatusTokenNodeText = new NameValueCollection();
                                                                this.nameValueStatusTokenParentText = new NameValueCollection();
                                                            }
                                                            this.nameValueStatusTokenNodeText.Add(subToken, blTn.Text);
                                                            this.nameValueStatusTokenParentText.Add(subToken, blTn.Parent.Text);
                                                            tvSections.Nodes[0].Nodes[mainCount].Nodes.Remove(blTn);

                                                            tvSections.Refresh();
                                                            // Removal shifts the following nodes left, so the
                                                            // index and count drop by one and the next node is
                                                            // visited at the same index.
                                                            subCount = subCount - 1;
                                                            subNodesCount = subNodesCount - 1;

                                                        }
                                                        if (subToken.Contains("_manual") || exp_result == 0)
                                                        {
                                                            warningCount++;
                                                            objProcessInfo_NewCheckToken("Warning", subToken);
                                                            this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount], Color.Green, 2, 2);
                                                        }
                                                    }
                                                }
                                            }
                                            else if (subToken.Contains(","))
                                            {
                                                // Each member of a comma list adds to the local
                                                // counters and to the section totals. A "-1" member
                                                // with a fixed expected value is turned into a
                                                // Warning.
                                                splitSubTokenName = subToken.Split(new char[] { ',' });
                                                int lclFailCounter = 0;
                                                int lclWarningCounter = 0;
                                                int lclCriticalWarningCounter = 0;
                                                int lclPassCounter = 0;
                                                for (int j = 0; j < splitSubTokenName.Length; j++)
                                                {
                                                    if (acvShowReport.AceDocument.Fields.ContainsKey("%" + splitSubTokenName[j] + "%"))
                                                    {
                                                        checkValue = acvShowReport.AceDocument.Fields["%" + splitSubTokenName[j] + "%"].Value;
                                                        if (checkValue.ToLower() == "fail")
                                                        {
                                                            lclFailCounter++;
                                                            failCount++;
                                                            this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount], Color.Red, 1, 1);
                                                        }
                                                        if (checkValue.ToLower() == "warning")
                                                        {
                                                            lclWarningCounter++;
                                                            warningCount++;
                                                            this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount], Color.Green, 2, 2);
                                                        }
                                                        if (checkValue.ToLower() == "critical warning")
                                                        {
                                                            lclCriticalWarningCounter++;
                                                            criticalWarningCount++;
                                                            this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount], Color.Green, 4, 4);
                                                        }
                                                        if (checkValue.ToLower() == "pass")
                                                        {
                                                            lclPassCounter++;
                                                        }
                                                        //only one expected result field of a subtoken is blank,it should be highlighted as a warning
                                                        if (checkValue.ToLower() == "-1")
                                                        {
                                                            exp_result = this.GetExpectedResult("%" + splitSubTokenName[j] + "%");
                                                            if (exp_result == 0)
                                                            {
                                                                lclWarningCounter++;
                                                                warningCount++;
                                                                objProcessInfo_NewCheckToken("Warning", splitSubTokenName[j]);
                                                                this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount], Color.Green, 2, 2);
                                                            }
                                                        }
                                                    }
                                                }
                                                // Precedence for the node is fail, then critical
                                                // warning, then warning, then pass. With none of
                                                // these the node is removed and remembered under the
                                                // whole comma list, for example "a_status,b_status".
                                                if (lclFailCounter > 0)
                                                {

                                                    this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount], Color.Red, 1, 1);
                                                }
                                                else if (lclCriticalWarningCounter > 0)
                                                {
                                                    this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount], Color.Green, 4, 4);
                                                }
                                                else if (lclWarningCounter > 0)
                                                {
                                                    this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount], Color.Green, 2, 2);
                                                }
                                                else if (lclPassCounter > 0)
                                                {
                                                    this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount], Color.Green, 0, 0);
                                                }

                                                //this expresses there exists no single validation associated with the subsection means it is based on expected results by the user
                                                //added here to the total first and then removing it from the list.
                                                else
                                                {
                                                    TreeNode delTn = tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount];
                                                    if (nameValueStatusTokenNodeText == null)
                                                    {
                                                        this.nameValueStatusTokenNodeText = new NameValueCollection();
                                                        this.nameValueStatusTokenParentText = new NameValueCollection();
                                                        
                                                    }
                                                    this.nameValueStatusTokenNodeText.Add(subToken, delTn.Text);
                                                    this.nameValueStatusTokenParentText.Add(subToken, delTn.Parent.Text);
                                                    tvSections.Nodes[0].Nodes[mainCount].Nodes.Remove(delTn);
                                                    tvSections.Refresh();
                                                    subCount = subCount - 1;
                                                    subNodesCount = subNodesCount - 1;
                                                }
                                            }

                                        }
                                        else
                                        {
                                            // Remove the tree node that has no associated validation
                                            TreeNode lblTn = tvSections.Nodes[0].Nodes[mainCount].Nodes[subCount];
                                            // A child with no status entry is removed without
                                            // being remembered, so it does not come back in later
                                            // passes.
                                            tvSections.Nodes[0].Nodes[mainCount].Nodes.Remove(lblTn);
                                            tvSections.Refresh();
                                            subCount = subCount - 1;
                                            subNodesCount = subNodesCount - 1;
                                        }


                                    }
                                    catch (Exception ex)
                                    {
                                        Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method UpdateTreeNodeColor, while getting fail count." + ex.Message);
                                        ExceptionHandler.Publish(ex);
                                    }
                                }
                                try
                                {
                                    // Section roll-up with the same precedence, written to the
                                    // section's status token by replacing "header" with "sta";
                                    // "os_header" with one failing child sets "os_sta" to "Fail"
                                    // and the section red.
                                    if (failCount > 0)
                                    {
                                        fullPath = this.RemoveSpecialChars(tvSections.Nodes[0].Nodes[mainCount].FullPath);
                                        token = xmlDocTree.SelectSingleNode(fullPath.Replace("\\", "/")).Attributes["token"].Value;
                                        objProcessInfo_NewCheckToken("Fail", token.Replace("header", "sta"));

                                        this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount], Color.Red, 1, 1);
                                    }
                                    else if (criticalWarningCount > 0)
                                    {
                                        fullPath = this.RemoveSpecialChars(tvSections.Nodes[0].Nodes[mainCount].FullPath);
                                        token = xmlDocTree.SelectSingleNode(fullPath.Replace("\\", "/")).Attributes["token"].Value;
                                        objProcessInfo_NewCheckToken("Critical Warning", token.Replace("header", "sta"));
                                        this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount], Color.Green, 4, 4);
                                    }
                                    else if (warningCount > 0)
                                    {
                                        fullPath = this.RemoveSpecialChars(tvSections.Nodes[0].Nodes[mainCount].FullPath);
                                        token = xmlDocTree.SelectSingleNode(fullPath.Replace("\\", "/")).Attributes["token"].Value;
                                        objProcessInfo_NewCheckToken("Warning", token.Replace("header", "sta"));
                                        this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount], Color.Green, 2, 2);
                                    }
                                    else
                                    {
                                        fullPath = this.RemoveSpecialChars(tvSections.Nodes[0].Nodes[mainCount].FullPath);
                                        token = xmlDocTree.SelectSingleNode(fullPath.Replace("\\", "/")).Attributes["token"].Value;
                                        objProcessInfo_NewCheckToken("Pass", token.Replace("header", "sta"));
                                        this.SetNodeColor(tvSections.Nodes[0].Nodes[mainCount], Color.Green, 0, 0);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method UpdateTreeNodeColor, while setting pass/fail color." + ex.Message);
                                    ExceptionHandler.Publish(ex);
                                }

                            }
                        }
                    }
                }
            }
            #endregion

        }
        /// <summary>
        /// Foreground colour and both image indices always change together, so a selected node
        /// shows the same icon as an unselected one.
        /// </summary>
        private void SetNodeColor(TreeNode node, Color color, int selectedImageIndex, int imageIndex)
        {
            node.ForeColor = color;
            node.SelectedImageIndex = selectedImageIndex;
            node.ImageIndex = imageIndex;
        }


        /// <summary>
        /// Strips ".", "(", ")" and spaces so tree text matches XML element names; "Disk Space (C)"
        /// becomes "DiskSpaceC". A null or empty input gives an empty string, and null is returned
        /// only on an error.
        /// </summary>
        private string RemoveSpecialChars(string str)
        {
            try
            {

                StringBuilder sb = new StringBuilder();
                sb.Append(str);
                if (!String.IsNullOrEmpty(str))
                {
                    sb = sb.Replace(".", "");
                    sb.Replace("(", "");
                    sb.Replace(")", "");
                    sb.Replace(" ", "");
                }
                return sb.ToString();
             }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method RemoveSpecialChars, while removing special chars." + ex.Message);
                ExceptionHandler.Publish(ex);
                return null;
            }
        }


        /// <summary>
        /// Entry point for report generation, called from Load. A remote target must pass
        /// IsAuthorised first; otherwise the user is warned unless silent and the form is marked
        /// for disposal and closed. Outside silent mode ReportGeneration is started through a
        /// thread-pool delegate, which hands the work back to the UI thread. In silent mode it runs
        /// directly.
        /// </summary>
        public void Initialize()
        {
            try
            {

                // A temporary ProcessInfo serves only the access check; ReportGeneration builds
                // the one the rest of the form uses.
                ProcessInfo objTmpInfo = new ProcessInfo();
                objTmpInfo.SetOSVersion(lgn_ProductOSVersion);
                objTmpInfo.SetOSVersionCode(lgn_ProductOSVersion);
                objTmpInfo.IsProductOSSupported = lgn_IsProductOSSupported;
                objTmpInfo.Arguments = _arguments;
                if (!lgn_IsLocal && !objTmpInfo.IsAuthorised(lgn_UserName, lgn_UserPswd, lgn_HostName, lgn_MachineName))
                {
                    if (!lgn_IsSilentModeOn)
                    {
                        MessageBox.Show(objRM.GetString("msgTargetSysNotAccess", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    m_CloseShowReport = true;
                    this.Close();
                }
                else
                {
                    if (!lgn_IsSilentModeOn)
                    {
                        DlgtCloseProcessMsgForm statObj;
                        //Call the delegate FillTestReport.
                        statObj = new DlgtCloseProcessMsgForm(ReportGeneration);
                        statObj.BeginInvoke(null, null);
                    }
                    else
                    {
                        this.ReportGeneration();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: While getting Namevalue collection for local system. " + ex.Message);
                if (!lgn_IsSilentModeOn)
                {
                    MessageBox.Show(objRM.GetString("msgTargetSysNotAccess", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }


        /// <summary>
        /// Builds an ExecutionResult with one message per "_status" field. Each message carries the
        /// status value, corrective-action display and popup texts, the check's actual value and
        /// its expected value. Fail and warning statuses of checks named by CompatibilityCheck are
        /// also counted. Errors are traced and published, and the result built so far is returned.
        /// </summary>
        public ExecutionResult GetExecutionResult()
        {
            string currentField = null;
            string expectedValue = null;
            string value = null;
            string correctiveActionId = null;
            string resultMessage = null;
            string correctiveActionMessage = null;
            string[] parameters = new string[3];
            XmlDocument xmlDoc = null;
            XmlNode correctiveActionNode = null;
            NameValueCollection expectedFieldTokens = null;
            NameValueCollection correctiveActions = null;
            ExecutionResult retVal = new ExecutionResult(this.lgn_SelectedProduct, this.lgn_CheckTypeValue);
			ResourceManager objRM = new System.Resources.ResourceManager("Agilent.Instrumentation.ProcessChecks.SitePrepResource", Assembly.GetExecutingAssembly());
            try
            {
                string correctiveActionsXmlPath;
				
                // The product's own corrective-actions XML wins; otherwise the CorrectiveActions
                // setting inside the Help folder is used. A missing file leaves xmlDoc null, and
                // messages are then added without texts.
                if (String.IsNullOrEmpty(lgn_CorrectiveActionsXmlPath))
                {
                    correctiveActionsXmlPath = Path.Combine(helpFolderPath,ConfigurationManager.AppSettings["CorrectiveActions"]);
                }
                else
                {
                    correctiveActionsXmlPath = lgn_CorrectiveActionsXmlPath;
                }
                expectedFieldTokens = objProcessInfo.GetExpectedFieldToken();
                correctiveActions = objProcessInfo.GetCorrectiveActionID();
                if (File.Exists(correctiveActionsXmlPath))
                {
                    xmlDoc = new XmlDocument();
                    xmlDoc.Load(correctiveActionsXmlPath);
                }
                
                // These three argument values are passed with every message; a missing key gives
                // null.
                parameters[0] = _arguments.ContainsKey("gwname") ? _arguments["gwname"] : null;
                parameters[1] = _arguments.ContainsKey("apmport") ? _arguments["apmport"] : null;
                parameters[2] = _arguments.ContainsKey("dsportstart") ? _arguments["dsportstart"] : null;

                List<string> status = null;
                retVal.NonCompatibilityCount = 0;
                retVal.PartialCompatibilityCount = 0;
                // CompatibilityCheck lists the check names whose fail or warning results count
                // toward the two compatibility totals.
                objLoginForm = new LoginForm(true);
                status = objLoginForm.CompatibilityCheck(lgn_ProductConfigPath);
                string fieldName = null;
                string fieldCheckValue = null;


                foreach (KeyValuePair<string, ACEDocument.ACEField> field in acvShowReport.AceDocument.Fields)
                {
                    currentField = field.Value.Name;
                    expectedValue = null;
                    correctiveActionId = null;
                    resultMessage = null;
                    correctiveActionMessage = null;
                    fieldName = null;
                    fieldCheckValue = null;
                    // "%disk_status%" gives the base name "disk", from which the "%disk_nam%",
                    // "%disk_exp_result%" and "%disk%" fields are looked up.
                    if (currentField.EndsWith("_status%"))
                    {
                        currentField = currentField.Replace("_status", String.Empty);
                        currentField = currentField.Replace("%", String.Empty);
                        if (acvShowReport.AceDocument.Fields.ContainsKey("%" + currentField + "_nam%"))
                        {
                            fieldName = acvShowReport.AceDocument.Fields["%" + currentField + "_nam%"].Text;
                        }

                        if (acvShowReport.AceDocument.Fields.ContainsKey("%" + currentField + "_exp_result%"))
                        {
                            expectedValue = acvShowReport.AceDocument.Fields["%" + currentField + "_exp_result%"].Text;
                        }
                        // The corrective action id belongs to the key whose expected token equals
                        // "<base>_exp_result"; if several match, the last one wins.
                        if (correctiveActions != null)
                        {
                            foreach (string key in expectedFieldTokens.AllKeys)
                            {
                                if (expectedFieldTokens[key] == currentField + "_exp_result")
                                {
                                    correctiveActionId = correctiveActions[key];
                                }
                            }
                        }
                        if (acvShowReport.AceDocument.Fields.ContainsKey("%" + currentField + "%"))
                        {
                            // An actual value of "-1" is reported as null rather than as text.
                            if (acvShowReport.AceDocument.Fields["%" + currentField + "%"].Value != "-1")
                            {
                                fieldCheckValue = acvShowReport.AceDocument.Fields["%" + currentField + "%"].Text;
                            }
                        }

                        value = field.Value.Value;
                        correctiveActionNode = null;
                        if (xmlDoc != null)
                        {
                            // The XML entry is found by CorrectiveAction id equal to the base
                            // name, then narrowed to the child matching the status text.
                            correctiveActionNode = xmlDoc.SelectSingleNode("CorrectiveActions/CorrectiveAction[@id='" + currentField + "']");
                            correctiveActionNode = this.GetCorrectiveActionNode(value, correctiveActionNode);
                        }

                        if (correctiveActionNode != null)
                        {
                            resultMessage = string.Empty;
                            correctiveActionMessage = string.Empty;
                            // With an id, DisplayText and PopupText children with that id supply
                            // the texts. Missing ones leave empty strings, not null.
                            if (!String.IsNullOrEmpty(correctiveActionId))
                            {
                                if (correctiveActionNode.SelectSingleNode("DisplayText[@id='" + correctiveActionId + "']") != null)
                                {
                                    resultMessage = correctiveActionNode.SelectSingleNode("DisplayText[@id='" + correctiveActionId + "']").InnerText;
                                }

                                if (correctiveActionNode.SelectSingleNode("PopupText[@id='" + correctiveActionId + "']") != null)
                                {
                                    correctiveActionMessage = correctiveActionNode.SelectSingleNode("PopupText[@id='" + correctiveActionId + "']").InnerText;
                                }
                            }
                            else
                            {
                                // Without an id, the last DisplayText and PopupText children that
                                // have no attributes are used.
                                foreach (XmlNode node in correctiveActionNode.SelectNodes("DisplayText"))
                                {
                                    if (node.Attributes.Count == 0)
                                    {
                                        resultMessage = node.InnerText;
                                    }
                                }
                                foreach (XmlNode node in correctiveActionNode.SelectNodes("PopupText"))
                                {
                                    if (node.Attributes.Count == 0)
                                    {
                                        correctiveActionMessage = node.InnerText;
                                    }
                                }
                            }
                        }

                        retVal.AddMessage(value, resultMessage, correctiveActionMessage, fieldCheckValue, expectedValue, parameters);
                        // Counts compare with the exact localized fail and warning texts, so only
                        // a value equal to that text counts.
                        if (status != null && status.Contains(currentField))
                        {
                            if (value == objRM.GetString("statusFail", Thread.CurrentThread.CurrentUICulture))
                            {
                                retVal.NonCompatibilityCount += 1;
                            }
                            if (value == objRM.GetString("statusWarning", Thread.CurrentThread.CurrentUICulture))
                            {
                                retVal.PartialCompatibilityCount += 1;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method GetExecutionResult." + ex.Message);
                ExceptionHandler.Publish(ex);
            }
            return retVal;
        }

        /// <summary>
        /// Picks the message child of a CorrectiveAction element for a status, ignoring case.
        /// "Pass" gives PassMessage, and the localized fail, warning and critical-warning texts
        /// give ErrorMessage, WarningMessage and CriticalWarningMessage. "-1" gives
        /// ReportOnlyMessage. An unknown status, a null parent or an error returns null.
        /// </summary>
        private XmlNode GetCorrectiveActionNode(string status, XmlNode parentNode)
        {
            XmlNode correctiveActionNode = null;
            try
            {
                if (parentNode != null)
                {
                    string pass = "Pass";
                    string fail = objRM.GetString("statusFail", Thread.CurrentThread.CurrentCulture);
                    string warning = objRM.GetString("statusWarning", Thread.CurrentThread.CurrentCulture);
                    string criticalWarning = objRM.GetString("statusCriticalWarning", Thread.CurrentThread.CurrentCulture);
                    string reportOnly = "-1";
                    if (String.Equals(status.ToLower(), pass.ToLower()))
                    {
                        correctiveActionNode = parentNode.SelectSingleNode("PassMessage");
                    }
                    else if (String.Equals(status.ToLower(), fail.ToLower()))
                    {
                        correctiveActionNode = parentNode.SelectSingleNode("ErrorMessage");
                    }
                    else if (String.Equals(status.ToLower(), warning.ToLower()))
                    {
                        correctiveActionNode = parentNode.SelectSingleNode("WarningMessage");
                    }
                    else if (String.Equals(status.ToLower(), criticalWarning.ToLower()))
                    {
                        correctiveActionNode = parentNode.SelectSingleNode("CriticalWarningMessage");
                    }
                    else if (String.Equals(status.ToLower(), reportOnly.ToLower()))
                    {
                        correctiveActionNode = parentNode.SelectSingleNode("ReportOnlyMessage");
                    }
                }
            }
            catch
            {
                Trace.WriteLine("Exception in function GetCorrectiveActionNode");

            }
            return correctiveActionNode;
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposal goes ahead only after m_CloseShowReport has been set. Otherwise this
            // override releases neither the components nor the base form.
            if (ShowReport_FormClose())
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Image keys set here fix the indices used across the tree code: 0 images.jpeg (pass), 1
        /// crossimages.jpeg (fail), 2 warning.ico, 3 grayicon.jpg, 4 criticalwarning.jpg. Load and
        /// the tree's AfterSelect and NodeMouseClick handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowReport));
            Agilent.MVC.ACEViewer.ACEDocument aceDocument1 = new Agilent.MVC.ACEViewer.ACEDocument();
            this.tvSections = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel4 = new System.Windows.Forms.Panel();
            this.lblCorrectiveAction = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.acvShowReport = new Agilent.MVC.ACEViewer.ACEViewer();
            this.panel4.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvSections
            // 
            resources.ApplyResources(this.tvSections, "tvSections");
            this.tvSections.ImageList = this.imageList1;
            this.tvSections.Name = "tvSections";
            this.tvSections.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSections_AfterSelect);
            this.tvSections.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvSections_NodeMouseClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "images.jpeg");
            this.imageList1.Images.SetKeyName(1, "crossimages.jpeg");
            this.imageList1.Images.SetKeyName(2, "warning.ico");
            this.imageList1.Images.SetKeyName(3, "grayicon.jpg");
            this.imageList1.Images.SetKeyName(4, "criticalwarning.jpg");
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel4.Controls.Add(this.lblCorrectiveAction);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // lblCorrectiveAction
            // 
            resources.ApplyResources(this.lblCorrectiveAction, "lblCorrectiveAction");
            this.lblCorrectiveAction.Name = "lblCorrectiveAction";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.statusStrip1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.splitContainer2, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripStatusLabel1.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.tvSections);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.acvShowReport);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel3);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // acvShowReport
            // 
            aceDocument1.CurrentFieldAppearance = null;
            aceDocument1.Key = null;
            aceDocument1.WriteImagesToPDF = false;
            this.acvShowReport.AceDocument = aceDocument1;
            resources.ApplyResources(this.acvShowReport, "acvShowReport");
            this.acvShowReport.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.acvShowReport.Editable = true;
            this.acvShowReport.Name = "acvShowReport";
            this.acvShowReport.ShowUnlock = false;
            this.acvShowReport.ShowValidationToolbar = false;
            // 
            // ShowReport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ShowReport";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.ShowReport_Load);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
