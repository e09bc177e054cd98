/*
 * Runs a login window that picks a product or a configuration of products, collects local or
 * remote machine details, and starts the checks in a MainForm. The constructor chooses CFG mode
 * (.cfg files that each list several product XML files) or XML mode (one product XML file per
 * entry). Load then fills the selection combo box from the ProductChecks folder two levels above
 * the application base directory. Changing the selection rebuilds a table of products whose
 * supported-OS list lacks this machine's OS version, each row with its own OS combo box, and
 * resizes the form around that table. The checks button runs SetMembers, which validates input,
 * reads the chosen OS versions back from the table, builds an ExecutionUnit with a PDF report name
 * and hands it to a shown MainForm; this form stays disabled until MainForm raises EnableControls.
 * ProcessChecks takes a caller-built unit and drives MainForm's Initialize, StartFillingReport and
 * SaveSiteprepReport in turn without calling Show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Windows.Forms;
using System.Collections;
using ProcessChecks.CustomWinForms;
using System.Resources;
using System.Threading;
using System.Xml;
using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;
using System.Collections.Specialized;
using Infragistics.Win.Misc;
using System.Text.RegularExpressions;
namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// Summary description for LoginForm.
    /// </summary>
    public class LoginForm : System.Windows.Forms.Form
    {
        #region " Private Constants "
        /// <summary>
        /// Only ExecuteWMIQuery consults this switch, and only for its error trace; every other
        /// Trace.WriteLine in the class writes unconditionally.
        /// </summary>
        private static TraceSwitch traceSwitch = new TraceSwitch("LoginForm", "Switch for SitePrep LoginForm Trace");
        #endregion


        #region " Private Members "
        string m_SelectedProduct;
        string m_ProductConfigPath;
        string m_HostName;
        string m_UserName;
        string m_UserPswd;
        string m_MachineName;
        string m_CheckType;
        /// <summary>
        /// Every user-visible string is looked up through this manager with the current UI culture,
        /// so it must exist before ShowStartUpMessage runs in the constructor.
        /// </summary>
        ResourceManager objRM;
        /// <summary>
        /// Filled only in CFG mode, from the selected configuration's "reportpath" parameter. In
        /// XML mode it stays empty, so Path.Combine in PreparePDFReportName yields a name relative
        /// to the working directory.
        /// </summary>
        private string m_reportsavepath = string.Empty;
        private string m_reportname = string.Empty;
        /// <summary>
        /// Suppresses message boxes only; a failed validation still returns early or clears
        /// isValidationSuccessful exactly as in interactive use.
        /// </summary>
        private bool m_isSilentModeOn;
        /// <summary>
        /// Rebuilt on every PreparePDFReportName call from the current m_MachineName and today's
        /// date, so it must not be read before that call.
        /// </summary>
        private string nameformat = string.Empty;
        private string helpFolderPath = string.Empty;
        /// <summary>
        /// Created in the constructor, and the Arguments setter ignores null, so this dictionary is
        /// never null after construction.
        /// </summary>
        private Dictionary<string, string> _arguments;
        #endregion

        #region " Public Members "
        public Dictionary<string, string> Arguments
        {
            get { return _arguments; }
            set
            {
                if (value != null)
                {
                    _arguments = value;
                }
            }
        }
        public bool IsLocal
        {
            get { return m_IsLocal; }
            set { m_IsLocal = value; }
        }
        public string SelectedProduct
        {
            get { return m_SelectedProduct; }
            set { m_SelectedProduct = value; }
        }
        public string CheckTypeValue
        {
            get { return m_CheckType; }
            set { m_CheckType = value; }
        }
        public string ProductConfigPath
        {
            get { return m_ProductConfigPath; }
            set { m_ProductConfigPath = value; }
        }
        public string HostName
        {
            get { return m_HostName; }
            set { m_HostName = value; }
        }
        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }
        public string UserPswd
        {
            get { return m_UserPswd; }
            set { m_UserPswd = value; }
        }
        public string MachineName
        {
            get { return m_MachineName; }
            set { m_MachineName = value; }
        }
        public bool IsSilentModeOn
        {
            get { return m_isSilentModeOn; }
            set { m_isSilentModeOn = value; }
        }
        public bool IsProductOSSupported
        {
            get { return m_isProductOSSupported; }
            set { m_isProductOSSupported = value; }
        }
        public string ProductOSVersion
        {
            get { return m_ProductOSVersion; }
            set { m_ProductOSVersion = value; }
        }
        public string MachineOSVersion
        {
            get { return m_machineOSversion; }
            set { m_machineOSversion = value; }
        }
        public string MachineOSName
        {
            get { return m_machineOSname; }
            set { m_machineOSname = value; }
        }
        #endregion
        #region " Public Enumerations "
        public enum EXECUTION_MODE
        {
            CFG,
            XML
        }
        #endregion

        /// <summary>
        /// Starts at CFG, the enum's first member, until ShowStartUpMessage or SetExecutionMode
        /// assigns it; Load and every later method branch on this value.
        /// </summary>
        private LoginForm.EXECUTION_MODE m_executionMode;
        public LoginForm.EXECUTION_MODE ExecutionMode
        {
            get
            {
                return m_executionMode;
            }
        }
        /// <summary>
        /// Defaults to local and is rewritten by SetMembers on each run: false for the remote radio
        /// button, true for the local one.
        /// </summary>
        bool m_IsLocal = true;
        /// <summary>
        /// Built by SetMembers just before MainForm is created and passed to it; nothing else in
        /// this class reads it.
        /// </summary>
        private ExecutionUnit executionUnit;
        bool m_isProductOSSupported;
        string m_ProductOSVersion;
        string m_machineOSversion;
        string m_machineOSname;
        /// <summary>
        /// These three hold the designer's original group box height, form height and button Y
        /// position. AdjustFormControl always measures from these originals, so repeated calls do
        /// not add up.
        /// </summary>
        int UnSupportedOsGroupBoxHeight;
        int FormHeight;
        int OKButtonlocationY;

        #region " Constructor "

        /// <summary>
        /// The order matters: strings must load before the startup prompt, the mode must be set
        /// before Load fills the list, and the original sizes must be captured before
        /// AdjustFormControl changes them.
        /// </summary>
        public LoginForm(bool hideStartUpMessage)
        {
            objRM = new ResourceManager("Agilent.Instrumentation.ProcessChecks.SitePrepResource", System.Reflection.Assembly.GetExecutingAssembly());
            // Runs before InitializeComponent, so the prompt appears before any control exists;
            // the mode it sets is read later when Load fires.
            ShowStartUpMessage(hideStartUpMessage);
            InitializeComponent();
            // Setting Checked raises rdbLocal_CheckedChanged when the value changes, which
            // disables and clears the remote credential fields.
            rdbLocal.Checked = true;
            _arguments = new Dictionary<string, string>();
            ProcessInfo pInfo = new ProcessInfo();
            pInfo.GetOSName();
            m_machineOSversion = pInfo.OSVersionCode;
            m_machineOSname = pInfo.OSName.Trim();

            // Captured before AdjustFormControl runs; AdjustFormControl may shrink these very
            // controls when the box is hidden.
            UnSupportedOsGroupBoxHeight = unSupportedOsGroupBox.Height;
            FormHeight = this.Height;
            OKButtonlocationY = this.btnPerformChecks.Location.Y;

            // Lays the form out for the group box's current visibility. When the box is hidden
            // this also moves the buttons up and shrinks the form.
            AdjustFormControl();
            // BaseDirectory normally ends in a separator, so the first GetParent returns the base
            // folder itself and the second returns its parent. For example, a base of C:\App\bin\
            // gives C:\App\Help.
            helpFolderPath = Path.Combine(Directory.GetParent(
                    Directory.GetParent(System.AppDomain.CurrentDomain.BaseDirectory).FullName).FullName, "Help");
            
        }

        /// <summary>
        /// Sets m_executionMode, prompting the user only when the ProductChecks folder holds at
        /// least one .cfg file. If that folder does not exist, GetFiles throws out of the
        /// constructor.
        /// </summary>
        private void ShowStartUpMessage(bool hideStartUpMessage)
         {
             string filePath = Path.Combine(Directory.GetParent(
                        Directory.GetParent(System.AppDomain.CurrentDomain.BaseDirectory).FullName).FullName, "ProductChecks"); 
         
           // A caller that hides the message gets XML mode without being asked, whether or not
           // .cfg files exist.
           if (hideStartUpMessage)
            {                
                m_executionMode = EXECUTION_MODE.XML;
            }
            else
            {
                if (Directory.GetFiles(filePath, "*.cfg").Length > 0)
                {
                    string caption = objRM.GetString("msgStartUpTitle", Thread.CurrentThread.CurrentUICulture);
                    string message = objRM.GetString("msgStartUpText", Thread.CurrentThread.CurrentUICulture);

                    DialogResult dialogResult = MessageBox.Show(message, caption, MessageBoxButtons.YesNo);
                    // Answering No selects XML mode, which lists individual product XML files
                    // instead of configurations.
                    if (dialogResult == DialogResult.No)
                    {
                        m_executionMode = EXECUTION_MODE.XML;
                    }
                    else if (dialogResult == DialogResult.No)
                    {
                        m_executionMode = EXECUTION_MODE.CFG;
                        
                    }
                }
                else
                {
                    // With no .cfg file present there is nothing to offer in CFG mode, so XML mode
                    // is chosen.
                    m_executionMode = EXECUTION_MODE.XML;
                }
            
            }
         

         }
        /// <summary>
        /// Always returns true. The new mode only affects which list is shown if this is called
        /// before the form's Load event fires.
        /// </summary>
        public bool SetExecutionMode(EXECUTION_MODE exMode)
        {
            this.m_executionMode = exMode;
            return true;
        }

        #endregion

        #region " Events for Login "

        /// <summary>
        /// Switching to local disables all four remote fields and clears the user name and
        /// password. Host and machine text is left in place but is not read in local mode.
        /// </summary>
        private void rdbLocal_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.rdbLocal.Checked)
            {
                this.txtUserName.Enabled = false;
                this.txtUserPswd.Enabled = false;
                this.txtMCName.Enabled = false;
                this.txtHostName.Enabled = false;

                //to make txtetxt blank in the case when rdblocal is unchecked by mistake..
                this.txtUserName.Text = "";
                this.txtUserPswd.Text = "";
            }
        }

        /// <summary>
        /// Switching to remote enables the fields and prefills domain and user from the local WMI
        /// query; the machine name is left for the user to type.
        /// </summary>
        private void rdbRemote_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.rdbRemote.Checked)
            {
                this.txtUserName.Enabled = true;
                this.txtUserPswd.Enabled = true;
                this.txtMCName.Enabled = true;
                this.txtHostName.Enabled = true;
                // The array is domain, user, machine. A slot the WMI query could not fill is null
                // or empty, and that value goes straight into the text box.
                string[] userDetails = GetFullDomainAndUserName();
                this.txtHostName.Text = userDetails[0];
                this.txtUserName.Text = userDetails[1];
            }
        }

        /// <summary>
        /// The list that is filled depends on m_executionMode, which is fixed by the time Load runs
        /// unless SetExecutionMode was called first.
        /// </summary>
        private void LoginForm_Load(object sender, System.EventArgs e)
        {
            if (m_executionMode == EXECUTION_MODE.XML)
            {
                PopulateSupportedProducts();
            }
            else if (m_executionMode == EXECUTION_MODE.CFG)
            {
                PopulateConfigFileList();
            }
            // The resource text is a format pattern whose {0} receives the trimmed OS name read in
            // the constructor.
            this.lblUnsuppoertedProduct.Text = string.Format(objRM.GetString("msgUnsupportedProduct", Thread.CurrentThread.CurrentUICulture), m_machineOSname);
            this.lblProductName.Text = objRM.GetString("msgProductName", Thread.CurrentThread.CurrentUICulture);
            this.lblSupportedOS.Text = objRM.GetString("msgSupportedOS", Thread.CurrentThread.CurrentUICulture);
        }
        /// <summary>
        /// All validation and the launch of MainForm happen in SetMembers; this click handler adds
        /// nothing else.
        /// </summary>
        private void btnPerformChecks_Click(object sender, System.EventArgs e)
        {
            SetMembers();
        }

        private void ddlCheckType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Disposing the form closes it and releases its controls without running any checks.
        /// </summary>
        private void btncancel_Click(object sender, System.EventArgs e)
        {
            this.Dispose();
        }
        #endregion
        #region " Methods "
        /// <summary>
        /// Rebuilds the unsupported-OS table for the new selection, then resizes the form. In CFG
        /// mode it also picks up report settings and checks that every included product file
        /// exists.
        /// </summary>
        private void ddlSelectSoftware_SelectedIndexChanged(object sender, EventArgs e)
        {
            Product prd = null;
            
            string missingProductFiles = string.Empty;
          

            // Clears rows left by the previous selection, so the table only ever reflects the
            // current item.
            RemoveAllRows();
            // Any selected item whose text contains the localized placeholder text, compared
            // without case, counts as no selection and just hides the box.
            if (ddlSelectSoftware.Items.Count > 0 && !ddlSelectSoftware.SelectedItem.ToString().ToLower().Contains(objRM.GetString("itemProductSelect", Thread.CurrentThread.CurrentUICulture).ToLower()))
            {

                if (m_executionMode == EXECUTION_MODE.CFG)
                {
                    Configuration objConfiguration = (Configuration)this.ddlSelectSoftware.SelectedItem;
                    bool showUnsupportedOsBox = false;
                    int missingProductCount = 0;
                    // A configuration without these parameters does not keep the previous one's.
                    m_reportsavepath = string.Empty;
                    m_reportname = string.Empty;
                    // Parameter names are compared without case. If a name repeats, the last
                    // matching value wins.
                    foreach (Parameter configParameter in objConfiguration.ConfigParameters)
                    {
                        if (configParameter.Name.ToLower() == "reportpath")
                            m_reportsavepath = configParameter.Value;

                        if (configParameter.Name.ToLower() == "reportname")
                            m_reportname = configParameter.Value;
                    }
                    // Only products whose Include value is "yes", in any case, are checked here.
                    foreach (CfgProduct objCfgProduct in objConfiguration.Products)
                    {
                        if (objCfgProduct.Include.ToLower() == "yes")
                        {

                            // ValidateProductXmlPath may rewrite objCfgProduct.ProductXmlFilename
                            // to the ProductChecks folder, so the Product built next uses the
                            // resolved path.
                            if (ValidateProductXmlPath(objCfgProduct))
                            {
                                prd = new Product(objCfgProduct.ProductXmlFilename, objCfgProduct.CorrectiveActionXmlFilename);
                                if (prd.IsOSSupportedByProduct(m_machineOSversion) == false)
                                {
                                    AddRowForUnsupportedOS(prd);
                                    showUnsupportedOsBox = true;
                                }
                                btnPerformChecks.Enabled = true;


                            }
                            else
                            {
                                missingProductCount++;
                                if (string.IsNullOrEmpty(missingProductFiles))
                                {
                                    missingProductFiles = objCfgProduct.ProductXmlFilename;
                                }
                                else
                                {
                                    missingProductFiles += Environment.NewLine + objCfgProduct.ProductXmlFilename;
                                }
                            }                           
                        }
                    }

                    // A single missing file overrides everything else: the button is disabled and
                    // the box is hidden even if unsupported rows were added. For example, with
                    // three included products and one missing, the message lists that one file and
                    // the checks cannot start.
                    if (missingProductCount > 0)
                    {
                        btnPerformChecks.Enabled = false;
                        showUnsupportedOsBox = false;
                        this.DialogResult = MessageBox.Show(string.Format(objRM.GetString("msgProductXmlNotFound"), missingProductFiles), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK);
                    }
                    else
                    {
                        btnPerformChecks.Enabled = true;
                    }
                    // When the box ends up hidden, AdjustFormControl below removes the rows that
                    // were just added.
                    this.unSupportedOsGroupBox.Visible = showUnsupportedOsBox;
                }
                else if (m_executionMode == EXECUTION_MODE.XML)
                {

                    // In XML mode every item after the placeholder is a Product added by
                    // PopulateSupportedProducts.
                    prd = (Product)ddlSelectSoftware.SelectedItem;
                    if (prd.IsOSSupportedByProduct(m_machineOSversion) == false)
                    {
                        if (detailTable.RowCount > 1)
                        {
                            RemoveRow(1);
                        }
                        AddRowForUnsupportedOS(prd);
                        unSupportedOsGroupBox.Visible = true;
                    }
                    else
                    {
                        unSupportedOsGroupBox.Visible = false;
                    }
                }
            }
            else
            {
                unSupportedOsGroupBox.Visible = false;
            }

            // Must follow the visibility change, because AdjustFormControl sizes the form from
            // Visible and the current RowCount.
            AdjustFormControl();

        }

        /// <summary>
        /// Validates the form, prepares the execution unit and opens MainForm. It returns early, or
        /// skips the launch, on the first blocking error. Remote mode checks the typed fields.
        /// Local mode reads identity from WMI and, in XML mode, picks the check type and config
        /// path from the product.
        /// </summary>
        private void SetMembers()
        {
            bool isValidationSuccessful = true;
            bool unsupportedOsCheck = false;


            // Yields product name to chosen ListItem pairs for the rows currently in the table. It
            // is empty when the box is hidden, because AdjustFormControl then clears the rows.
            Dictionary<string, ListItem> osVersionNameVal = ReadRows();

            // Only the prompt entry with ID "0" blocks the run. The "-1" entry that
            // FillSupportedOS adds when no choice exists passes this test.
            foreach (KeyValuePair<string, ListItem> item in osVersionNameVal)
            {
                if (item.Value.ID == "0") //either blank or 000 is selected.
                {
                    unsupportedOsCheck = true;
                }
            }
            // Product Name not Selected
            if (ddlSelectSoftware.SelectedIndex == 0)
            {
                // Index 0 is always the placeholder inserted by the populate methods, so this
                // means no product or configuration was chosen.
                if (IsSilentModeOn == false)
                {
                    MessageBox.Show(objRM.GetString("msgSelectSoftware", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                return;
            }
            else
            {
                //UnSupported OS is displayed. User didn't select from the dropdown.
                if (!IsSilentModeOn && unSupportedOsGroupBox.Visible == true)
                {
                    // This check applies only in interactive mode; a silent run continues, and
                    // PrepareProductExecutionUnit then uses the prompt's ID as that product's OS
                    // version.
                    if (unsupportedOsCheck)
                    {
                        MessageBox.Show(objRM.GetString("msgSelectSupportedOS", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;

                    }
                }

                // The fields are copied into the members before validation, so a failed run still
                // leaves the typed values in the public properties.
                if (rdbRemote.Checked)
                {
                    m_HostName = txtHostName.Text;
                    m_UserName = txtUserName.Text;
                    m_UserPswd = txtUserPswd.Text;
                    m_MachineName = txtMCName.Text;

                    string IpAddressPattern = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";
                    Regex ipAddressRegex = new Regex(IpAddressPattern);
                    bool matchIpAddress = ipAddressRegex.IsMatch(m_MachineName);

                    // Letters, digits and hyphens only. For example, LAB-PC01 matches and lab.pc
                    // does not.
                    Regex dnsNamePatternNetBios = new Regex("^[a-zA-Z0-9-]+$");
                    bool matchNetbios = dnsNamePatternNetBios.IsMatch(m_MachineName);

                    // The host or domain must start with a letter or digit, then letters, digits,
                    // hyphens or dots. For example, lab.local matches and -lab does not.
                    Regex dnsNamePatternDns = new Regex("^[a-zA-Z0-9]+[a-zA-Z0-9-.]*$");
                    bool matchDnsHostName = dnsNamePatternDns.IsMatch(m_HostName);

                    
                    // In remote mode the product is stored by its display text and its
                    // SelectedValue, rather than through the Product object used in local mode.
                    this.m_IsLocal = false;
                    this.m_SelectedProduct = ddlSelectSoftware.Text;
                    this.m_ProductConfigPath = Convert.ToString(ddlSelectSoftware.SelectedValue);
                    // This else-if chain reports only the first failing field among user, machine,
                    // length, backslash and DNS name. The machine-pattern test below runs
                    // separately.
                    if (string.IsNullOrEmpty(m_UserName))
                    {
                        if (IsSilentModeOn == false)
                        {
                            MessageBox.Show(objRM.GetString("msgUserCred", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        txtUserName.Focus();
                        isValidationSuccessful = false;
                    }
                    else if (string.IsNullOrEmpty(m_MachineName))
                    {
                        if (IsSilentModeOn == false)
                        {
                            MessageBox.Show(objRM.GetString("msgMachineName", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        isValidationSuccessful = false;
                        // An empty machine name fails both patterns, so this flag stops a second,
                        // redundant message from the pattern test below.
                        matchNetbios = true;
                        txtMCName.Focus();
                    }

                    //Check for machinename dns or netbiosname 15 char onnly
                    else if (!string.IsNullOrEmpty(m_MachineName) && txtMCName.Text.Length > 15)
                    {
                        if (txtMCName.Text.Length > 15)
                        {
                            if (IsSilentModeOn == false)
                            {
                                MessageBox.Show(objRM.GetString("msgMcNameLimit", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        // The run stops here like the other refused fields.
                        isValidationSuccessful = false;
                        txtMCName.Focus();
                    }

                    else if (m_UserName.Contains("\\"))
                    {
                        if (IsSilentModeOn == false)
                        {
                            MessageBox.Show(objRM.GetString("msgLogonName", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        isValidationSuccessful = false;
                        txtUserName.Focus();
                    }

                    else if (!matchDnsHostName && !string.IsNullOrEmpty(m_HostName))
                    {
                        if (IsSilentModeOn == false)
                        {
                            MessageBox.Show(objRM.GetString("msgDnsName", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        isValidationSuccessful = false;
                    }
                    // Runs even when an earlier branch failed, so a bad machine name can produce a
                    // second message after, for example, the backslash message.
                    if (matchNetbios == false && matchIpAddress == false)
                    {
                        if (IsSilentModeOn == false)
                        {
                            MessageBox.Show(objRM.GetString("msgMcAndIp", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        isValidationSuccessful = false;
                    }
                }
                else if (rdbLocal.Checked)
                {
                    // Host, user and machine come from WMI here, with a cmd fallback for the user.
                    // The machine name later goes into the report file name.
                    SetUserDetails();
                    m_IsLocal = true;

                    if (m_executionMode == EXECUTION_MODE.XML)
                    {
                        Product prd = (Product)ddlSelectSoftware.SelectedItem;
                        this.m_SelectedProduct = prd.ProductName;

                        // Both flags are tested in turn, so a product that supports both check
                        // types ends with PostInstallation. If it supports neither, m_CheckType
                        // keeps whatever value it had before.
                        if (prd.SupportsPreInstallChecks == true)
                        {
                            m_CheckType = CheckType.PreInstallation;
                        }
                        if (prd.SupportsPostInstallChecks == true)
                        {
                            m_CheckType = CheckType.PostInstallation;
                        }

                        // The selected check type determines which config path the product
                        // supplies. A check type the product does not support fails validation.
                        if (m_CheckType == CheckType.PreInstallation)
                        {
                            if (prd.SupportsPreInstallChecks == true)
                            {
                                this.m_ProductConfigPath = prd.PreInstallChecksConfig;
                            }
                            else
                            {
                                isValidationSuccessful = false;
                                if (IsSilentModeOn == false)
                                {
                                    MessageBox.Show(objRM.GetString("preInstallCheckNotSupported", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }
                            }
                        }
                        if (m_CheckType == CheckType.PostInstallation)
                        {
                            if (prd.SupportsPostInstallChecks == true)
                            {
                                this.m_ProductConfigPath = prd.PostInstallChecksConfig;
                            }
                            else
                            {
                                isValidationSuccessful = false;

                                if (IsSilentModeOn == false)
                                {
                                    MessageBox.Show(objRM.GetString("postInstallCheckNotSupported", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }
                            }
                        }
                    }
                }
                if (m_isProductOSSupported == false)
                {
                    m_ProductOSVersion = m_machineOSversion;
                }
                else
                {

                    m_ProductOSVersion = m_machineOSversion;
                }

                // Nothing is built or shown unless every check above passed; the form then stays
                // open and enabled for another attempt.
                if (isValidationSuccessful == true)
                {
                    if (m_executionMode == EXECUTION_MODE.CFG)
                    {
                        // A CFG unit holds one ProductExecutionUnit per product file that exists
                        // and leaves HostName unset. The XML overload sets HostName from
                        // m_MachineName.
                        this.executionUnit = this.PrepareExecutionUnit(osVersionNameVal, (Configuration)ddlSelectSoftware.SelectedItem);
                    }
                    else if (m_executionMode == EXECUTION_MODE.XML)
                    {
                        this.executionUnit = this.PrepareExecutionUnit(osVersionNameVal, (Product)ddlSelectSoftware.SelectedItem);
                    }

                    // In local mode m_MachineName comes from SetUserDetails, so the report name
                    // carries the WMI computer name. In remote mode it is the typed machine name.
                    // XML mode has no report name of its own: it takes the default of the batch path.
                    string reportName = this.m_reportname;
                    if (m_executionMode == EXECUTION_MODE.XML && string.IsNullOrEmpty(reportName))
                    {
                        reportName = "SitePrepReportFor_" + ((Product)ddlSelectSoftware.SelectedItem).ProductName + ".pdf";
                    }
                    PreparePDFReportName(this.executionUnit, this.m_reportsavepath, reportName);

                    // MainForm receives this form and the unit. Subscribing to EnableControls
                    // before Show lets MainForm re-enable this form when it is done.
                    MainForm main = new MainForm(this, this.executionUnit);
                    main.EnableControls += new MainForm.EEnableLoginControls(this.showReport_EnableLogin);
                    // Disabling the whole form keeps the user from starting a second run while
                    // MainForm is open.
                    DisableControlsOnProgress();
                    main.Show();
                }
            }
        }
        /// <summary>
        /// Builds one ProductExecutionUnit for each product file that is found, in configuration
        /// order. Each product's OS version is looked up by product name in osVersionNameVal.
        /// </summary>
        public ExecutionUnit PrepareExecutionUnit(Dictionary<string, ListItem> osVersionNameVal, Configuration config)
        {
            ExecutionUnit exUnit = new ExecutionUnit();            
            foreach (CfgProduct cfgProduct in config.Products)
            {
                // Also rewrites a missing path to the ProductChecks folder, which the Product
                // constructor below depends on.
                if (ValidateProductXmlPath(cfgProduct))
                {
                    Product prod = new Product(cfgProduct.ProductXmlFilename,cfgProduct.CorrectiveActionXmlFilename);                    
                    ProductExecutionUnit prExecUnit = PrepareProductExecutionUnit(osVersionNameVal, prod);
                    exUnit.ExecutionUnitList.Add(prExecUnit);
                }
            }
            return exUnit;
        }

        

        /// <summary>
        /// Wraps a single product in a unit and records the target machine as the unit's host.
        /// </summary>
        public ExecutionUnit PrepareExecutionUnit(Dictionary<string, ListItem> osVersionNameVal, Product prd)
        {
            ExecutionUnit exUnit = new ExecutionUnit();
            exUnit.HostName = this.m_MachineName;
            ProductExecutionUnit prExecUnit = PrepareProductExecutionUnit(osVersionNameVal, prd);
            exUnit.ExecutionUnitList.Add(prExecUnit);
            return exUnit;
        }

        /// <summary>
        /// Sets exUnit.PDFReportName by replacing ".pdf" in the given name with a machine-and-date
        /// suffix. A name that contains a path separator is used as a full path. Any other name is
        /// joined to reportpath. reportname must not be null.
        /// </summary>
        public void PreparePDFReportName(ExecutionUnit exUnit, string reportpath, string reportname)
        {
            // For example, with machine LAB01 and report name Site.pdf in C:\Reports, the result
            // is C:\Reports\Site-LAB01-<ddMMMyyyy>.pdf. The replace is case-sensitive, so a name
            // ending in .PDF gets no suffix.
            nameformat = "-" + m_MachineName + "-" + DateTime.Today.ToString("ddMMMyyyy") + ".pdf";
            // A name holding a separator is treated as a full path, and reportpath is ignored.
            if (reportname.Contains(@"\") || reportname.Contains(@"/"))
            {
                FileInfo reportinfo = new FileInfo(reportname);
                // When that directory does not exist, PDFReportName is left as it was and gets no
                // suffix.
                if (reportinfo.Directory.Exists)
                {
                    exUnit.PDFReportName = reportinfo.FullName.Replace(@".pdf", nameformat);
                }
            }
            else
            {
                // With an empty reportpath, Path.Combine returns the name alone, so the file is
                // relative to the working directory.
                exUnit.PDFReportName = Path.Combine(reportpath, reportname.Replace(@".pdf", nameformat));
            }
        }

        /// <summary>
        /// Uses the OS version the user picked for this product in the unsupported-OS table. A
        /// product without a row falls back to the machine's own version code.
        /// </summary>
        private ProductExecutionUnit PrepareProductExecutionUnit(Dictionary<string, ListItem> osVersionNameVal, Product prd)
        {
            string productOSVersion;
            // Keys are the label texts that ReadRows collected, so a product name must match its
            // row label exactly, with case.
            if (osVersionNameVal != null && osVersionNameVal.ContainsKey(prd.ProductName))
            {
                productOSVersion = osVersionNameVal[prd.ProductName].ID.ToString();
            }
            else
            {
                productOSVersion = m_machineOSversion;
            }
               
            return new ProductExecutionUnit(prd, productOSVersion);
        }

        /// <summary>
        /// Fills host, user and machine from WMI. When WMI gives no user name, it reads the
        /// USERNAME environment variable through a cmd child process.
        /// </summary>
        private void SetUserDetails()
        {
            string[] userDetails = GetFullDomainAndUserName();
            this.m_HostName = userDetails[0];
            this.m_UserName = userDetails[1];
            this.m_MachineName = userDetails[2];

            //If UserName is null with GetFullDomainAndUserName() function internally then try in different way.
            if (string.IsNullOrEmpty(this.m_UserName))
            {
                //'ProcessStartInfo' is used to run command or any batch file
                ProcessStartInfo info = new ProcessStartInfo("cmd", "/c set username");
                // Redirecting output requires UseShellExecute to be false; CreateNoWindow keeps a
                // console from flashing up.
                info.RedirectStandardOutput = true;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;

                Process proc = new Process();
                proc.StartInfo = info;
                proc.Start();
                
                // The output is read to the end before WaitForExit, so the child can finish
                // writing without blocking on a full pipe.
                string output = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();
                proc.Dispose();
                if (!string.IsNullOrEmpty(output))
                {
                    // For example, "USERNAME=operator\r\n" splits on '=' into "USERNAME" and
                    // "operator\r\n". The split on '\r' then leaves "operator".
                    string[] nameAndValue = output.Split('=');
                    if (nameAndValue[0].ToUpper().Equals("USERNAME"))
                    {
                        string[] valueLines = nameAndValue[1].Split('\r');
                        this.m_UserName = valueLines[0];
                    }
                }
            }
        }
        #endregion

        #region "New function to activate product serially injected"
        /// <summary>
        /// A non-interactive path: the caller builds the unit, and this method names the report,
        /// runs the checks and saves the report without showing MainForm. It returns MainForm's
        /// result list.
        /// </summary>
        public ArrayList ProcessChecks(ExecutionUnit exUnit)
        {
            
                // Must run first, because PreparePDFReportName reads m_MachineName to build the
                // suffix.
                SetUserDetails();

                // Passing an empty path keeps the caller's name as the location. The caller's
                // PDFReportName must be set, because a null name makes Contains throw.
                PreparePDFReportName(exUnit, "", exUnit.PDFReportName);

                // The order below (Initialize, StartFillingReport, SaveSiteprepReport,
                // GetExecutionResult) is the sequence this path relies on.
                MainForm main = new MainForm(this, exUnit);
                
                main.Initialize();
                main.StartFillingReport();
                main.SaveSiteprepReport();
                return main.GetExecutionResult();
            
            
        }

        /// <summary>
        /// Method which enables all the controls on the login form
        /// and brings to front.
        /// </summary>
        /// <param name="enable"></param>
        private void showReport_EnableLogin(bool enable)
        {
            // MainForm may call back with false; the form is still brought to front but stays
            // disabled.
            if (enable)
            {
                this.EnableLoginControls();
            }
            this.BringToFront();
        }

        /// <summary>
        /// Enabling entire windows form
        /// </summary>
        private void EnableLoginControls()
        {
            this.Enabled = true;
        }

        /// <summary>
        /// Disables the whole form, including every child control, until EnableLoginControls runs
        /// from the MainForm callback.
        /// </summary>
        private void DisableControlsOnProgress()
        {
            this.Enabled = false;
        }

        private void PopulateCheckType()
        {
            CheckType checkType = new CheckType(CheckType.PreInstallation, objRM.GetString("itemCheckType1", Thread.CurrentThread.CurrentUICulture));
            CheckType postCheckType = new CheckType(CheckType.PostInstallation, objRM.GetString("itemCheckType2", Thread.CurrentThread.CurrentUICulture));
        }

        /// <summary>
        /// Gets the list of the checks that should be disabled based on other checks.
        /// </summary>
        /// <returns></returns>
        public List<string> CompatibilityCheck(string productXmlFilePath)
        {
            // Stays null when loading or querying the file throws, so callers get null rather than
            // an empty list in that case.
            List<string> disabledChecks = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(productXmlFilePath);
                // Selects every check element under ConfigInfo/checks whose compatibility
                // attribute is "true"; each one's id names a check to disable.
                XmlNodeList compatibilityCheckNodes = doc.SelectNodes(@"ConfigInfo/checks/check[@compatibility='true']");
                disabledChecks = new List<string>();
                foreach (XmlNode cfgNode in compatibilityCheckNodes)
                {
                    string checkName = cfgNode.Attributes["id"].Value;
                    // The "harddisk" id is mapped to "harddisk_freespace"; every other id is added
                    // as it is.
                    if (checkName == "harddisk")
                    {
                        disabledChecks.Add(checkName + "_freespace");
                    }
                    else
                    {
                        disabledChecks.Add(checkName);
                    }
                }
            }
            catch (Exception exMiscExp)
            {
                Trace.WriteLine("Error: Error occured while compatibility check on login form. for " + productXmlFilePath + "product");
                ExceptionHandler.Publish(exMiscExp);
                if (IsSilentModeOn == false)
                {
                    MessageBox.Show(objRM.GetString("msgProductVal", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            // A check node without an id attribute throws inside the loop, which returns the list
            // filled up to that node.
            return disabledChecks;
        }

        /// <summary>
        /// Populating products for XML file mode
        /// </summary>
        private void PopulateSupportedProducts()
        {
            try
            {
                // Same ProductChecks folder as the constructor uses: the parent of the application
                // base folder, plus "ProductChecks".
                string productChecksFolderPath = Path.Combine(Directory.GetParent(
                    Directory.GetParent(System.AppDomain.CurrentDomain.BaseDirectory).FullName).FullName, "ProductChecks");
                string[] arrProductXmlFiles = Directory.GetFiles(productChecksFolderPath, "*.xml");
                List<Product> supportedProductList = new List<Product>();
                Product objProduct = null;
                if (arrProductXmlFiles.Length > 0)
                {
                    for (int i = 0; i < arrProductXmlFiles.Length; i++)
                    {
                        // Each file is tried on its own, so one unreadable XML only costs a
                        // message and its own entry, not the whole list.
                        try
                        {
                            objProduct = null;
                            objProduct = new Product(arrProductXmlFiles[i],"");
                            string prdName = objProduct.ProductName;
                            // Product names are compared without case, and the first file returned
                            // by GetFiles keeps the name. A later file with the same product name
                            // is dropped.
                            Product existingPrd = supportedProductList.Find(pr => string.Compare(prdName, pr.ProductName, true) == 0);
                            if (existingPrd == null)
                            {
                                supportedProductList.Add(objProduct);
                            }
                        }
                        catch (Exception exp)
                        {
                            Trace.WriteLine("Error: Error occured while populating product list on login form. for " + arrProductXmlFiles[i] + "product");
                            ExceptionHandler.Publish(exp);
                            if (IsSilentModeOn == false)
                            {
                                MessageBox.Show(objRM.GetString("msgProductVal", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                    }                    
                }
                // The placeholder goes in and is selected before the products are added. Selecting
                // it fires SelectedIndexChanged, which treats it as no selection and hides the
                // box.
                ddlSelectSoftware.Items.Add(objRM.GetString("itemProductSelect", Thread.CurrentThread.CurrentUICulture));
                ddlSelectSoftware.SelectedIndex = 0;
                if(supportedProductList.Count>0)
                    ddlSelectSoftware.Items.AddRange(supportedProductList.ToArray());
            }
            catch (Exception objexception)
            {
                Trace.WriteLine("Error: Error occured while populating product list on login form. ");
                ExceptionHandler.Publish(objexception);
                if (IsSilentModeOn == false)
                {
                    MessageBox.Show(objRM.GetString("msgProductVal", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Populating products for CFG file mode
        /// </summary>

        private void PopulateConfigFileList()
        {
            // Unlike PopulateSupportedProducts this has no outer try, so a missing folder throws
            // out of the Load handler.
            string productChecksFolderPath = Path.Combine(Directory.GetParent(
                    Directory.GetParent(System.AppDomain.CurrentDomain.BaseDirectory).FullName).FullName, "ProductChecks");
            // Each configuration that deserializes becomes one list item; any file that fails
            // shows a message and is skipped.
            string[] arrConfigFiles = Directory.GetFiles(productChecksFolderPath, "*.cfg");
            List<Configuration> supportedconfigList = new List<Configuration>();
            if (arrConfigFiles.Length > 0)
            {
                for (int i = 0; i < arrConfigFiles.Length; i++)
                {
                    try
                    {
                        Configuration config = this.GetConfigurationObject(arrConfigFiles[i]);
                        if (config != null)
                        {
                            ddlSelectSoftware.Items.Add(config);
                            // The combo box shows each Configuration's ConfigName property instead
                            // of its ToString text.
                            this.ddlSelectSoftware.DisplayMember = "ConfigName";
                        }
                    }
                    catch (Exception exp)
                    {
                        Trace.WriteLine("Error: Error occured while populating config file list on login form. for " + arrConfigFiles[i] + " config");
                        ExceptionHandler.Publish(exp);
                        if (IsSilentModeOn == false)
                        {
                            MessageBox.Show(objRM.GetString("msgProductVal", Thread.CurrentThread.CurrentUICulture), objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                }
                // The placeholder is inserted only when at least one .cfg file was found, and
                // SetMembers relies on it being at index 0.
                this.ddlSelectSoftware.Items.Insert(0, objRM.GetString("itemProductSelect", Thread.CurrentThread.CurrentUICulture));
                ddlSelectSoftware.SelectedIndex = 0;
            }

        }
        /// <summary>
        /// Loads the file, writes only its root element back to a string, and hands that string to
        /// ClassSerializer.Deserialize. Any failure is rethrown to the caller.
        /// </summary>
        public Configuration GetConfigurationObject(string configFilePath)
        {
            Configuration newConfigObj = null;
            try
            {
                ClassSerializer serializer = new ClassSerializer();

                XmlDocument document = new XmlDocument();
                document.Load(configFilePath);
                XmlElement root = document.DocumentElement;
                System.IO.StringWriter sw = new System.IO.StringWriter();
                XmlTextWriter xw = new XmlTextWriter(sw);
                root.WriteTo(xw);
                // Writing the root element alone drops the XML declaration and anything outside
                // the root before the string is deserialized.
                String finalXML = sw.ToString();
                newConfigObj = serializer.Deserialize(finalXML); 
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return newConfigObj;
        }

        /// <summary>
        /// WMI method to find the domain name, user name and machine name
        /// </summary>
        /// <returns></returns>
        private string[] GetFullDomainAndUserName()
        {
            // Slot 0 is the domain, slot 1 the user without its domain part, and slot 2 the
            // machine name. A slot that was never set stays null.
            string[] userDetails = new string[3];
            try
            {
                string wmiNamespace = @"root\CIMV2";
                string domainName = null;
                string userName = null;
                string machineName = null;

                // If the query fails it returns null, and the foreach below throws; the catch here
                // then returns the array with every slot still null.
                ManagementObjectCollection Results = ExecuteWMIQuery(wmiNamespace, "SELECT * FROM Win32_ComputerSystem");
                // Values from the last returned instance win; they are taken as they are, with no
                // check on how many instances there are.
                foreach (ManagementObject mo in Results)
                {
                    userName = GetValue(mo, "UserName");
                    domainName = GetValue(mo, "Domain");
                    machineName = GetValue(mo, "Name");
                }
                userDetails[0] = domainName;
                // GetValue returns an empty string for a missing property, so no user logged on
                // leaves slot 1 null.
                if (!string.IsNullOrEmpty(userName))
                {
                    // Keeps the part after the backslash: LAB\operator gives operator. A name
                    // without a backslash makes the index throw, so the catch returns with slot 2
                    // still null.
                    userDetails[1] = (userName.Split('\\'))[1];
                }
                userDetails[2] = machineName;
            }
            catch (Exception exc)
            {
                Trace.WriteLine("Error: Error occured while checking generic OS memory on system.");
                ExceptionHandler.Publish(exc);
            }
            return userDetails;
        }
        // Method to get Value from ManagementObject
        private string GetValue(object wmiObject, string key)
        {
            string value = string.Empty;
            // Returns an empty string, not null, when the object is not a ManagementObject or the
            // property has no value.
            if (wmiObject is ManagementObject)
            {
                ManagementObject mObj = wmiObject as ManagementObject;
                if (mObj[key] != null)
                    value = mObj[key].ToString();
            }
            return value;
        }

        /// <summary>
        /// Reads the OS entries of the product's "os" check into a collection keyed by version,
        /// with the OS name as the value. It returns an empty collection when the path is empty or
        /// any read fails.
        /// </summary>
        private NameValueCollection GetSupportedOperatingSystems(string strProductXmlPath)
        {
            NameValueCollection supportedOSList = new NameValueCollection();
            try
            {
                string productChecksFolderPath = Path.Combine(Directory.GetParent(
                    Directory.GetParent(System.AppDomain.CurrentDomain.BaseDirectory).FullName).FullName, "ProductChecks");
                string[] arrProductXmlFiles = Directory.GetFiles(productChecksFolderPath, "*.xml");

                XmlDocument doc = new XmlDocument();
                try
                {
                    if (!string.IsNullOrEmpty(strProductXmlPath))
                    {
                        doc.Load(strProductXmlPath);
                        XmlNodeList osNodes = doc.SelectNodes(@"ConfigInfo/checks/check[@id='os']/expectedresults/property/os");
                        foreach (XmlNode cfgNode in osNodes)
                        {
                            string OSName = cfgNode.Attributes["name"].Value;
                            string OSVersion = cfgNode.Attributes["version"].Value;
                            // NameValueCollection joins values that share a key with commas, so
                            // two names listed under one version become a single "NameA,NameB"
                            // entry.
                            supportedOSList.Add(OSVersion, OSName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Error: Error occured while retriving supported operating systems for '" + productChecksFolderPath + "'. ");
                    ExceptionHandler.Publish(ex);
                }
            }
            catch (Exception objException)
            {
                Trace.WriteLine("Error: Error occured while retriving product xml for supported OS in GetSupportedOperatingSystem. ");
                ExceptionHandler.Publish(objException);
            }
            return supportedOSList;
        }

        // Function to execute WMI Query
        private ManagementObjectCollection ExecuteWMIQuery(string wmiNamespace, string query)
        {
            // An empty namespace or query returns null without connecting, just as a failed query
            // does.
            if (string.IsNullOrEmpty(wmiNamespace) || string.IsNullOrEmpty(query))
            {
                return null;
            }
            ManagementObjectCollection Results = null;
            try
            {
                // Always targets the local machine, using the default ConnectionOptions, which
                // carry the current process credentials.
                ManagementScope scope = new ManagementScope(@"\\" + "localhost" + @"\" + wmiNamespace, new ConnectionOptions());
                scope.Connect();
                ObjectQuery ObjQuery = new ObjectQuery(query);
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, ObjQuery);
                Results = searcher.Get();
            }
            catch (Exception Ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "ERROR: Failed to execute WMI query for namespace = " + wmiNamespace + " wmi Query = " + query);
                ExceptionHandler.Publish(Ex);
                return null;
            }
            return Results;
        }

        /// <summary>
        /// Returns true when the product XML exists at its configured path, or as a file of the
        /// same name in the ProductChecks folder. In the second case it rewrites the object's
        /// ProductXmlFilename to that folder.
        /// </summary>
        public bool ValidateProductXmlPath(CfgProduct cfgProduct)
        {
            FileInfo cfgProdFileInfo = new FileInfo(cfgProduct.ProductXmlFilename);
            try
            {
                if (cfgProdFileInfo.Exists)
                {
                    return true;
                }
                else
                {
                    string configPath = Path.Combine(Directory.GetParent(
                    Directory.GetParent(System.AppDomain.CurrentDomain.BaseDirectory).FullName).FullName, "ProductChecks");
                    // For example, a missing D:\old\ProdA.xml becomes
                    // C:\App\ProductChecks\ProdA.xml when the application base is C:\App\bin\.
                    configPath = configPath + @"\" + cfgProdFileInfo.Name;
                    // This assignment changes the caller's CfgProduct even when the file is not
                    // found there, so its path afterwards points into ProductChecks.
                    cfgProduct.ProductXmlFilename = configPath;
                    if (File.Exists(cfgProduct.ProductXmlFilename))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception objException)
            {
                Trace.WriteLine("Error: in ValidateProductXmlPath");
                ExceptionHandler.Publish(objException);
            }
            return true;
        }

        /// <summary>
        /// Appends one table row with the product's name label in column 0 and an OS choice combo
        /// box in column 1. It returns the new row index, or -1 if building the controls failed.
        /// </summary>
        private int AddRowForUnsupportedOS(Product prdObj)
        {
            int colIndexLabel = 0;
            int colIndexDDL = 1;
            int rowIndex = -1;
            try
            {
                ComboBox cbOS = new ComboBox();
                cbOS.Name = "cmb" + prdObj.ProductName;
                cbOS.Width = 200;
                cbOS.DropDownStyle = ComboBoxStyle.DropDownList;

                // The combo box is filled from the product's supported-OS collection, keyed by
                // version with the name as the value, as FillSupportedOS expects.
                FillSupportedOS(cbOS, prdObj.SupportedOS);

                UltraLabel lblPrdName = new UltraLabel();
                lblPrdName.Height = 30;
                lblPrdName.Name = "lbl" + prdObj.ProductName;
                lblPrdName.Text = prdObj.ProductName;
                lblPrdName.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                // The row is added only after both controls exist; the label is then placed before
                // the combo box, which is the order ReadRows pairs them in.
                rowIndex = AddTableRow();
                detailTable.Controls.Add(lblPrdName, colIndexLabel, rowIndex);
                detailTable.Controls.Add(cbOS, colIndexDDL, rowIndex);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error: in AddRowForUnsupportedOS while creating controls.");
                ExceptionHandler.Publish(ex);
            }
            return rowIndex;
        }

        /// <summary>
        /// Deletes one row by removing its controls and its RowStyle, then shifts every later row
        /// up by one. For example, removing row 2 of 4 leaves 3 rows, with the old row 3 now at
        /// index 2.
        /// </summary>
        private void RemoveRow(int rowNumber)
        {
            try
            {
                // find the controls in that row and remove them
                int controlCount = this.detailTable.Controls.Count;
                // Walks from the end, because removing a control shifts the index of every control
                // after it.
                for (int i = controlCount; i > 0; i--)
                {
                    Control c = detailTable.Controls[i - 1];
                    int row = detailTable.GetRow(c);

                    // there should be a one-to-one mapping of rows to row styles, but playing it safe.
                    if (row == rowNumber)
                    {
                        this.detailTable.Controls.Remove(c);
                    }
                }

                // remove the RowStyle
                this.detailTable.RowStyles.RemoveAt(rowNumber);

                // move up all of the controls one row
                controlCount = this.detailTable.Controls.Count;
                for (int i = controlCount; i > 0; i--)
                {
                    Control c = detailTable.Controls[i - 1];
                    int row = detailTable.GetRow(c);
                    if (row > rowNumber)
                    {
                        // Rows above the removed one keep their positions; only later rows move.
                        detailTable.SetRow(c, row - 1);
                    }
                }

                // update the row count
                this.detailTable.RowCount--;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error: in RemoveRow while deleting row bo = " + rowNumber);
                ExceptionHandler.Publish(ex);
            }

        }

        /// <summary>
        /// Removes every row except row 0, which holds the designer's header labels. Counting down
        /// means each removed row has nothing below it to shift.
        /// </summary>
        private void RemoveAllRows()
        {
            for (int i = this.detailTable.RowCount - 1; i > 0; i--)
            {
                // remove all but the hardware, so we don't remove first parameter, 
                // we have added for the first row.
                if (i > 0)
                {
                    this.RemoveRow(i);
                }
            }
        }

        /// <summary>
        /// For example, a RowCount of 1 becomes 2 and the method returns 1. The added RowStyle
        /// keeps RowStyles in step with rows, which RemoveRow relies on when it removes by index.
        /// </summary>
        private int AddTableRow()
        {
            int newRowIndex;
            this.detailTable.RowCount = this.detailTable.RowCount + 1;
            newRowIndex = detailTable.RowCount - 1;
             RowStyle rowStyle = new RowStyle(SizeType.AutoSize);
             detailTable.RowStyles.Add(rowStyle);

            return newRowIndex;
        }

        private void FillSupportedOS(ComboBox ddl, NameValueCollection supportedOS)
        {
            try
            {
                // An empty collection leaves the combo box with no items and no selection.
                // ReadRows then pairs nothing for that row, so the product falls back to the
                // machine's own OS version.
                if (supportedOS.Count > 0)
                {
                    ddl.Items.Clear();
                    for (int i = 0; i < supportedOS.Count; i++)
                    {
                        // Entries keyed "000" are left out of the choices.
                        if (supportedOS.GetKey(i).ToString() != "000")
                        {
                            string osVersion = supportedOS.GetKey(i).ToString();
                            string osName = supportedOS[supportedOS.GetKey(i)].ToString();
                            ListItem os = new ListItem(osVersion, osName);
                            ddl.Items.Add(os);
                            ddl.DisplayMember = "Name";
                            ddl.ValueMember = "ID";
                        }
                    }
                    // If every entry was left out, the only item is "-1". SetMembers does not
                    // block that ID, so such a product runs with "-1" as its OS version.
                    if (ddl.Items.Count == 0)
                    {
                        ddl.Items.Insert(0, new ListItem("-1", objRM.GetString("msgNoSelectionAvailable", Thread.CurrentThread.CurrentUICulture)));
                    }
                    else
                    {
                        // The prompt with ID "0" is what SetMembers looks for to stop a run in
                        // which an OS was not picked.
                        ddl.Items.Insert(0, new ListItem("0", objRM.GetString("msgSelectOperatingSystem", Thread.CurrentThread.CurrentUICulture)));
                    }
                    // Starting on the prompt forces the user to make an explicit choice before the
                    // row passes validation.
                    ddl.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error: in FillSupportedOS");
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>
        /// Grows or shrinks the form around the unsupported-OS box, always measuring from the
        /// designer sizes captured in the constructor.
        /// </summary>
        private void AdjustFormControl()
        {
            int rowHeight = 35;
            int heightToBeIncreased = 0;
            if (unSupportedOsGroupBox.Visible)
            {
                // Each product row adds 35 pixels. For example, a RowCount of 3 (the header plus
                // two products) grows the box, moves the buttons down and makes the form taller,
                // each by 70.
                heightToBeIncreased = (detailTable.RowCount - 1) * rowHeight;
                unSupportedOsGroupBox.Height = UnSupportedOsGroupBoxHeight + heightToBeIncreased;
                btnPerformChecks.Location = new Point(btnPerformChecks.Location.X, OKButtonlocationY + heightToBeIncreased);
                btncancel.Location = new Point(btncancel.Location.X, OKButtonlocationY + heightToBeIncreased);
                AdjustWinformHeight(this, FormHeight + heightToBeIncreased);
            }
            else
            {
                // A hidden box gives back its whole designer height: both buttons move up by it
                // and the form shrinks by it.
                btnPerformChecks.Location = new Point(btnPerformChecks.Location.X, OKButtonlocationY - UnSupportedOsGroupBoxHeight);
                btncancel.Location = new Point(btncancel.Location.X, OKButtonlocationY - UnSupportedOsGroupBoxHeight);
                AdjustWinformHeight(this, FormHeight - UnSupportedOsGroupBoxHeight);
                // Clearing the rows here also means ReadRows returns nothing while the box is
                // hidden.
                RemoveAllRows();
            }
        }

        /// <summary>
        /// Changes the height one pixel per assignment until it equals the target, and leaves it
        /// alone if it is already equal.
        /// </summary>
        private void AdjustWinformHeight(Form winForm, int targetHeight)
        {
            if (winForm.Height > targetHeight)
            {
                while (winForm.Height > targetHeight)
                {
                    winForm.Height = winForm.Height - 1;
                }
            }
            else if (winForm.Height < targetHeight)
            {
                while (winForm.Height < targetHeight)
                {
                    winForm.Height = winForm.Height + 1;
                }
            }
        }

        /// <summary>
        /// Reading the Unsupported product controls, product name and combobox with selected version
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, ListItem> ReadRows()
        {
            int controlCount = this.detailTable.Controls.Count;
            int row;
            int column;

            string prdName = string.Empty;
            ListItem lvi = null;

            Dictionary<string, ListItem> retValue = new Dictionary<string, ListItem>();

            try
            {
                // Pairs controls in collection order: a column-0 label followed by a column-1
                // combo box. AddRowForUnsupportedOS adds them in that order. Row 0, the header, is
                // skipped.
                for (int i = 0; i < controlCount; i++)
                {
                    Control c = this.detailTable.Controls[i];
                    row = detailTable.GetRow(c);
                    if (row > 0)
                    {
                        column = detailTable.GetColumn(c);

                        if (column == 0)
                        {
                            prdName = ((UltraLabel)c).Text;
                        }

                        if (column == 1)
                        {
                            lvi = (ListItem)((ComboBox)c).SelectedItem;
                        }
                    }
                    // A pair is stored only once both halves are present. A combo box with no
                    // selection leaves its label pending until the next row's label overwrites it.
                    if (!string.IsNullOrEmpty(prdName) && lvi != null)
                    {
                        // Two rows with the same product name make Add throw; the catch logs it
                        // and returns the pairs read so far.
                        retValue.Add(prdName, lvi);
                        prdName = string.Empty;
                        lvi = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error: in ReadRows ");
                ExceptionHandler.Publish(ex);
            }

            return retValue;
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        ///  Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(LoginForm));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.lblSelectSoftware = new System.Windows.Forms.Label();
            this.ddlSelectSoftware = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtHostName = new System.Windows.Forms.TextBox();
            this.rdbLocal = new System.Windows.Forms.RadioButton();
            this.txtMCName = new System.Windows.Forms.TextBox();
            this.rdbRemote = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblUserPswd = new System.Windows.Forms.Label();
            this.txtUserPswd = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.btnPerformChecks = new System.Windows.Forms.Button();
            this.btncancel = new System.Windows.Forms.Button();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.unSupportedOsGroupBox = new System.Windows.Forms.GroupBox();
            this.detailTable = new System.Windows.Forms.TableLayoutPanel();
            this.lblSupportedOS = new Infragistics.Win.Misc.UltraLabel();
            this.lblProductName = new Infragistics.Win.Misc.UltraLabel();
            this.lblUnsuppoertedProduct = new Infragistics.Win.Misc.UltraLabel();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.unSupportedOsGroupBox.SuspendLayout();
            this.detailTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSelectSoftware
            // 
            resources.ApplyResources(this.lblSelectSoftware, "lblSelectSoftware");
            this.lblSelectSoftware.Name = "lblSelectSoftware";
            // 
            // ddlSelectSoftware
            // 
            this.ddlSelectSoftware.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlSelectSoftware.FormattingEnabled = true;
            resources.ApplyResources(this.ddlSelectSoftware, "ddlSelectSoftware");
            this.ddlSelectSoftware.Name = "ddlSelectSoftware";
            this.ddlSelectSoftware.SelectedIndexChanged += new System.EventHandler(this.ddlSelectSoftware_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.ddlSelectSoftware);
            this.groupBox1.Controls.Add(this.lblSelectSoftware);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtHostName);
            this.panel1.Controls.Add(this.rdbLocal);
            this.panel1.Controls.Add(this.txtMCName);
            this.panel1.Controls.Add(this.rdbRemote);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.lblUserName);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.lblUserPswd);
            this.panel1.Controls.Add(this.txtUserPswd);
            this.panel1.Controls.Add(this.txtUserName);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // txtHostName
            // 
            resources.ApplyResources(this.txtHostName, "txtHostName");
            this.txtHostName.Name = "txtHostName";
            // 
            // rdbLocal
            // 
            resources.ApplyResources(this.rdbLocal, "rdbLocal");
            this.rdbLocal.Name = "rdbLocal";
            this.rdbLocal.TabStop = true;
            this.rdbLocal.UseVisualStyleBackColor = true;
            this.rdbLocal.CheckedChanged += new System.EventHandler(this.rdbLocal_CheckedChanged);
            // 
            // txtMCName
            // 
            resources.ApplyResources(this.txtMCName, "txtMCName");
            this.txtMCName.Name = "txtMCName";
            // 
            // rdbRemote
            // 
            resources.ApplyResources(this.rdbRemote, "rdbRemote");
            this.rdbRemote.Name = "rdbRemote";
            this.rdbRemote.TabStop = true;
            this.rdbRemote.UseVisualStyleBackColor = true;
            this.rdbRemote.CheckedChanged += new System.EventHandler(this.rdbRemote_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblUserPswd
            // 
            resources.ApplyResources(this.lblUserPswd, "lblUserPswd");
            this.lblUserPswd.Name = "lblUserPswd";
            // 
            // txtUserPswd
            // 
            resources.ApplyResources(this.txtUserPswd, "txtUserPswd");
            this.txtUserPswd.Name = "txtUserPswd";
            this.txtUserPswd.UseSystemPasswordChar = true;
            // 
            // txtUserName
            // 
            resources.ApplyResources(this.txtUserName, "txtUserName");
            this.txtUserName.Name = "txtUserName";
            // 
            // btnPerformChecks
            // 
            resources.ApplyResources(this.btnPerformChecks, "btnPerformChecks");
            this.btnPerformChecks.Name = "btnPerformChecks";
            this.btnPerformChecks.UseVisualStyleBackColor = true;
            this.btnPerformChecks.Click += new System.EventHandler(this.btnPerformChecks_Click);
            // 
            // btncancel
            // 
            this.btncancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btncancel, "btncancel");
            this.btncancel.Name = "btncancel";
            this.btncancel.UseVisualStyleBackColor = true;
            this.btncancel.Click += new System.EventHandler(this.btncancel_Click);
            // 
            // statusBar1
            // 
            resources.ApplyResources(this.statusBar1, "statusBar1");
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.SizingGrip = false;
            // 
            // unSupportedOsGroupBox
            // 
            this.unSupportedOsGroupBox.Controls.Add(this.detailTable);
            this.unSupportedOsGroupBox.Controls.Add(this.lblUnsuppoertedProduct);
            resources.ApplyResources(this.unSupportedOsGroupBox, "unSupportedOsGroupBox");
            this.unSupportedOsGroupBox.Name = "unSupportedOsGroupBox";
            this.unSupportedOsGroupBox.TabStop = false;
            // 
            // detailTable
            // 
            resources.ApplyResources(this.detailTable, "detailTable");
            this.detailTable.BackColor = System.Drawing.SystemColors.Control;
            this.detailTable.Controls.Add(this.lblSupportedOS, 1, 0);
            this.detailTable.Controls.Add(this.lblProductName, 0, 0);
            this.detailTable.Name = "detailTable";
            // 
            // lblSupportedOS
            // 
            resources.ApplyResources(this.lblSupportedOS, "lblSupportedOS");
            resources.ApplyResources(appearance1, "appearance1");
            this.lblSupportedOS.Appearance = appearance1;
            this.lblSupportedOS.Name = "lblSupportedOS";
            // 
            // lblProductName
            // 
            resources.ApplyResources(this.lblProductName, "lblProductName");
            resources.ApplyResources(appearance2, "appearance2");
            this.lblProductName.Appearance = appearance2;
            this.lblProductName.Name = "lblProductName";
            // 
            // lblUnsuppoertedProduct
            // 
            this.lblUnsuppoertedProduct.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            resources.ApplyResources(this.lblUnsuppoertedProduct, "lblUnsuppoertedProduct");
            this.lblUnsuppoertedProduct.Name = "lblUnsuppoertedProduct";
            // 
            // LoginForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.unSupportedOsGroupBox);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.btncancel);
            this.Controls.Add(this.btnPerformChecks);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "LoginForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.LoginForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.unSupportedOsGroupBox.ResumeLayout(false);
            this.unSupportedOsGroupBox.PerformLayout();
            this.detailTable.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblSelectSoftware;
        /// <summary>
        /// Index 0 holds the placeholder string. The later items are Product objects in XML mode or
        /// Configuration objects in CFG mode, and SetMembers casts SelectedItem by mode.
        /// </summary>
        private System.Windows.Forms.ComboBox ddlSelectSoftware;
        private System.Windows.Forms.Label lblUserPswd;
        private System.Windows.Forms.TextBox txtUserPswd;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnPerformChecks;
        private System.Windows.Forms.Button btncancel;
        private System.Windows.Forms.StatusBar statusBar1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtHostName;
        private System.Windows.Forms.RadioButton rdbLocal;
        private System.Windows.Forms.TextBox txtMCName;
        private System.Windows.Forms.RadioButton rdbRemote;
        private Label label2;
        private Label label1;
        private GroupBox unSupportedOsGroupBox;
        private UltraLabel lblUnsuppoertedProduct;
       
        
       
        /// <summary>
        /// Row 0 holds the designer's two header labels; rows from 1 on are added per unsupported
        /// product, with the name label in column 0 and the OS combo box in column 1.
        /// </summary>
        private TableLayoutPanel detailTable;
        private UltraLabel lblSupportedOS;
        private UltraLabel lblProductName;
        }
}
