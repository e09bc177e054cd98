/*
 * Holds the string names of the run parameters, two argument values and the two path separators as
 * constants, so each caller spells them one way.
 */
namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// Names of the command-line and .cfg parameters. They are matched after ToLower(), so every
    /// name is lower case; they are also the keys of the shared argument dictionary.
    /// </summary>
    public static class Constants
    {
        #region Argument names
        /// <summary>
        /// A configuration-level parameter in the .cfg example, where its value is a report folder
        /// such as C:\Reports.
        /// </summary>
        public const string REPORTPATH = "reportpath";
        public const string REPORTNAME = "reportname";
        public const string TEXTREPORTNAME = "textreportname";
        public const string MODE = "mode";
        public const string CONNECTMODE = "connectmode";
        public const string CHECKTYPE = "checktype";
        public const string ORGNAME = "orgname";
        public const string ORGLOC = "orgloc";
        public const string CONTACTNAME = "contactname";
        public const string CONTACTJOBTITLE = "contactjobtitle";
        public const string COMMENTS = "comments";
        public const string CONFIGPATH = "configpath";
        public const string PRODUCTNAME = "productname";
        public const string PRODUCTVERSION = "productversion";
        public const string LOGFILE = "logfile";
        /// <summary>
        /// Product-level, beside apmport; ProcessInfo.Expand lowercases a {gwname} in an expected
        /// value and replaces it from the argument dictionary under this key when present.
        /// </summary>
        public const string GWNAME = "gwname";
        public const string APMPORT = "apmport";
        public const string SOAPSTARTPORT = "soapstartport";
        public const string SOAPPORTRANGE = "soapportrange";
        public const string DSPORTSTART = "dsportstart";
        public const string DSPORTRANGE = "dsportrange";
        public const string SMTPSERVERNAME = "smtpservername";
        public const string SMTPSERVERPORT = "smtpserverport";
        #endregion

        #region Argument values
        /// <summary>
        /// A normal-mode command-line run shows its completion summary in MessageForm.
        /// </summary>
        public const string SILENT = "silent";
        public const string NORMAL = "normal";
        #endregion

        #region Path separators
        /// <summary>
        /// ProcessInfo.Resolve works with the backslash char instead, turning it into
        /// Path.DirectorySeparatorChar before combining paths.
        /// </summary>
        public const string FORWARDSLASHSTR = "/";
        public const string BACKSLASHSTR = "\\";
        #endregion
    }
}
