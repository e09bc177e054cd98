/*
 * Collects the outcome of each check run for one product and check type, filing every formatted
 * message into a list chosen by its status, and later turns those lists into a plain-text report
 * and a popup summary. Callers feed results one at a time through AddMessage, which fills a
 * caller-supplied template with the expected value, actual value, three input parameters and the
 * status. GenerateReport and GetPopupString only read the lists, so they reflect whatever was
 * added before they are called. Report headings are localized strings looked up in an embedded
 * resource set using the current UI culture.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using System.Threading;
using System.Reflection;
using System.Diagnostics;

namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// This class indicates engine execution results
    /// </summary>
    public class ExecutionResult
    {
        /// <summary>
        /// Printed as the first two lines of the report and as the popup header; both can be
        /// replaced later through ProductName and CheckType.
        /// </summary>
        string _productName;
        string _checkType;

        /// <summary>
        /// Each message list receives the formatted corrective-action template for one status in
        /// AddMessage; the count properties expose their sizes.
        /// </summary>
        List<string> _passMessages;
        List<string> _warningMessages;
        List<string> _errorMessages;
        List<string> _criticalWarningMessages;
        List<string> _failedToVerifyMessages;
        List<string> _infoOnlyMessages;
        /// <summary>
        /// The popup lists hold formatted popup templates instead, and are read only by
        /// GetPopupString.
        /// </summary>
        List<string> _criticalWarningPopups;
        List<string> _errorPopups;
        List<string> _warningPopups;
        string _expectedValueText;
        string _actualValueText;
        string _correctiveActionText;
        StringBuilder _messageBuilder;
        /// <summary>
        /// Kept so GenerateReport can look up its section headings at report time rather than at
        /// construction.
        /// </summary>
        ResourceManager _resourceManager;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="productName">Product Name</param>
        /// <param name="checkType">Check Type</param>
        public ExecutionResult(string productName, string checkType)
        {
            _productName = productName;
            _checkType = checkType;

            _passMessages = new List<string>();
            _warningMessages = new List<string>();
            _errorMessages = new List<string>();
            _failedToVerifyMessages = new List<string>();
            _infoOnlyMessages = new List<string>();
            _criticalWarningPopups = new List<string>();
            _criticalWarningMessages = new List<string>();
            _warningPopups = new List<string>();
            _errorPopups = new List<string>();
            _messageBuilder = new StringBuilder();

            // Resources are found by base name in the assembly that contains this class; if that
            // resource set is not embedded, the GetString calls throw
            // MissingManifestResourceException.
            _resourceManager = new ResourceManager("Agilent.Instrumentation.ProcessChecks.SitePrepResource", Assembly.GetExecutingAssembly());
            // These lookups use the UI culture current at construction, so a later culture change
            // does not alter them.
            _expectedValueText = _resourceManager.GetString("msgExpectedValue", Thread.CurrentThread.CurrentUICulture);
            _actualValueText = _resourceManager.GetString("msgActualValue", Thread.CurrentThread.CurrentUICulture);
            _correctiveActionText = _resourceManager.GetString("msgCorrectiveAction", Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Adds messages to the result list based on check status
        /// </summary>
        /// <param name="checkStatus">Check Status</param>
        /// <param name="correctiveAction">Corrective Action Text</param>
        /// <param name="popupText">PopupText</param>
        /// <param name="actualValue">Actual Value from Query</param>
        /// <param name="expectedValue">Expecet Value</param>
        public void AddMessage(string checkStatus, string correctiveAction, string popupText, string actualValue, string expectedValue, string [] inputParams)
        {
            _messageBuilder.Remove(0, _messageBuilder.Length);

            // ToLower makes the status match case-insensitively, so "Fail" and "FAIL" both reach
            // the fail case; a status matching no case adds nothing, and a null status throws
            // NullReferenceException.
            switch (checkStatus.ToLower())
            {
                case "pass":
                    // An empty template or the literal "-1" means no message for this check; a
                    // pass never produces a popup.
                    if (!(String.IsNullOrEmpty(correctiveAction) || correctiveAction == "-1" ))
                    {
                        // Placeholders map as {0}=expectedValue, {1}=actualValue,
                        // {2}..{4}=inputParams[0..2] and {5}=checkStatus in its original casing;
                        // for example "Expected {0}, found {1}" with "8 GB" and "4 GB" becomes
                        // "Expected 8 GB, found 4 GB". inputParams needs at least three elements
                        // here or an IndexOutOfRangeException is thrown, and a stray brace in the
                        // template raises FormatException.
                        _passMessages.Add((string.Format(correctiveAction, expectedValue, actualValue, inputParams[0], inputParams[1], inputParams[2], checkStatus)));
                    }
                    break;
                case "warning":
                    if (!String.IsNullOrEmpty(correctiveAction) && correctiveAction != "-1")
                    {
                        _warningMessages.Add(string.Format(correctiveAction, expectedValue, actualValue, inputParams[0], inputParams[1], inputParams[2], checkStatus));
                    }
                    // Popup text is tested only for being non-empty, so unlike the corrective
                    // action a popup of "-1" would still be formatted and added.
                    if (!string.IsNullOrEmpty(popupText))
                    {
                        _warningPopups.Add(string.Format(popupText, expectedValue, actualValue, inputParams[0], inputParams[1], inputParams[2], checkStatus));
                    }
                    break;
                case "fail": 
                    if (!String.IsNullOrEmpty(correctiveAction) && correctiveAction != "-1")
                    {
                        _errorMessages.Add(string.Format(correctiveAction, expectedValue, actualValue, inputParams[0], inputParams[1], inputParams[2], checkStatus));
                    }
                    if (!string.IsNullOrEmpty(popupText))
                    {
                        _errorPopups.Add(string.Format(popupText, expectedValue, actualValue, inputParams[0], inputParams[1], inputParams[2], checkStatus));
                    }
                    break;
                case "critical warning": 
                    if (!String.IsNullOrEmpty(correctiveAction) && correctiveAction != "-1")
                    {
                        _criticalWarningMessages.Add(string.Format(correctiveAction, expectedValue, actualValue, inputParams[0], inputParams[1], inputParams[2], checkStatus));
                    }
                    if (!string.IsNullOrEmpty(popupText))
                    {
                        _criticalWarningPopups.Add(string.Format(popupText, expectedValue, actualValue, inputParams[0], inputParams[1], inputParams[2], checkStatus));
                    }
                    break;
                // A status of "-1" files the message as info-only; any popup text is ignored in
                // this case.
                case "-1":
                    if (!String.IsNullOrEmpty(correctiveAction) && correctiveAction != "-1")
                    {
                        _infoOnlyMessages.Add(string.Format(correctiveAction, expectedValue, actualValue, inputParams[0], inputParams[1], inputParams[2], checkStatus));
                    }
                    break;
            }
        }

        /// <summary>
        /// Generates the text report for result summary
        /// </summary>
        /// <returns></returns>
        public string GenerateReport()
        {
            StringBuilder reportBuilder = new StringBuilder();
            try
            {
                reportBuilder.AppendLine(_productName);
                reportBuilder.AppendLine(_checkType);
                // Uses the current culture's long date format, so the report date text varies with
                // regional settings.
                reportBuilder.AppendLine(DateTime.Now.ToLongDateString());
                // AppendLine of a newline string writes two line breaks, leaving a blank gap
                // before the first section.
                reportBuilder.AppendLine(Environment.NewLine);

                // Sections appear in a fixed order of pass, error, warning and info-only, and each
                // is written only when it has at least one message.
                if (_passMessages.Count > 0)
                {
                    reportBuilder.AppendLine("================================================================================");
                    reportBuilder.AppendLine("--------------------------------------------------------------------------------");
                    reportBuilder.AppendLine(_resourceManager.GetString("msgPassItemsInReport", Thread.CurrentThread.CurrentUICulture));
                    reportBuilder.AppendLine("--------------------------------------------------------------------------------");
                    reportBuilder.AppendLine();
                    foreach (string passMessages in _passMessages)
                    {
                        reportBuilder.AppendLine(passMessages);
                        reportBuilder.AppendLine();
                    }                    
                }

                if (_errorMessages.Count > 0)
                {
                    reportBuilder.AppendLine("================================================================================");
                    reportBuilder.AppendLine("--------------------------------------------------------------------------------");
                    reportBuilder.AppendLine(_resourceManager.GetString("msgErrorItemsInReport", Thread.CurrentThread.CurrentUICulture));
                    reportBuilder.AppendLine("--------------------------------------------------------------------------------");
                    reportBuilder.AppendLine();
                    foreach (string errorMessages in _errorMessages)
                    {
                        reportBuilder.AppendLine(errorMessages);
                        reportBuilder.AppendLine();
                    }                    
                }

                // Critical and ordinary warnings share one heading, with critical warnings listed
                // first.
                if (_criticalWarningMessages.Count > 0 || _warningMessages.Count > 0)
                {
                    reportBuilder.AppendLine("================================================================================");
                    reportBuilder.AppendLine("--------------------------------------------------------------------------------");
                    reportBuilder.AppendLine(_resourceManager.GetString("msgWarningItemsInReport", Thread.CurrentThread.CurrentUICulture));
                    reportBuilder.AppendLine("--------------------------------------------------------------------------------");
                    reportBuilder.AppendLine();
                    if (_criticalWarningMessages.Count > 0)
                    {
                        foreach (string criticalWarningMessages in _criticalWarningMessages)
                        {
                            reportBuilder.AppendLine(criticalWarningMessages);
                            reportBuilder.AppendLine();
                        }
                    }

                    if (_warningMessages.Count > 0)
                    {
                        foreach (string warningMessages in _warningMessages)
                        {
                            reportBuilder.AppendLine(warningMessages);
                            reportBuilder.AppendLine();
                        }
                    }
                }

                if (_infoOnlyMessages.Count > 0)
                {
                    reportBuilder.AppendLine("================================================================================");
                    reportBuilder.AppendLine("--------------------------------------------------------------------------------");
                    reportBuilder.AppendLine(_resourceManager.GetString("msgInfoOnlyItemsInReport", Thread.CurrentThread.CurrentUICulture));
                    reportBuilder.AppendLine("--------------------------------------------------------------------------------");
                    reportBuilder.AppendLine();
                    foreach (string infoOnlyMessages in _infoOnlyMessages)
                    {
                        reportBuilder.AppendLine(infoOnlyMessages);
                        reportBuilder.AppendLine();
                    }
                }

                // The success line depends only on the error and warning lists being empty, so it
                // also appears when no pass messages exist; fail or warning checks whose template
                // was empty or "-1" added nothing and do not block it.
                if (_errorMessages.Count == 0 && _criticalWarningMessages.Count == 0 && _warningMessages.Count == 0)
                {
                    reportBuilder.AppendLine("================================================================================");
                    reportBuilder.AppendLine();
                    reportBuilder.AppendLine(_resourceManager.GetString("msgExecSuccessful", Thread.CurrentThread.CurrentUICulture));
                }

                reportBuilder.AppendLine();
                reportBuilder.AppendLine("================================================================================");
                reportBuilder.AppendLine();
                reportBuilder.AppendLine("================================================================================");                
            }
            catch (Exception exception)
            {
                // Any exception is traced and swallowed, so the caller receives whatever text was
                // built before the failure.
                Trace.WriteLine("Error: Error occured while generating the text report. - " + exception.Message + Environment.NewLine + exception.StackTrace);
            }
            return reportBuilder.ToString();
        }

        /// <summary>
        /// Gets the Popup string list
        /// </summary>
        /// <returns></returns>
        public string GetPopupString()
        {
            StringBuilder popupBuilder = new StringBuilder();
            // Reads the properties, so the header reflects names set after construction; the
            // newline is appended explicitly rather than with AppendLine.
            popupBuilder.Append(ProductName + " :" + this.CheckType + Environment.NewLine);
            // Popups are listed error first, then critical warning, then warning, with no
            // separators; when none were added the result is the header line alone.
            foreach (string errorPopup in _errorPopups)
            {
                popupBuilder.AppendLine(errorPopup);
            }

            foreach (string criticalWarningMessages in _criticalWarningPopups)
            {
                popupBuilder.AppendLine(criticalWarningMessages);
            }

            foreach (string warningPopup in _warningPopups)
            {
                popupBuilder.AppendLine(warningPopup);
            }

            return popupBuilder.ToString();
        }

        /// <summary>
        /// Error Count
        /// </summary>
        public int ErrorCount
        {
            // Counts only fail results that had a usable corrective-action template; popups are
            // not counted.
            get { return _errorMessages.Count; }
        }

        /// <summary>
        /// Gets the Wanring Count
        /// </summary>
        public int WarningCount
        {
            // Ordinary warnings only; critical warnings are counted separately by
            // CriticalWarningsCount.
            get { return _warningMessages.Count; }
        }

        /// <summary>
        /// Gets the Success Count
        /// </summary>
        public int SuccessCount
        {
            get { return _passMessages.Count; }
        }

        /// <summary>
        /// Gets the not verifed count
        /// </summary>
        public int FailedToVerifyCount
        {
            // Returns the size of its list; AddMessage has no status case that files into it.
            get { return _failedToVerifyMessages.Count; }
        }

        /// <summary>
        /// Gets the Info Only count
        /// </summary>
        public int InfoOnlyCount
        {
            get { return _infoOnlyMessages.Count; }
        }

        /// <summary>
        /// Get the Critical Warnings counts
        /// </summary>
        public int CriticalWarningsCount
        {
            get { return _criticalWarningMessages.Count; }
        }

        /// <summary>
        /// Non compatibility count
        /// </summary>
        public int NonCompatibilityCount
        {
            // Not derived from the message lists; it starts at 0 and holds whatever a caller
            // assigns.
            get;
            set;
        }

        /// <summary>
        /// Partial compatibility count
        /// </summary>
        public int PartialCompatibilityCount
        {
            // Likewise caller-assigned, starting at 0, and unrelated to AddMessage.
            get;
            set;
        }
        
        /// <summary>
        /// Product Name
        /// </summary>
        public string ProductName
        {
            get { return _productName; }
            // Changing the name affects the header of any report or popup string generated
            // afterwards.
            set { _productName = value; }
        }

        /// <summary>
        /// Check Type
        /// </summary>
        public string CheckType
        {
            get { return _checkType; }
            // The new value appears in the second report line and in the popup header of later
            // calls.
            set { _checkType = value; }
        }
    }
}
