/*
 * Keeps program arguments as string keys and values in one static dictionary that ParseArguments
 * fills from "key=value" arguments, collecting errors into a single newline-separated string. Each
 * argument's key is lowercased and matched against a fixed set of keys, its value is checked by
 * ValidateParam, and it is stored under that key. GetArgumentValue, SetArgumentValue and Arguments
 * then read, change or replace the same dictionary, so every caller sees one shared state.
 * ParseArguments uses Add, so if a key is already present, for example from SetArgumentValue,
 * parsing stops with one error.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using System.Diagnostics;
using System.IO;
namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// Static store for command-line arguments, given as key=value pairs. Its dictionary is also
    /// shared with the login form and updated in place from configuration files.
    /// </summary>
    public class ArgumentParser
    {
        //argument container
        private static Dictionary<string, string> _arguments = null;

        // usage string - shows the list of expected arguments
        private static string _usageString = string.Empty;

        /// <summary>
        /// Runs once, before the first use of any static member, so the dictionary exists before
        /// ParseArguments or the accessors touch it.
        /// </summary>
        static ArgumentParser()
        {
            // The default comparer is case-sensitive, so GetArgumentValue must be given the key
            // exactly as it was stored, which is the constant or literal used in each case below.
            _arguments = new Dictionary<string, string>();

            // Usage text exposed through UsageString. It is built once and never changes.
            _usageString = "SitePrepTool.exe targetfilelocation=value1 " + Constants.MODE + "=value1 " + Constants.CONNECTMODE + "=value3 " + Constants.CHECKTYPE + "=value4 " + Constants.ORGNAME + "=value5 "
                + Constants.ORGLOC + "=value6 " + Constants.CONTACTNAME + "=value7 " + Constants.CONTACTJOBTITLE + "=value8 " + Constants.COMMENTS + "=value9 "
                + Constants.CONFIGPATH + "=value10 " + Constants.PRODUCTNAME + "=value11 " + Constants.PRODUCTVERSION + "=value12 " + Constants.LOGFILE + "=value" +
                Environment.NewLine + Environment.NewLine +
                Constants.REPORTPATH.PadRight(45, ' ') + "-" + "Directory for saving the report files" + Environment.NewLine +
                Constants.MODE.PadRight(45, ' ') + "-" + "Expected value silent or normal" + Environment.NewLine +
                Constants.CONNECTMODE.PadRight(45, ' ') + "-" + "Expected value local or remote" + Environment.NewLine +
                Constants.CHECKTYPE.PadRight(45, ' ') + "-" + "Expected value is preinstall or postinstall" + Environment.NewLine +
                Constants.ORGNAME.PadRight(45, ' ') + "-" + "Organization name" + Environment.NewLine +
                Constants.ORGLOC.PadRight(45, ' ') + "-" + "Organization location" + Environment.NewLine +
                Constants.CONTACTNAME.PadRight(45, ' ') + "-" + "Contact name" + Environment.NewLine +
                Constants.CONTACTJOBTITLE.PadRight(45, ' ') + "-" + "Contact job title" + Environment.NewLine +
                Constants.COMMENTS.PadRight(45, ' ') + "-" + "Comments" + Environment.NewLine +
                Constants.CONFIGPATH.PadRight(45, ' ') + "-" + "Path for checks XML"  + Environment.NewLine +
                Constants.PRODUCTNAME.PadRight(45, ' ') + "-" + "Product name" + Environment.NewLine +
                Constants.PRODUCTVERSION.PadRight(45, ' ') + "-" + "Version of the product" + Environment.NewLine + 
                Constants.TEXTREPORTNAME.PadRight(45, ' ') + "-" + "Text file in which the execution result would be written." + Environment.NewLine +
                Constants.GWNAME.PadRight(45,' ') + "-" + "Gateway Name. This is required for RA products only";
        }
        /// <summary>
        /// Parses each key=value argument. Keys are matched case-insensitively, while values keep
        /// their case. Unknown keys are ignored. Returns the errors one per line, or an empty
        /// string when there are none.
        /// </summary>
        public static string ParseArguments(string[] args)
        {
            // Built from the errors list only at the end, so the text keeps the order in which
            // arguments were seen.
            string errorString = string.Empty;
            List<string> errors = new List<string>();
            // One try covers the whole loop, so an exception ends parsing at that argument, while
            // values already added stay in the dictionary.
            try
            {
                // A null args array throws here and is reported through the catch as a single
                // parsing error.
                foreach (string arg in args)
                {
                    // Only the first "=" splits, so a value may itself contain "=". For example,
                    // "orgname=a=b" stores "a=b".
                    string[] argFactors = arg.Split(new string[] { "=" }, 2, StringSplitOptions.None);
                    // Only the key is lowercased, so a case label matches only if its constant is
                    // all lowercase. An argument with no "=" yields a single element. An empty or
                    // unknown key matches no case and is skipped without error.
                    switch (argFactors[0].ToLower())
                    {
                        // ValidateParam runs before Directory.Exists, so a missing value reports
                        // one empty-value error and no path error.
                        case Constants.REPORTPATH:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            // The report path must already exist, because it is never created.
                            if (!Directory.Exists(argFactors[1]))
                            {
                                // The message uses the key as typed, so "ReportPath=x" reports
                                // "ReportPath - Path is not valid".
                                errors.Add(argFactors[0] + " - Path is not valid");
                                // The value is not stored, so GetArgumentValue for this key later
                                // returns an empty string.
                                break;
                            }
                            // Add throws if a key repeats. The catch below then records a single
                            // error and stops parsing the remaining arguments.
                            ArgumentParser._arguments.Add(Constants.REPORTPATH, argFactors[1]);
                            break;
                        // The value is stored as given; nothing here checks it against the silent
                        // and normal values named in the usage text.
                        case Constants.MODE:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.MODE, argFactors[1]);
                            break;
                        case Constants.CONNECTMODE:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.CONNECTMODE, argFactors[1]);
                            break;
                        case Constants.CHECKTYPE:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.CHECKTYPE, argFactors[1]);
                            break;
                        case Constants.ORGNAME:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.ORGNAME, argFactors[1]);
                            break;
                        case Constants.ORGLOC:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.ORGLOC, argFactors[1]);
                            break;
                        case Constants.CONTACTNAME:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.CONTACTNAME, argFactors[1]);
                            break;
                        case Constants.CONTACTJOBTITLE:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.CONTACTJOBTITLE, argFactors[1]);
                            break;
                        case Constants.COMMENTS:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.COMMENTS, argFactors[1]);
                            break;
                        case Constants.CONFIGPATH:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.CONFIGPATH, argFactors[1]);
                            break;
                        case Constants.PRODUCTNAME:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.PRODUCTNAME, argFactors[1]);
                            break;
                        case Constants.PRODUCTVERSION:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.PRODUCTVERSION, argFactors[1]);
                            break;
                        case Constants.TEXTREPORTNAME:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.TEXTREPORTNAME, argFactors[1]);
                            break;
                        case Constants.GWNAME:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.GWNAME, argFactors[1]);
                            break;

                        // This key and the port, SMTP, correctivexmlpath and dbinstance keys below
                        // are accepted even though UsageString does not list them. Port values are
                        // stored as text with no numeric check.
                        case Constants.APMPORT:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.APMPORT, argFactors[1]);
                            break;

                        case Constants.SOAPSTARTPORT:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.SOAPSTARTPORT, argFactors[1]);
                            break;
                        case Constants.SOAPPORTRANGE:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.SOAPPORTRANGE, argFactors[1]);
                            break;

                        case Constants.DSPORTSTART:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.DSPORTSTART, argFactors[1]);
                            break;

                        case Constants.DSPORTRANGE:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.DSPORTRANGE, argFactors[1]);
                            break;

                        case Constants.SMTPSERVERNAME:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.SMTPSERVERNAME, argFactors[1]);
                            break;

                        case Constants.SMTPSERVERPORT:
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add(Constants.SMTPSERVERPORT, argFactors[1]);
                            break;
                        // The key is a literal, so it must be read back as "correctivexmlpath".
                        case "correctivexmlpath":
                            if (!ValidateParam(argFactors, errors))
                                continue;
                            ArgumentParser._arguments.Add("correctivexmlpath", argFactors[1]);
                            break;
                        // Unlike the other keys, this one skips ValidateParam, so "dbinstance" and
                        // "dbinstance=" are both accepted. "dbinstance=  SQL1 " stores "SQL1".
                        case "dbinstance":
                            // dbinstance is allowed without a value and is stored as null. When a
                            // value is given, it is trimmed.
                            if (argFactors.Length < 2)
                                ArgumentParser._arguments.Add("dbinstance", null);
                            else
                                ArgumentParser._arguments.Add("dbinstance", argFactors[1].Trim());
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message reaches the returned string, and later arguments are
                // not examined.
                errors.Add("Error occured while parsing the arguments - " + ex.Message);
                // The stack trace goes to the Trace listeners only, not to the caller.
                Trace.WriteLine("Error: Error occured while generating the text report. - " + ex.Message + Environment.NewLine + ex.StackTrace);
            }

            // Each error is followed by a newline, so two errors give "a - ...", newline, "b -
            // ...", newline, and a non-empty result always ends with a newline.
            foreach (string err in errors)
            {
                errorString = errorString + err + Environment.NewLine;
            }
            // An empty result means no argument failed. Unknown keys never make it non-empty.
            return errorString;
        }

        /// <summary>
        /// Returns true only when a value follows the "=" and is non-empty. Adding any message is
        /// the caller's cue to skip storing the value.
        /// </summary>
        private static bool ValidateParam(string[] argFactors, List<string> errorMessages)
        {
            bool success = true;
            try
            {
                // A missing "=" or an empty value adds an error. The caller then skips the
                // argument and goes on parsing the rest.
                if (argFactors.Length < 2 || string.IsNullOrEmpty(argFactors[1]))
                {
                    // A whitespace-only value such as "mode= " is not empty, so it passes and " "
                    // is stored.
                    errorMessages.Add(argFactors[0] + " - Parameter can not be null or empty");
                    success = false;
                }
            }
            catch (Exception)
            {
                // Reached if argFactors or errorMessages is null. It returns false without adding
                // a message.
                success = false;
            }
            return success;
        }
        #region Get/Set methods
        /// <summary>
        /// Get the valuse of an argument
        /// </summary>
        /// <param name="argumentName"></param>
        /// <returns></returns>
        public static string GetArgumentValue(string argumentName)
        {
            // if exists return it
            if (_arguments.ContainsKey(argumentName))
                return _arguments[argumentName];

            // else return empty string
            return string.Empty;
        }

        /// <summary>
        /// Set the value of an argument
        /// return true if argument already exists else false
        /// </summary>
        /// <param name="argumentName"></param>
        /// <param name="argumentValue"></param>
        public static bool SetArgumentValue(string argumentName, string argumentValue)
        {
            // Returns true when an existing value was replaced, and false when a new key was
            // added.
            bool found = false;
            // if the argument name exists
            // update the value
            if (_arguments.ContainsKey(argumentName))
            {
                // A replaced value is simply overwritten; the old value is not kept.
                found = true;
                // Updating through the indexer, rather than Add, means calling this again for a
                // key never throws. A null value is stored as is.
                _arguments[argumentName] = argumentValue;
            }

            else
            {
                // if does not exist add the argument with its value
                _arguments.Add(argumentName, argumentValue);
                // A null argumentName makes ContainsKey throw before this point, so only non-null
                // keys reach here.
                found = false;
            }

            // For example, setting "mode" after ParseArguments stored it returns true. Setting it
            // on an empty dictionary returns false.
            return found;
        }

        /// <summary>
        /// Usage text: the expected arguments
        /// </summary>
        public static string UsageString
        {
            // Returns the text built in the static constructor, which no member changes afterward.
            get { return _usageString; }
        }

        /// <summary>
        /// Get/ Set the arguments container
        /// </summary>
        public static Dictionary<string, string> Arguments
        {
            // Returns the live dictionary, so changes a caller makes to it are seen by
            // GetArgumentValue and ParseArguments.
            get { return _arguments; }
            // The whole dictionary reference is swapped, including its comparer, so a replacement
            // with a case-insensitive comparer would change how every later lookup matches keys.
            set 
            {
                // A null assignment is ignored, so the dictionary is never null.
                if (value != null)
                    _arguments = value; 
            }
        }
        #endregion
    }
}
