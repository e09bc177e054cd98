using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Diagnostics;
namespace Agilent.Instrumentation.RemoteExecutor
{
    /// <summary>
    /// This class is create to get PowerConfig of local machine and Firewall settings of local machine
    /// </summary>
    public partial class CommandCheck : Form
    {
        #region Variables
        private string m_exceptionMode = null;
        private string m_operationalMode = null;
        #region Power
        //string for Setting.
        private string m_hibernateOffAC = null;
        private string m_diskOffAC = null;
        private string m_monitorOffAC = null;
        //Default Power Scheme
        private string m_powerScheme = null;
        #endregion
        #endregion

        #region Construtor
        public CommandCheck()
        {
            InitializeComponent();

        }
        #endregion

        #region CommandCheck_Load
        /// <summary>
        /// This event called when form load
        /// </summary>
        /// <param name="sender">CommandCheck</param>
        /// <param name="e">Arguments</param>
        private void CommandCheck_Load(object sender, EventArgs e)
        {
            GetFirewallSettings();
            GetPowerConfigSettings();
            CreateFile();
        }
        #endregion

        #region GetFirewallSettings
        /// <summary>
        /// To get firewall settings
        /// </summary>
        private void GetFirewallSettings()
        {
            ProcessStartInfo pStartInfo = new ProcessStartInfo("netsh");
            pStartInfo.Arguments = "firewall show opmode";
            pStartInfo.RedirectStandardOutput = true;
            pStartInfo.CreateNoWindow = true;
            pStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            pStartInfo.UseShellExecute = false;
            Process pProcess;
            // The command is started with no window and its standard output redirected, so the
            // text can be parsed here rather than shown.
            pProcess = Process.Start(pStartInfo);
            StreamReader mySR = pProcess.StandardOutput;
            // The reader collects the whole output before the exit is awaited, so a command that
            // writes more than the pipe holds is not left blocked.
            string strValue = mySR.ReadToEnd();
            pProcess.WaitForExit();
            pProcess.Dispose();
            // Splitting on '\r' leaves each following line starting with '\n', which is why every
            // entry is trimmed before use.
            string[] arrstrValue = strValue.Split('\r');
            try
            {
                strValue = arrstrValue[3].Trim();
                string[] arrstrFirewallMode = strValue.Split('=');
                // Keeps the text after the first '=' as it is, without trimming; text after a second
                // '=' is dropped.
                m_operationalMode = arrstrFirewallMode[1];
                strValue = arrstrValue[4].Trim();
                string[] arrstrExceptionMode = strValue.Split('=');
                m_exceptionMode = arrstrExceptionMode[1];
            }
            catch (IndexOutOfRangeException)
            {
                // Output in another layout (fewer lines, or no '=') leaves the modes not read empty.
            }
        }
        #endregion

        #region GetPowerConfigSettings
        /// <summary>
        /// To get power config settings
        /// </summary>
        private void GetPowerConfigSettings()
        {
            ProcessStartInfo pStartInfo = new ProcessStartInfo("POWERCFG");
            pStartInfo.Arguments = "/Query";
            pStartInfo.RedirectStandardOutput = true;
            pStartInfo.CreateNoWindow = true;
            pStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            pStartInfo.UseShellExecute = false;
            Process pProcess;
            pProcess = Process.Start(pStartInfo);
            StreamReader mySR = pProcess.StandardOutput;
            // As for the firewall: the whole output is read before the exit is awaited.
            string strValue = mySR.ReadToEnd();
            pProcess.WaitForExit();
            pProcess.Dispose();
            // Every value below is taken by fixed line position in the query output, so a
            // different layout shifts all of them; lines that are missing leave their values empty.
            string[] arrstrValue = strValue.Split('\r');
            try
            {
                //Get Power Scheme.
                strValue = arrstrValue[3].Trim();
                m_powerScheme = GetStringAfterLongSpace(strValue);
                #region Monitor
                //Get Monitor.
                strValue = arrstrValue[5].Trim();
                m_monitorOffAC = GetStringAfterLongSpace(strValue);
                #endregion Monitor
                #region Disk
                //Get Monitor (DC) and Disk (AC)
                strValue = arrstrValue[6].Trim();
                string strMonitorOffDC = GetStringAfterLongSpace(strValue);
                strValue = arrstrValue[7].Trim();
                m_diskOffAC = GetStringAfterLongSpace(strValue);
                #endregion Disk
                #region Standby
                //Get Disk (DC)
                strValue = arrstrValue[8].Trim();
                string strDiskOffDC = GetStringAfterLongSpace(strValue);
                #endregion Standby
                #region Hibernate
                //Get Hibernate
                strValue = arrstrValue[11].Trim();
                m_hibernateOffAC = GetStringAfterLongSpace(strValue);
                strValue = arrstrValue[12].Trim();
                string strHibernateOffDC = GetStringAfterLongSpace(strValue);
                #endregion
            }
            catch (IndexOutOfRangeException)
            {
            }
        }
        #endregion

