/*
 * Holds three folder paths as process-wide static fields, each null until some other code assigns
 * it.
 */
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Xml.Schema;
using System.Xml.XPath;

namespace Agilent.Instrumentation.ProcessChecks
{
    public static class Global
    {
        public static string SiteprepTempFolderPath;
        public static string TempMasterDocFolderPath;
        public static string XmlReportFolderPath;
    }
}
