/*
 * Shows one embedded report form per product as a tab, and runs validation, filling, saving into
 * one PDF and the close prompt across all of them. The constructor copies the login settings into
 * a second login form that each report receives, builds one tab per product unit, and records
 * which report sits in which tab; every later method reaches the reports through that map in tab
 * order. Filling validates every tab before any tab is filled. Saving collects one document per
 * tab and writes them only if every tab produced one; several documents have their fields renamed
 * and their pages renumbered, then are merged. The fields m_IsReportFilled and m_ReportSaved carry
 * state between filling, saving and the close question asked from Dispose, which also raises
 * EnableControls.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Management;
using System.IO;
using Infragistics.Win.UltraWinTabControl;
using O2S.Components.PDF4NET;
using O2S.Components.PDF4NET.Forms;
using O2S.Components.PDF4NET.Graphics;
using Agilent.MVC.ACEViewer;
using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;
using System.Xml.Serialization;

namespace Agilent.Instrumentation.ProcessChecks
{
    public partial class MainForm : Form
    {
        #region Declarations
        /// <summary>
        /// Trace output from this form goes through the "ShowReport" switch; every catch block
        /// writes to it only when the switch's error level is on.
        /// </summary>
        private static TraceSwitch traceSwitch = new TraceSwitch("ShowReport", "Switch for SitePrep ShowReport Trace");
        /// <summary>
        /// Set once in the constructor to the parent of the entry assembly's folder, ending in a
        /// backslash.
        /// </summary>
        private string m_workingpath = string.Empty;
        /// <summary>
        /// Prefix of the per-report field names that RenamePDFFields builds; report 2, for example,
        /// gives names starting with "%Rpt2_".
        /// </summary>
        private const string pre_header = "Rpt";
        /// <summary>
        /// Shared by StartFillingReport (set after validation), SaveSiteprepReport (set from the
        /// count of saved documents) and ConfirmClose (overwritten from the first tab's report).
        /// </summary>
        private bool m_IsReportFilled;
        /// <summary>
        /// Becomes true only after a save through the dialog succeeds and is never reset;
        /// ConfirmClose reads it to choose the warning text.
        /// </summary>
        private bool m_ReportSaved;
        /// <summary>
        /// Supplies PDFReportName, which gives the default folder and file name when saving.
        /// </summary>
        private ExecutionUnit _executionUnit;
        /// <summary>
        /// Light grey (237, 237, 237), given to text and drop-down fields whose background is null
        /// or black.
        /// </summary>
        private PDFColor expectedFieldColor = new PDFColor(237, 237, 237);
        /// <summary>
        /// Compared with a field's back color through ToString(), so a match depends on the colors'
        /// text form, not on object identity.
        /// </summary>
        private PDFColor unwantedBgColor = new PDFColor(0, 0, 0); // black color

        /// <summary>
        /// Setting it after construction changes only where reports are saved; the tabs were
        /// already built from the unit passed to the constructor.
        /// </summary>
        public ExecutionUnit ExecutionUnit
        {
            get { return _executionUnit; }
            set { _executionUnit = value; }
        }

        /// <summary>
        /// The caller's own login form: its IsSilentModeOn and ExecutionMode steer filling, saving
        /// and closing, and EnableLoginControls re-enables it.
        /// </summary>
        private LoginForm lgnForm;
        /// <summary>
        /// Created at the end of the constructor, after the tabs are built, so it is still null
        /// while InitializeTabs runs.
        /// </summary>
        private ResourceManager objRM;

        // Collection to hold the association between tabs and report viewer windows
        private Dictionary< UltraTab, ShowReport> tabList;
        #endregion
        #region Custom Events
        /// <summary>
        /// Raised by the EnableLoginControl setter with the value it stores; Dispose sets that
        /// property to true after a confirmed close.
        /// </summary>
        public delegate void EEnableLoginControls(bool enable);

        public event EEnableLoginControls EnableControls;
        #endregion

        /// <summary>
        /// The reports get a copy of the login settings in a fresh LoginForm(true), while lgnForm
        /// keeps the caller's instance for this form's own decisions.
        /// </summary>
        public MainForm(LoginForm objLoginForm, ExecutionUnit exUnit)
        {
            lgnForm = objLoginForm;

            LoginForm loginForm = new LoginForm(true);
            loginForm.HostName = objLoginForm.HostName;
            loginForm.IsSilentModeOn = objLoginForm.IsSilentModeOn;
            loginForm.MachineName = objLoginForm.MachineName;
            loginForm.MachineOSName = objLoginForm.MachineOSName;
            loginForm.MachineOSVersion = objLoginForm.MachineOSVersion;
            loginForm.IsProductOSSupported = objLoginForm.IsProductOSSupported;
            loginForm.ProductConfigPath = objLoginForm.ProductConfigPath;
            loginForm.ProductOSVersion = objLoginForm.ProductOSVersion;
            loginForm.IsLocal = objLoginForm.IsLocal;
            loginForm.UserName = objLoginForm.UserName;
            loginForm.UserPswd = objLoginForm.UserPswd;
            loginForm.CheckTypeValue = objLoginForm.CheckTypeValue;
            loginForm.Arguments = objLoginForm.Arguments; //Console management 41144
            //Additional code starts below:
            InitializeComponent();
            _executionUnit = exUnit;
            //Additional code ends here

            InitializeTabs(_executionUnit, loginForm);
            // When the copied MachineOSVersion string equals "500" or "502", both strips switch
            // from the System renderer set in InitializeComponent to Professional.
            if (loginForm.MachineOSVersion == "500" || loginForm.MachineOSVersion == "502")
            {
                this.menuStrip1.RenderMode = ToolStripRenderMode.Professional;
                this.toolStrip1.RenderMode = ToolStripRenderMode.Professional;
            }
            // Message texts, titles and the About box strings are all read from this resource set
            // using the current UI culture.
            objRM = new ResourceManager("Agilent.Instrumentation.ProcessChecks.SitePrepResource", Assembly.GetExecutingAssembly());

            // Getting the working directory path
            Uri applocation = new Uri(Assembly.GetEntryAssembly().CodeBase);
            // Worked example: with the entry assembly at C:\App\bin\Tool.exe, thisAppPath is
            // C:\App\bin and m_workingpath becomes C:\App\.
            string thisAppPath = Directory.GetParent(applocation.LocalPath).ToString();
            m_workingpath = Directory.GetParent(thisAppPath) + "\\";
        }

        /// <summary>
        /// Tabs follow the order of the product units, and only the first unit's report gets
        /// showSystemdetails true; three products give true, false, false.
        /// </summary>
        private void InitializeTabs(ExecutionUnit exUnit, LoginForm loginForm)
        {
            tabList = new Dictionary<UltraTab, ShowReport>();

            ProductExecutionUnits productExecutionUnits = exUnit.ExecutionUnitList;
            int i = 0;
            foreach (ProductExecutionUnit prd in productExecutionUnits.ExecutionUnitList)
            {
                if (i == 0)
                {
                    CreateTabForProduct(prd, loginForm, true);
                }
                else
                {
                    CreateTabForProduct(prd, loginForm, false);
                }
                i++;
            }


        }

        /// <summary>
        /// TopLevel false lets a Form be placed inside another control's Controls collection; Fill
        /// docking and no border make it look like plain tab content.
        /// </summary>
        private void CreateTabForProduct(ProductExecutionUnit prdExUnit, LoginForm loginForm,bool showSystemdetails)
        {
            ShowReport sreport = new ShowReport(loginForm, prdExUnit,showSystemdetails);
            sreport.TopLevel = false;
            sreport.Parent = this;
            sreport.Dock = DockStyle.Fill;
            sreport.FormBorderStyle = FormBorderStyle.None;

            UltraTab tab = new UltraTab();
            // The product name becomes the tab text, which SaveSiteprepReport uses as the
            // dictionary key and, for several reports, as the temporary PDF file name.
            tab.Text = prdExUnit.Product.ProductName;
            this.ultraTabControl1.Tabs.Add(tab);

            tab.TabPage.Controls.Add(sreport);
            // Shown once it sits in its tab: Mono hides a shown form when it stops being top-level
            // (and loads it again when shown again), so the report would never appear.
            if (!loginForm.IsSilentModeOn)
            {
                sreport.Show();
            }

            // Every other method finds a report with tabList[tab] while walking
            // ultraTabControl1.Tabs, so each tab added to the control must also be added here;
            // otherwise the Dictionary indexer throws KeyNotFoundException.
            this.tabList.Add(tab,sreport);

        }

        /// <summary>
        /// Calls Initialize on each report in tab order; the constructor does not call it.
        /// </summary>
        public void Initialize()
        {
            foreach (UltraTab tab in this.ultraTabControl1.Tabs)
            {
                ShowReport sreport = tabList[tab];
                sreport.Initialize();

            }
        }

        /// <summary>
        /// The toolbar button and the start menu item both run the same fill path.
        /// </summary>
        private void tsbFillReport_Click(object sender, EventArgs e)
        {
            StartFillingReport();
        }

        private void startToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StartFillingReport();
        }

        /// <summary>
        /// The save toolbar button and the save menu item both run SaveSiteprepReport.
        /// </summary>
        private void tsbSaveReport_Click(object sender, EventArgs e)
        {
            SaveSiteprepReport();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveSiteprepReport();
        }

        /// <summary>
        /// For a form shown modelessly, Close also disposes it, and Dispose asks ConfirmClose
        /// first.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowProductVersion();
        }

        /// <summary>
        /// Validates every tab, then fills all of them only if every tab passed or silent mode is
        /// on. The form is disabled first and is re-enabled here only on a validation failure or
        /// an error.
        /// </summary>
        public void StartFillingReport()
        {
            // Counts the tabs whose validation passed; after the loop it is compared with the
            // number of tabs.
            int count = 0;
            // On success this method leaves the form disabled; SetMainFormControls is what sets
            // Enabled back to true.
            this.Enabled = false;
            try
            {
                foreach (UltraTab tab in this.ultraTabControl1.Tabs)
                {
                    ShowReport sreport = tabList[tab];
                    // Each report is activated before its ValidateInputFields call, one tab at a
                    // time.
                    sreport.Activate();
                    bool ret = sreport.ValidateInputFields();
                    if (ret == true)
                    {
                        count++;
                    }
                    
 
                }
                // Worked example: with three tabs and two passing, count is 2, so the reports are
                // filled only in silent mode; otherwise the message appears and no tab is filled,
                // including the two that passed.
                if ((this.ultraTabControl1.Tabs.Count == count) || lgnForm.IsSilentModeOn)
                {
                    m_IsReportFilled = true;
                }
                else
                {
                    m_IsReportFilled = false;
                    this.Enabled = true;
                    MessageBox.Show(objRM.GetString("msgInputValidation",
                        Thread.CurrentThread.CurrentUICulture),
                        (objRM.GetString("appTitle",
                            Thread.CurrentThread.CurrentUICulture)),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }

                //check the radio button selection status.
                if (m_IsReportFilled)
                {

                    // Fills every tab rather than only the valid ones, so in silent mode tabs that
                    // failed validation are filled too.
                    foreach (UltraTab tab in this.ultraTabControl1.Tabs)
                    {
                        ShowReport sreport = tabList[tab];
                        sreport.OnFillReportClick();
                    }
                }


            }
            catch (Exception ex)
            {
                // An exception from activating, validating or filling any tab ends the loop here,
                // leaving later tabs untouched; silent mode suppresses only the message box, and
                // the error is traced and published in every mode.
                this.Enabled = true;
                if (!lgnForm.IsSilentModeOn)
                    MessageBox.Show(objRM.GetString("msgErrorReportGeneration", Thread.CurrentThread.CurrentUICulture), (objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture)), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in StartFillingReport" + ex.Message);
                ExceptionHandler.Publish(ex);
            }
        }


        /// <summary>
        /// Asks every report for its document and writes output only if all tabs returned one; a
        /// single null keeps count below the tab count, and the method then ends with no file and
        /// no message.
        /// </summary>
        public void SaveSiteprepReport()
        {
            Dictionary<string, ACEDocument> aceDocumentList = new Dictionary<string, ACEDocument>();
            int count = 0;
            foreach (UltraTab tab in this.ultraTabControl1.Tabs)
            {
                ShowReport sreport = tabList[tab];
                ACEDocument aceDoc = sreport.SaveReport();
                // A null document counts as a tab that could not be saved.
                if (aceDoc == null)
                {
                    m_IsReportFilled = false;
                }
                else
                {
                    count++;
                    // Tab texts are the keys; a second tab with the same product name gets its
                    // tab number added, e.g. "X_2".
                    aceDocumentList.Add(aceDocumentList.ContainsKey(tab.Text) ? tab.Text + "_" + count : tab.Text, aceDoc);
                }
                // Reaches the tab count only on the last tab, and only when no earlier tab
                // returned null.
                if (count == this.ultraTabControl1.Tabs.Count)
                {
                    m_IsReportFilled = true;
                }
            }
            if (count == this.ultraTabControl1.Tabs.Count)
            {
                try
                {
                    // XML mode proposes "SitePrepReportFor_<first tab text>.pdf" in
                    // PDFReportName's folder; with tab "X" and C:\Out\r.pdf that is
                    // C:\Out\SitePrepReportFor_X.pdf. Other modes propose PDFReportName itself.
                    if (lgnForm.ExecutionMode == LoginForm.EXECUTION_MODE.XML)
                    {
                        saveReportFile.InitialDirectory = new FileInfo(_executionUnit.PDFReportName).Directory.FullName;
   
                        saveReportFile.FileName = "SitePrepReportFor_" + this.ultraTabControl1.Tabs[0].Text+".pdf";
                    }
                    else
                    {
                        saveReportFile.InitialDirectory = new FileInfo(_executionUnit.PDFReportName).Directory.FullName;
                        saveReportFile.FileName = _executionUnit.PDFReportName;
                    }

                    if (!lgnForm.IsSilentModeOn && m_IsReportFilled)
                    {
                        // The dialog's answer is stored in the form's own DialogResult property
                        // and then tested.
                        DialogResult = saveReportFile.ShowDialog();
                        if (DialogResult == DialogResult.OK)
                        {
                            bool ret = GenerateMainReport(saveReportFile.FileName, aceDocumentList);
                            if (ret)
                            {
                            // The only place that marks the report as saved, which changes the
                            // warning ConfirmClose shows.
                            m_ReportSaved = true;
                            if (!lgnForm.IsSilentModeOn)
                                MessageBox.Show(objRM.GetString("msgReportSave", Thread.CurrentThread.CurrentUICulture) + saveReportFile.FileName, (objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture)), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                            else
                            {
                                // A false result means GenerateMainReport caught and published an
                                // exception itself.
                                MessageBox.Show(objRM.GetString("msgReportSaveError", Thread.CurrentThread.CurrentUICulture), (objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture)), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                    }
                        else if (!lgnForm.IsSilentModeOn && !m_IsReportFilled)
                    {
                        MessageBox.Show(objRM.GetString("msgFillReport", Thread.CurrentThread.CurrentUICulture), (objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture)), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    }
                    else if (lgnForm.IsSilentModeOn)
                    {
                        // Writes straight to PDFReportName with no dialog; the result is not
                        // checked, so a failed write is only traced and published inside
                        // GenerateMainReport.
                        GenerateMainReport(_executionUnit.PDFReportName, aceDocumentList);
                    }
                }
                catch (Exception ex)
                {
                    // GenerateMainReport catches its own errors, so exceptions reaching here come
                    // from building the path or showing the dialog.
                    if (!lgnForm.IsSilentModeOn)
                        MessageBox.Show(objRM.GetString("msgReportSaveError", Thread.CurrentThread.CurrentUICulture), (objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture)), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    Trace.WriteLineIf(traceSwitch.TraceError, "Error: in SaveSiteprepReport" + ex.Message);
                    ExceptionHandler.Publish(ex);
                }
            }
        }

        /// <summary>
        /// Returns one ExecutionResult per tab, in tab order, in an untyped ArrayList, so callers
        /// must cast each entry.
        /// </summary>
        public ArrayList GetExecutionResult()
        {
            ArrayList retValue = new ArrayList();
            foreach (UltraTab tab in this.ultraTabControl1.Tabs)
            {
                ExecutionResult exRes;
                ShowReport sreport = tabList[tab];
                exRes = sreport.GetExecutionResult();
                retValue.Add(exRes);
            }
            return retValue;
        }

        /// <summary>
        /// The save controls change only while the save menu item is disabled, so once enabled they
        /// stay on: true followed by false leaves them enabled. The whole form is re-enabled on
        /// every call.
        /// </summary>
        public void SetMainFormControls(bool executionStatus)
        {
            if (!saveToolStripMenuItem.Enabled)
            {
                saveToolStripMenuItem.Enabled = executionStatus;
                tsbSaveReport.Enabled = executionStatus;
            }
            this.Enabled = true;
        }

        /// <summary>
        /// An empty dictionary writes nothing and returns true. One document is saved straight to
        /// destFileName as report 1; several go through temporary files and a merge. Returns false
        /// only when an exception reaches the outer catch.
        /// </summary>
        private bool GenerateMainReport(string destFileName, Dictionary<string, ACEDocument> AceDocumentList)
        {
            try
            {
                if (AceDocumentList.Count > 0)
                {
                    if (AceDocumentList.Count == 1)
                    {
                        // Reads the single value through the non-generic enumerator; MoveNext must
                        // run before Current is valid.
                        IEnumerator enumerator = AceDocumentList.Values.GetEnumerator();
                        enumerator.MoveNext();
                        ACEDocument acDocument = (ACEDocument)enumerator.Current;
                        acDocument.Save(destFileName);
                        // The returned report number is ignored, so a header or footer failure
                        // still ends in true.
                        this.UpdateReportHeaderandFooter(destFileName, 1, 1, acDocument.PageCount);

                    }
                    else
                    {
                        int reportNum = 1;
                        int pgStartIndex = 1;
                        // A first pass totals the pages so that every page can show "n / total".
                        int totalPageCount = 0;
                        int fileIndex = 0;

                        string[] tmpFiles = new string[AceDocumentList.Count];
                        foreach (KeyValuePair<string, ACEDocument> kvp in AceDocumentList)
                        {
                            ACEDocument acDoc = kvp.Value;
                            totalPageCount += acDoc.PageCount;
                        }

                        // Worked example: documents of 3 and 2 pages give a total of 5; the first
                        // becomes report 1 with pages "1 / 5" to "3 / 5", the second report 2 with
                        // "4 / 5" and "5 / 5", and reportNum ends at 3.
                        foreach (KeyValuePair<string, ACEDocument> kvp in AceDocumentList)
                        {
                            ACEDocument acDocument = kvp.Value;
                            // Temporary files are named after the tab text and land in the
                            // temporary master document folder.
                            string tmpFileName = Path.Combine(Global.TempMasterDocFolderPath, kvp.Key + ".pdf"); // Tracker 1779 - Adding the tab name as part of primary report
                            // Saved before the update, because UpdateReportHeaderandFooter reopens
                            // the file by name.
                            acDocument.Save(tmpFileName);
                            // reportNum carries the next report number. The first report is 1 and
                            // keeps its note field.
                            reportNum = this.UpdateReportHeaderandFooter(tmpFileName, reportNum, pgStartIndex, totalPageCount);
                            // Moves ahead by the document's own page count whether or not the
                            // update succeeded.
                            pgStartIndex += acDocument.PageCount;
                            tmpFiles[fileIndex++] = tmpFileName;

                        }
                        // Files are merged in the order listed in tmpFiles, which is the order the
                        // dictionary was enumerated.
                        O2S.Components.PDF4NET.PDFFile.PDFFile.MergeFiles(destFileName, tmpFiles);



                        // Each delete catches only FileNotFoundException; any other delete error
                        // goes to the outer catch, and the method returns false although the
                        // merged file was already written.
                        foreach (string file in tmpFiles)
                        {
                            try
                            {
                                File.Delete(file);
                            }
                            catch (FileNotFoundException fex)
                            {
                                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in delete temp pdf file" + fex.Message);
                                ExceptionHandler.Publish(fex);
                            }
                        }
                        return true;
                    }

                }

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in GenerateMainReport Method - " + ex.Message);
                ExceptionHandler.Publish(ex);
                return false;
            }


            return true;
        }

        /// <summary>
        /// Reopens the saved PDF, removes the instruction header field (and the note field for
        /// every report after the first), renumbers its pages, prefixes its field names and saves
        /// over the same file. Returns reportNum + 1 on success; after any exception it returns
        /// reportNum unchanged, so the next file gets the same number.
        /// </summary>
        private int UpdateReportHeaderandFooter(string fileName, int reportNum, int pgStartIndex, int totalPageCount)
        {
            try
            {
                PDFDocument pdfDoc = new PDFDocument(fileName);
                // The field is made writable and emptied before it is removed.
                pdfDoc.Fields["%sp_instruction_hdr%"].ReadOnly = false;
                pdfDoc.Fields["%sp_instruction_hdr%"].Value = "";
                pdfDoc.Fields.Remove("%sp_instruction_hdr%");
                if (reportNum > 1)
                {
                    pdfDoc.Fields["%sp_note%"].ReadOnly = false;
                    pdfDoc.Fields.Remove("%sp_note%");
                }
                // The result is not checked; a page-numbering failure is only traced and published
                // inside UpdatePageNumber.
                UpdatePageNumber(pdfDoc, pgStartIndex, totalPageCount);

                this.RenamePDFFields(reportNum, pdfDoc);
                // Sets the standard AcroForm flag asking viewers to redraw field appearances,
                // since values and colors have changed.
                pdfDoc.Form.NeedAppearances = true;
                pdfDoc.Save(fileName);
                reportNum++;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in removal of header text of pdf " + ex.Message);
                ExceptionHandler.Publish(ex);
            }
            return reportNum;
        }

        /// <summary>
        /// Gives each page's page-number field a name unique across the merged file and an "n /
        /// total" value. Worked example: pgStartIndex 4, a 3-page file and a total of 10 rename the
        /// fields to the _4%, _5% and _6% forms, with values "4 / 10", "5 / 10" and "6 / 10".
        /// </summary>
        private static bool UpdatePageNumber(PDFDocument pdfDoc, int pgStartIndex, int totalPageCount)
        {
            // currPg + 1 is the number of the page being scanned, counted across the whole merged
            // report.
            int currPg = pgStartIndex - 1;
            const string pgFieldPrefix = "%sp_section_page_number_";
            const string helpLinkSuffix = "_help_section_link";
            const string man_instr = "%manualchecks_instruction_hdr%";

            try
            {
                foreach (PDFPage page in pdfDoc.Pages)
                {
                    PDFFields fields = page.Fields;
                    foreach (PDFField field in fields)
                    {
                        string oldName = field.Name;

                        // Help-link fields and the manual-check instruction header are removed;
                        // the header match ignores case.
                        if (oldName.Contains(helpLinkSuffix) || string.Equals(oldName.ToLower(), man_instr.ToLower()))
                        {
                            pdfDoc.Fields.Remove(oldName);
                        }

                        // The field name is lowercased before matching, and the prefix is already
                        // lowercase, so the name's case does not matter.
                        if (oldName.ToLower().Contains(pgFieldPrefix))
                        {
                            pdfDoc.Fields.RenameField(oldName, pgFieldPrefix + (currPg + 1) + "%", FieldRenameOptions.RenameOnlyThisField);
                        }
                    }
                    currPg++;
                }

                // Looks up one renamed field per page number, so it expects every page in this
                // file to carry a page-number field.
                for (int i = pgStartIndex; i < pdfDoc.Pages.Count + pgStartIndex; i++)
                {
                    // The field is unlocked only to write the value and locked again right after.
                    pdfDoc.Fields[pgFieldPrefix + i + "%"].ReadOnly = false;
                    pdfDoc.Fields[pgFieldPrefix + i + "%"].Value = i + " / " + totalPageCount;
                    pdfDoc.Fields[pgFieldPrefix + i + "%"].ReadOnly = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in UpdatePageNumber Method - " + ex.Message);
                ExceptionHandler.Publish(ex);
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Worked example: report 2 turns "%model_sta%" into "%Rpt2_model_sta%", giving the fields
        /// of different reports distinct names in the merged file. Every field ends read-only.
        /// </summary>
        private bool RenamePDFFields(int reportNum, PDFDocument pdfDoc)
        {
            try
            {
                PDFFields fields = pdfDoc.Fields;
                foreach (PDFField field in fields)
                {
                    string oldName = field.Name;
                    string valuestr = field.Value;
                    // Every percent sign is removed from the old name before it is wrapped in the
                    // new one.
                    string newname = "%" + pre_header + reportNum + "_" + oldName.Replace("%","") + "%";
                    
                    // For status drop-downs other than "%summary_sta%", the item list is read
                    // before the rename, the items are added to the renamed field, and the old
                    // value is restored and locked.
                    if (!oldName.Equals("%summary_sta%") && typeof(PDFDropDownListField) == field.GetType() && oldName.EndsWith("_sta%"))
                    {
                        field.ReadOnly = false;
                        PDFListItemCollection PDFListItems = ((PDFDropDownListField)field).Items;
                        pdfDoc.Fields.RenameField(oldName, newname, FieldRenameOptions.RenameAlsoWidgets);
                        foreach (PDFListItem item in PDFListItems)
                        {
                            ((PDFDropDownListField)pdfDoc.Fields[newname]).Items.Add(item);
 
                        }
                        pdfDoc.Fields[newname].Value = valuestr;
                        pdfDoc.Fields[newname].ReadOnly = true;
                    }
                    else if (!oldName.Contains("%" + pre_header + reportNum + "_"))
                    {
                        pdfDoc.Fields.RenameField(oldName, newname, FieldRenameOptions.RenameAlsoWidgets);
                    }

                    // Updating Report background color as per UI color (Tracker ID: 1841)
                    if (typeof(PDFTextBoxField) == field.GetType())
                    {
                        // Only null or black backgrounds are changed to expectedFieldColor; any
                        // other color is kept.
                        if (((PDFTextBoxField)field).Appearance.BackColor == null || ((PDFTextBoxField)field).Appearance.BackColor.ToString() == unwantedBgColor.ToString())
                        {
                            ((PDFTextBoxField)field).Appearance.BackColor = expectedFieldColor;
                        }
                    }
                    else if (typeof(PDFDropDownListField) == field.GetType())
                    {
                        if (((PDFDropDownListField)field).Appearance.BackColor == null || ((PDFDropDownListField)field).Appearance.BackColor.ToString() == unwantedBgColor.ToString())
                        {
                            ((PDFDropDownListField)field).Appearance.BackColor = expectedFieldColor;
                        }
                    }

                    // Runs for every field, so none of the saved report's fields can be edited.
                    field.ReadOnly = true;
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in RenamePDFFields Method - " + ex.Message);
                ExceptionHandler.Publish(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks whether to close. The message warns of an unsaved report when the first tab's
        /// report is filled and nothing was saved. Returns true in silent mode without asking.
        /// </summary>
        private bool ConfirmClose()
        {
            // The default of true covers silent mode, where no question is asked.
            bool retVal = true;
            if (!lgnForm.IsSilentModeOn)
            {
                String userMessage = String.Empty;
                foreach (UltraTab tab in this.ultraTabControl1.Tabs)
                {
                    ShowReport sreport = tabList[tab];
                    // The loop stops after the first tab, so only that report's filled state is
                    // read.
                    m_IsReportFilled = sreport.IsReportFilled;
                    break;
                }

                if (!m_ReportSaved && m_IsReportFilled)
                {
                    // The unsaved-report question appears when the first report is filled and no
                    // save has succeeded; in every other case the plain close question is used.
                    DialogResult = MessageBox.Show((userMessage) + objRM.GetString("msgReportNotSaved",
                        System.Threading.Thread.CurrentThread.CurrentUICulture),
                        (objRM.GetString("appTitle",
                            System.Threading.Thread.CurrentThread.CurrentUICulture)),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                }
                else
                {
                    DialogResult = MessageBox.Show((userMessage) + objRM.GetString("msgCloseReportWin",
                        System.Threading.Thread.CurrentThread.CurrentUICulture),
                        (objRM.GetString("appTitle",
                            System.Threading.Thread.CurrentThread.CurrentUICulture)),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                }

                // Only Yes allows the close; any other answer returns false.
                if (DialogResult == DialogResult.Yes)
                {
                    retVal = true;
                }

                else
                {
                    retVal = false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Enables the login form only when true is passed; this form is brought to the front
        /// either way.
        /// </summary>
        private void showReport_EnableLogin(bool enable)
        {
            if (enable)
            {
                EnableLoginControls();
            }
            
            this.BringToFront();
        }

        /// <summary>
        /// Disabling the form also blocks input to every child control, including the embedded
        /// reports.
        /// </summary>
        private void DisableControlsOnProgress()
        {
            this.Enabled = false;

        }

        private void EnableLoginControls()
        {
            lgnForm.Enabled = true;
        }

        /// <summary>
        /// Builds the About text from resource strings, one per line, beginning with the product
        /// name; if reading them throws, the error is traced and published and no box appears.
        /// </summary>
        private void ShowProductVersion()
        {
            string version = "";
         
            try
            {
                string productName = objRM.GetString("productName", Thread.CurrentThread.CurrentUICulture);
                string productVersion = objRM.GetString("productVersion", Thread.CurrentThread.CurrentUICulture);
                string strCopyRight = objRM.GetString("copyRight", Thread.CurrentThread.CurrentUICulture);
                string strRights = objRM.GetString("rights", Thread.CurrentThread.CurrentUICulture);

                string strAbout = productName + Environment.NewLine + version + Environment.NewLine + productVersion
                    + Environment.NewLine + strCopyRight + Environment.NewLine + strRights;

                MessageBox.Show(strAbout, (objRM.GetString("appTitle", Thread.CurrentThread.CurrentUICulture)), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Error: in method ShowProductVersion, while reading product information from App Config." + ex.Message);
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>
        /// With disposing true, the close question decides everything: Yes disposes the components,
        /// raises EnableControls with true and disposes the form, while No skips all of this,
        /// leaving the form and its components undisposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The finalizer (disposing false) releases the form without asking.
            if (!disposing)
            {
                base.Dispose(disposing);
            }
            else if (ConfirmClose())
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                EnableLoginControl = true;
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// A write-only property: it stores the value and raises EnableControls with it when the
        /// event has subscribers.
        /// </summary>
        public bool EnableLoginControl
        {
            set
            {
                m_EnableLogin = value;
                if (EnableControls != null)
                    EnableControls(m_EnableLogin);
            }
        }

        /// <summary>
        /// Written only by the EnableLoginControl setter.
        /// </summary>
        private bool m_EnableLogin = false;
    }
}