        #region CreateFile
        /// <summary>
        /// this method create the D:\\SitePrepFolder\RemoteSitePrepXml.xml and puts the power config settings and firewall settings according to LocalMachine
        /// </summary>
        private void CreateFile()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode documentNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(documentNode);
            XmlNode nodeEnvironment = xmlDoc.CreateElement("Info");
            xmlDoc.AppendChild(nodeEnvironment);

            XmlNode nodePowerScheme = xmlDoc.CreateElement("PowerScheme");
            nodeEnvironment.AppendChild(nodePowerScheme);

            XmlNode nodePowerSchemeName = xmlDoc.CreateElement("PowerSchemeName");
            nodePowerSchemeName.AppendChild(xmlDoc.CreateTextNode(m_powerScheme));
            nodePowerScheme.AppendChild(nodePowerSchemeName);

            XmlNode nodePowerHibernate = xmlDoc.CreateElement("Hibernate");
            nodePowerHibernate.AppendChild(xmlDoc.CreateTextNode(m_hibernateOffAC));
            nodePowerScheme.AppendChild(nodePowerHibernate);

            XmlNode nodePowerMonitor = xmlDoc.CreateElement("Monitor");
            nodePowerMonitor.AppendChild(xmlDoc.CreateTextNode(m_monitorOffAC));
            nodePowerScheme.AppendChild(nodePowerMonitor);

            XmlNode nodePowerHardDisk = xmlDoc.CreateElement("HardDisk");
            nodePowerHardDisk.AppendChild(xmlDoc.CreateTextNode(m_diskOffAC));
            nodePowerScheme.AppendChild(nodePowerHardDisk);

            XmlNode nodeFirewall = xmlDoc.CreateElement("Firewall");
            nodeEnvironment.AppendChild(nodeFirewall);

            XmlNode operationalMode = xmlDoc.CreateElement("OperationalMode");
            operationalMode.AppendChild(xmlDoc.CreateTextNode(m_operationalMode));
            nodeFirewall.AppendChild(operationalMode);

            XmlNode exceptionMode = xmlDoc.CreateElement("ExceptionMode");
            exceptionMode.AppendChild(xmlDoc.CreateTextNode(m_exceptionMode));
            nodeFirewall.AppendChild(exceptionMode);
            // The folder is not created here; if it is missing, Save throws
            // DirectoryNotFoundException.
            xmlDoc.Save("d:\\SitePrepFolder\\RemoteSitePrepXml.xml");
            // Closing the form (which also disposes it) ends Application.Run, so the program exits
            // right after the file is written.
            this.Close();
        }
        #endregion

        #region GetStringAfterLongSpace
        /// <summary>
        /// Used to get String after long space in String
        /// </summary>
        /// <param name="strString">String to check</param>
        /// <returns>String if long space found other wiese empty string</returns>
        private string GetStringAfterLongSpace(string strString)
        {
            string retString = string.Empty;
            int iCount = 0;
            try
            {
                if (!string.IsNullOrEmpty(strString))
                {
                    for (int iIndex = 0; iIndex < strString.Length; iIndex++)
                    {
                        if (strString[iIndex] == ' ')
                            iCount++;
                        else
                        {
                            // A lone space resets the count, so the split happens only after at
                            // least two spaces in a row.
                            if (iCount < 2)
                                iCount = 0;
                            else
                            {
                                retString = strString.Substring(iIndex, strString.Length - iIndex);
                                break;
                            }
                        }
                    }

                }
            }
            catch
            {
                retString = string.Empty;
            }
            return retString;
        }
        #endregion
    }
}
