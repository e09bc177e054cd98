/*
 * Runs a set of site-preparation checks either headlessly or through an interactive form, and
 * returns the outcome as the process exit code. Main first parses the command line with
 * ArgumentParser and stops if another process with the same name is running. It then creates the
 * working folders and branches on the mode argument. In silent or normal mode it builds an
 * execution unit from either a .cfg configuration or a single product XML, resolves where the
 * reports go, runs the checks, and lets ProcessExecutionResult write the text report and map the
 * result counts to an exit code. Any other mode just opens the login form.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.Resources;
using System.IO;
using System.Reflection;
using System.Configuration;
using System.Collections;
using System.Text;
using System.Windows.Forms;

namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// Holds the entry point and its helpers; every member is static, and they share state only
    /// through ArgumentParser and the Global folder paths.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // Both rendering calls must come before any form or window is created;
            // SetCompatibleTextRenderingDefault throws if a window already exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            int exitCode = 0;
            // Localized strings are loaded from the embedded resource set; only "msgPreInstall" is
            // read, and it becomes the completion message shown in normal mode.
            ResourceManager rm = new ResourceManager("Agilent.Instrumentation.ProcessChecks.SitePrepResource", Assembly.GetExecutingAssembly());

            //  parse the command line arguments
            string errorString = ArgumentParser.ParseArguments(args);

            // Stays null in the interactive branch, where it is never used.
            string processCompleteMessage = null;
            // A non-empty parse error gives exit code -1; no checks are run and nothing is shown
            // from here.
            if (!string.IsNullOrEmpty(errorString))
            {
                exitCode = -1;
            }
            else
            {
                //Check if Siteprep is already running
                string otherProcessName = GetOtherSPProcess();
                // Any other process with the same name makes the run end with -1 before any folder
                // is created or check is run.
                if (!string.IsNullOrEmpty(otherProcessName))
                    return -1;

                // Must run before the checks so that the Global temp, master-document and
                // XML-report folder paths are set.
                Initialization();

                // Silent and normal modes take the same headless path. They differ only in whether
                // ProcessExecutionResult shows a popup at the end; every other mode value opens
                // the interactive form instead.
                if (string.Compare(ArgumentParser.GetArgumentValue(Constants.MODE).ToLower(), Constants.SILENT) == 0
                    || string.Compare(ArgumentParser.GetArgumentValue(Constants.MODE).ToLower(), Constants.NORMAL) == 0)
                {
                    ExecutionUnit exUnit = null;
                    // The form is built in headless mode and never shown here; it serves as the
                    // engine that loads configurations, prepares the execution unit and runs the
                    // checks.
                    LoginForm loginForm = new LoginForm(true);
                    loginForm.Arguments = ArgumentParser.Arguments;
                    // Set for normal mode as well as silent mode.
                    loginForm.IsSilentModeOn = true;

                    string configFilePath = ArgumentParser.GetArgumentValue(Constants.CONFIGPATH);
                    // Left empty unless a "correctivexmlpath" argument was given; it is handed
                    // only to the product XML branch.
                    string correctiveXmlPath = "";
                    if (ArgumentParser.Arguments.ContainsKey("correctivexmlpath"))
                    {
                        correctiveXmlPath = ArgumentParser.GetArgumentValue("correctivexmlpath");
                    }
                    string connectMode;
                    
                    string textReportName = string.Empty;
                    string reportPath = string.Empty;
                    string reportName = string.Empty;

                    // The message is later filled by string.Format with two values: the popup
                    // summary as {0} and the text report path as {1}.
                    processCompleteMessage = rm.GetString("msgPreInstall", Thread.CurrentThread.CurrentUICulture);
                    
                    if (!string.IsNullOrEmpty(configFilePath))
                    {
                        // The test is a case-insensitive substring match anywhere in the path, so
                        // "C:\a.cfg.xml" is treated as a configuration file as well.
                        if (configFilePath.ToLower().Contains(".cfg"))
                        {
                            loginForm.SetExecutionMode(LoginForm.EXECUTION_MODE.CFG);

                            Configuration configObj = loginForm.GetConfigurationObject(configFilePath);
                            

                            //overwrite the corrective action xml file path
                            if (loginForm.Arguments.ContainsKey("correctivexmlpath"))
                            {
                                // The override is applied only when the named file exists, and
                                // then it is applied to every product in the configuration.
                                if (File.Exists(loginForm.Arguments["correctivexmlpath"]))
                                {
                                    foreach (CfgProduct prod in configObj.Products)
                                    {
                                        prod.CorrectiveActionXmlFilename = loginForm.Arguments["correctivexmlpath"];
                                    }
                                }
                            }
                            // The unit is prepared from the whole configuration object; a null
                            // unit ends the run with -1 before the configuration is validated.
                            exUnit = loginForm.PrepareExecutionUnit(null, configObj);
                            if (exUnit == null)
                                return -1;

                            // Merges the configuration's parameters into the form's arguments. A
                            // non-empty result means at least one required value was missing, or
                            // parsing threw an exception, and the run ends with -1.
                            string cfgFileErrorString = ValidateConfigFile(loginForm, configObj);

                            if (!string.IsNullOrEmpty(cfgFileErrorString))
                            {
                                exitCode = -1;
                                return exitCode;
                            }

                            connectMode = ArgumentParser.GetArgumentValue(Constants.CONNECTMODE);
                            textReportName = ArgumentParser.GetArgumentValue(Constants.TEXTREPORTNAME);
                            reportPath = ArgumentParser.GetArgumentValue(Constants.REPORTPATH);
                            reportName = ArgumentParser.GetArgumentValue(Constants.REPORTNAME);

                            // A name that contains a drive colon and whose directory exists is
                            // used as given. Otherwise only the file name part is kept and placed
                            // under reportPath. For example, "D:\out\r.pdf" with D:\out present
                            // stays as it is, while "sub\r.pdf" becomes reportPath\r.pdf.
                            FileInfo fi_ReportName = new FileInfo(reportName);

                            if (reportName.Contains(":") && fi_ReportName.Directory.Exists)
                            {
                                exUnit.PDFReportName = fi_ReportName.FullName;
                            }
                            else
                            {
                                exUnit.PDFReportName = Path.Combine(reportPath, fi_ReportName.Name);
                            }
                            // The local copy is replaced with the resolved name so that later code
                            // sees the same path as the execution unit.
                            reportName = exUnit.PDFReportName;

                            // The text report name is resolved by the same rule, and the result is
                            // what ProcessExecutionResult writes to.
                            fi_ReportName = new FileInfo(textReportName);

                            if (textReportName.Contains(":") && fi_ReportName.Directory.Exists)
                            {
                                exUnit.TextReportName = fi_ReportName.FullName;
                            }
                            else
                            {
                                exUnit.TextReportName = Path.Combine(reportPath, fi_ReportName.Name);
                            }
                            textReportName = exUnit.TextReportName;

                            if (!string.IsNullOrEmpty(connectMode))
                            {
                                loginForm.IsLocal = true;
                            }

                        }
                        else
                        {
                            // Here the config path is taken to be a single product XML file rather
                            // than a configuration.
                            loginForm.SetExecutionMode(LoginForm.EXECUTION_MODE.XML);
                            connectMode = ArgumentParser.GetArgumentValue(Constants.CONNECTMODE);
                            textReportName = ArgumentParser.GetArgumentValue(Constants.TEXTREPORTNAME);
                            reportPath = ArgumentParser.GetArgumentValue(Constants.REPORTPATH);
                            reportName = ArgumentParser.GetArgumentValue(Constants.REPORTNAME);
                            CfgProduct cfgObj = new CfgProduct();
                            cfgObj.ProductXmlFilename = configFilePath;
                            Product productObj;
                            // An invalid product XML path ends the run with -1, and no report
                            // names are resolved.
                            if (loginForm.ValidateProductXmlPath(cfgObj))
                            {
                                productObj = new Product(cfgObj.ProductXmlFilename, correctiveXmlPath);

                                exUnit = loginForm.PrepareExecutionUnit(null, productObj);
                            }
                            else
                                return -1;

                            // An empty name defaults to one derived from the product name; for a
                            // product named X this gives "SitePrepReportFor_X.pdf".
                            if (string.IsNullOrEmpty(reportName))
                            {
                                reportName = "SitePrepReportFor_" + productObj.ProductName + ".pdf";
                            }

                            FileInfo fi_ReportName = new FileInfo(reportName);

                            // The same drive-colon and existing-directory rule as in the .cfg
                            // branch, tested here through the directory's full name.
                            if (reportName.Contains(":") && Directory.Exists(fi_ReportName.Directory.FullName))
                            {
                                exUnit.PDFReportName = fi_ReportName.FullName;
                            }
                            else
                            {
                                exUnit.PDFReportName = Path.Combine(reportPath, fi_ReportName.Name);
                            }
                            reportName = exUnit.PDFReportName;

                            if (string.IsNullOrEmpty(textReportName))
                            {
                                // The text report name defaults the same way, e.g.
                                // "SitePrepReportFor_X.txt" for product X.
                                textReportName = "SitePrepReportFor_" + productObj.ProductName + ".txt";
                            }

                            fi_ReportName = new FileInfo(textReportName);
                            if (textReportName.Contains(":") && Directory.Exists(fi_ReportName.Directory.FullName))
                            {
                                exUnit.TextReportName = fi_ReportName.FullName;
                            }
                            else
                            {
                                exUnit.TextReportName = Path.Combine(reportPath, fi_ReportName.Name);
                            }
                            textReportName = exUnit.TextReportName;
                        }

                        // Any non-empty connect mode value switches the form to local operation,
                        // whatever that value says.
                        if (!string.IsNullOrEmpty(connectMode))
                        {
                            loginForm.IsLocal = true;
                        }
                    }
                    else
                    {
                        // With no config path there is nothing to check: like an invalid product
                        // XML path, the run ends with -1.
                        return -1;
                    }
                    // Runs every check in the unit. The returned list is read as ExecutionResult
                    // items, so an element of any other type would throw when the loop casts it.
                    ArrayList resultList = loginForm.ProcessChecks(exUnit);

                    //Process the execution result
                    exitCode = ProcessExecutionResult(processCompleteMessage, textReportName, reportPath, resultList);
                }
                else
                {
                    // Blocks until the interactive form closes. Its outcome is not passed back,
                    // and the exit code is always 0.
                    Application.Run(new LoginForm(false) { Arguments = ArgumentParser.Arguments });
                    exitCode = 0;
                }
            }

            return exitCode;
        }

        /// <summary>
        /// Creates SiteprepTempFolderName under the user's Documents (Personal) folder, and creates
        /// two subfolders under it. The folder names come from app settings, and a missing key
        /// throws and is caught below.
        /// </summary>
        private static void Initialization()
        {
            try
            {
                // Personal is the user's Documents folder.
                string documentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                DirectoryInfo directoryInfo = new DirectoryInfo(Path.Combine(documentsFolder, ConfigurationManager.AppSettings["SiteprepTempFolderName"].ToString()));
                if (!directoryInfo.Exists)
                {
                    // CreateDirectory also creates any missing parent folders.
                    Directory.CreateDirectory(directoryInfo.FullName);                
                }
                // Each Global path is set only after its folder exists. If a later step throws,
                // the remaining paths keep whatever values they held before.
                Global.SiteprepTempFolderPath = directoryInfo.FullName;


                // Both subfolders sit inside the temp folder, so it has to be resolved first.
                directoryInfo = new DirectoryInfo(Path.Combine(Global.SiteprepTempFolderPath, ConfigurationManager.AppSettings["TempMasterDocFolderName"].ToString()));
                if (!directoryInfo.Exists)
                {
                    Directory.CreateDirectory(directoryInfo.FullName);
                }
                Global.TempMasterDocFolderPath = directoryInfo.FullName;

                directoryInfo = new DirectoryInfo(Path.Combine(Global.SiteprepTempFolderPath, ConfigurationManager.AppSettings["XMLReportFolderName"].ToString()));
                if (!directoryInfo.Exists)
                {
                    Directory.CreateDirectory(directoryInfo.FullName);
                }
                Global.XmlReportFolderPath = directoryInfo.FullName;
            }
            catch (Exception ex)
            {
                // Failures are only traced. Main carries on and runs the checks even when the
                // folders could not be created.
                Trace.WriteLine("Error: Initilization - Error occured while creating temparory folder for siteprep execution. - " + ex.Message + Environment.NewLine + ex.StackTrace);
            }

        }

        /// <summary>
        /// Returns the name of another running process that has the same process name as this one,
        /// or null when there is none. The lookup includes the current process, so it is skipped by
        /// comparing Ids. Matching is by name only, so an unrelated program with the same
        /// executable name also counts.
        /// </summary>
        private static string GetOtherSPProcess()
        {
            Process currentP = Process.GetCurrentProcess();

            Process[] processes = Process.GetProcessesByName(currentP.ProcessName);

            foreach (Process process in processes)
            {
                // if found
                if (process.Id != currentP.Id)
                    return process.ProcessName;
            }

            return null;
        }

        /// <summary>
        /// Copies each recognised configuration parameter into loginForm.Arguments under its
        /// lowercased name. A non-empty value in the configuration wins; otherwise the value
        /// already in the arguments is kept, and if that is empty too an error line is recorded.
        /// reportpath and correctivexmlpath never produce errors: they also require an existing
        /// directory, and they fall back as described below.
        /// </summary>
        private static string ValidateConfigFile(LoginForm loginForm,Configuration configObj)
        {

            List<string> errors = new List<string>();
                        
            try
            {
                // Parameters whose names match no case are ignored.
                foreach (Parameter param in configObj.ConfigParameters)
                {
                    switch (param.Name.ToLower())
                    {
                        case Constants.TEXTREPORTNAME:
                            if (!string.IsNullOrEmpty(param.Value))
                            {
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                            }
                            else
                            {
                                if (loginForm.Arguments.ContainsKey(Constants.TEXTREPORTNAME) && !string.IsNullOrEmpty(loginForm.Arguments[Constants.TEXTREPORTNAME]))
                                {
                                    AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), loginForm.Arguments[Constants.TEXTREPORTNAME]);
                                }
                                else
                                {
                                    errors.Add(param.Name.ToLower() + " - Text report name should not be empty.");
                                }
                            }
                            break;
                        case Constants.REPORTNAME:
                            if (!string.IsNullOrEmpty(param.Value))
                            {
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                            }
                            else
                            {
                                if (loginForm.Arguments.ContainsKey(Constants.REPORTNAME) && !string.IsNullOrEmpty(loginForm.Arguments[Constants.REPORTNAME]))
                                {
                                    AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), loginForm.Arguments[Constants.REPORTNAME]);
                                }
                                else
                                {
                                    errors.Add(param.Name.ToLower() + " - Report name should not be empty.");
                                }
                            }
                            break;
                        case Constants.REPORTPATH:
                            // A report path counts only if the directory exists; otherwise an
                            // existing path from the arguments is tried, and failing that a
                            // default is used.
                            if (!string.IsNullOrEmpty(param.Value) && Directory.Exists(param.Value))
                            {
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                            }
                            else
                            {
                                if (loginForm.Arguments.ContainsKey(Constants.REPORTPATH) && !string.IsNullOrEmpty(loginForm.Arguments[Constants.REPORTPATH]) && Directory.Exists(loginForm.Arguments[Constants.REPORTPATH]))
                                {
                                    AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), loginForm.Arguments[Constants.REPORTPATH]);
                                }
                                else
                                {
                                    // The default is "ProductChecks" beside the application
                                    // folder. With BaseDirectory "C:\App\bin\", the first
                                    // GetParent only strips the trailing separator to give
                                    // C:\App\bin, the second gives C:\App, and the result is
                                    // C:\App\ProductChecks.
                                    AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), Path.Combine(Directory.GetParent(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).FullName).FullName, "ProductChecks"));
                                }
                            }
                            break;
                        case Constants.ORGNAME:
                            if (!string.IsNullOrEmpty(param.Value))
                            {
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                            }
                            else
                            {
                                if (loginForm.Arguments.ContainsKey(Constants.ORGNAME) && !string.IsNullOrEmpty(loginForm.Arguments[Constants.ORGNAME]))
                                {
                                    AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), loginForm.Arguments[Constants.ORGNAME]);
                                }
                                else
                                {
                                    errors.Add(param.Name + " - Organization name should not be empty.");
                                }
                            }
                            break;
                        case Constants.ORGLOC:
                            if (!string.IsNullOrEmpty(param.Value))
                            {
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                            }
                            else
                            {
                                if (loginForm.Arguments.ContainsKey(Constants.ORGLOC) && !string.IsNullOrEmpty(loginForm.Arguments[Constants.ORGLOC]))
                                {
                                    AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), loginForm.Arguments[Constants.ORGLOC]);
                                }
                                else
                                {
                                    errors.Add(param.Name + " - Organization location should not be empty.");
                                }
                            }
                            break;
                        case Constants.CONTACTNAME:
                            if (!string.IsNullOrEmpty(param.Value))
                            {
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                            }
                            else
                            {
                                if (loginForm.Arguments.ContainsKey(Constants.CONTACTNAME) && !string.IsNullOrEmpty(loginForm.Arguments[Constants.CONTACTNAME]))
                                {
                                    AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), loginForm.Arguments[Constants.CONTACTNAME]);
                                }
                                else
                                {
                                    errors.Add(param.Name + " - Contact Name should not be empty.");
                                }
                            }
                            break;
                        case Constants.CONTACTJOBTITLE:
                            if (!string.IsNullOrEmpty(param.Value))
                            {
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                            }
                            else
                            {
                                if (loginForm.Arguments.ContainsKey(Constants.CONTACTJOBTITLE) && !string.IsNullOrEmpty(loginForm.Arguments[Constants.CONTACTJOBTITLE]))
                                {
                                    AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), loginForm.Arguments[Constants.CONTACTJOBTITLE]);
                                }
                                else
                                {
                                    errors.Add(param.Name + " - Contact Job title should not be empty.");
                                }
                            }
                            break;
                        case Constants.MODE:
                            if (!string.IsNullOrEmpty(param.Value))
                            {
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                            }
                            else
                            {
                                if (loginForm.Arguments.ContainsKey(Constants.MODE) && !string.IsNullOrEmpty(loginForm.Arguments[Constants.MODE]))
                                {
                                    AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), loginForm.Arguments[Constants.MODE]);
                                }
                                else
                                {
                                    errors.Add(param.Name + " - Mode should not be empty.");
                                }
                            }
                            break;
                        case Constants.CONNECTMODE:
                            if (!string.IsNullOrEmpty(param.Value))
                            {
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                            }
                            else
                            {
                                if (loginForm.Arguments.ContainsKey(Constants.CONNECTMODE) && !string.IsNullOrEmpty(loginForm.Arguments[Constants.CONNECTMODE]))
                                {
                                    AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), loginForm.Arguments[Constants.CONNECTMODE]);
                                }
                                else
                                {
                                    errors.Add(param.Name + " - Connect Mode should not be empty.");
                                }
                            }
                            break;
                        case "correctivexmlpath":
                            // The corrective path is tested with Directory.Exists here, while
                            // Main's override tests it with File.Exists.
                            if (!string.IsNullOrEmpty(param.Value) && Directory.Exists(param.Value))
                            {
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                            }
                            else
                            {
                                if (loginForm.Arguments.ContainsKey("correctivexmlpath") && !string.IsNullOrEmpty(loginForm.Arguments["correctivexmlpath"]) && Directory.Exists(loginForm.Arguments["correctivexmlpath"]))
                                {
                                    AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), loginForm.Arguments["correctivexmlpath"]);
                                }
                                else
                                {
                                    // With no usable value from either source, the configuration
                                    // value is stored as it is, even when empty, and no error is
                                    // added.
                                    AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                                }
                            }
                            break;

                    }
                    
                }

                // Product parameters are copied without any check, empty values included. When
                // several products set the same name, the last product processed wins, because
                // AddUpdateArguments overwrites.
                foreach (CfgProduct prd in configObj.Products)
                {
                    foreach (Parameter param in prd.ProductParameters)
                    {
                        switch (param.Name.ToLower())
                        {
                            case Constants.GWNAME:
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                                break;
                            case Constants.APMPORT:
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                                break;
                            case Constants.SOAPSTARTPORT:
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                                break;
                            case Constants.SOAPPORTRANGE:
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                                break;
                            case Constants.DSPORTSTART:
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                                break;
                            case Constants.DSPORTRANGE:
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                                break;
                            case Constants.SMTPSERVERNAME:
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                                break;
                            case Constants.SMTPSERVERPORT:
                                AddUpdateArguments(loginForm.Arguments, param.Name.ToLower(), param.Value);
                                break;

                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the processing of any remaining parameters and becomes an
                // error line, so the caller ends the run with -1.
                errors.Add("Error occured while parsing the arguments - " + ex.Message);
                Trace.WriteLine("Error: Error occured while generating the text report. - " + ex.Message + Environment.NewLine + ex.StackTrace);
            }

            // Each error is followed by a newline; with no errors the result is the empty string,
            // which the caller treats as success.
            string errorString = string.Empty;

            foreach (string err in errors)
            {
                errorString = errorString + err + Environment.NewLine;
            }
            return errorString;
        }       

        /// <summary>
        /// Sets the value for key, adding the key if it is absent.
        /// </summary>
        private static void AddUpdateArguments(Dictionary<string, string> dictionary, string key, string value)
        {
            // Callers pass lowercased keys, so a value is replaced or added under the lowercased
            // parameter name.
            if (dictionary.ContainsKey(key))
            {
                dictionary[key] = value;
            }
            else
            {
                dictionary.Add(key, value);
            }
        }

        /// <summary>
        /// Combines all execution results into one text report and one popup summary, writes the
        /// report, shows the popup in normal mode only, and turns the summed counts into an exit
        /// code. The code is 0 when nothing is wrong, -2 for errors, -4 for errors with
        /// non-compatibilities, -3 for critical warnings, and -5 for critical or ordinary warnings
        /// together with partial compatibilities.
        /// </summary>
        private static int ProcessExecutionResult(string checksComplete, string textReportName, string reportPath, ArrayList exResultList)
        {
            string reportString = string.Empty;
            string textReportString = string.Empty;
            string popUpResult = string.Empty;
            string popupSummary = string.Empty;

            int errCount = 0, warnCount = 0, criticalWarnCount = 0, notCompCount = 0, partCompCount = 0;
            int returnExitCode = 0;

            foreach (ExecutionResult exResult in exResultList)
            {
                // Reports are joined with newlines in the order of the result list, with no
                // leading newline before the first one.
                textReportString = exResult.GenerateReport();
                if (string.IsNullOrEmpty(reportString))
                {
                    reportString = textReportString;
                }
                else
                {
                    reportString = reportString + Environment.NewLine + textReportString;
                }
                // Both branches of each counter amount to a plain sum across results; for example,
                // error counts 0, 2 and 3 give 5.
                if (errCount == 0)
                {
                    errCount = exResult.ErrorCount;
                }
                else
                {
                    errCount += exResult.ErrorCount;
                }
                if (criticalWarnCount == 0)
                {
                    criticalWarnCount = exResult.CriticalWarningsCount;
                }
                else
                {
                    criticalWarnCount += exResult.CriticalWarningsCount;
                }

                if (warnCount == 0)
                {
                    warnCount = exResult.WarningCount;
                }
                else
                {
                    warnCount += exResult.WarningCount;
                }
                // Popup strings are joined the same way as the reports; an empty summary
                // suppresses the popup.
                popUpResult = exResult.GetPopupString();
                if (string.IsNullOrEmpty(popupSummary))
                {
                    popupSummary = popUpResult;
                }
                else
                {
                    popupSummary = popupSummary + Environment.NewLine + popUpResult;
                }
                if (notCompCount == 0)
                {
                    notCompCount = exResult.NonCompatibilityCount;
                }
                else
                {
                    notCompCount += exResult.NonCompatibilityCount;
                }
                if (partCompCount == 0)
                {
                    partCompCount = exResult.PartialCompatibilityCount;
                }
                else
                {
                    partCompCount += exResult.PartialCompatibilityCount;
                }
            }
            
            // A name containing a path separator is written as given; a bare file name is placed
            // under reportPath. Any existing file is overwritten.
            if (textReportName.Contains(Constants.FORWARDSLASHSTR) || textReportName.Contains(Constants.BACKSLASHSTR))
            {
                File.WriteAllText(textReportName, reportString);
            }
            else
            {
                File.WriteAllText(Path.Combine(reportPath, textReportName), reportString);
            }
            // Silent mode never shows the popup. In normal mode ShowDialog blocks until the user
            // closes it, and only then is the exit code returned.
            if (!string.IsNullOrEmpty(popupSummary) && string.Compare(ArgumentParser.GetArgumentValue(Constants.MODE).ToLower(), Constants.NORMAL) == 0)
            {
                // The displayed path comes from Path.Combine, which returns textReportName
                // unchanged when it is already rooted, so it matches the file that was written.
                MessageForm popupMessage = new MessageForm(string.Format(checksComplete, popupSummary, Path.Combine(reportPath, textReportName)), ArgumentParser.GetArgumentValue(Constants.PRODUCTNAME));
                popupMessage.ShowDialog();
            }
            // Errors take precedence over warnings. For example, 1 error with 0
            // non-compatibilities gives -2, and 1 error with 2 non-compatibilities gives -4.
            if (errCount > 0)
            {
                returnExitCode = -2;
                if (notCompCount > 0)
                {
                    returnExitCode = -4;
                }
                return returnExitCode;
            }
            else
            {
                // Reached only with no errors. 1 critical warning with 0 partial compatibilities
                // gives -3; with 1 or more it gives -5.
                if (criticalWarnCount > 0)
                {
                    returnExitCode = -3;
                    if (partCompCount > 0)
                    {
                        returnExitCode = -5;
                    }
                    return returnExitCode;
                }
                else
                {
                    // Ordinary warnings change the code only together with partial
                    // compatibilities: 3 warnings and 1 partial gives -5, while 3 warnings and 0
                    // partial stays 0.
                    if (warnCount > 0)
                    {
                        if (partCompCount > 0)
                        {
                            returnExitCode = -5;
                            return returnExitCode;
                        }
                    }
                }
            }
            return returnExitCode;
        }
    }
}
