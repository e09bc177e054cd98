using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Agilent.Instrumentation.RemoteExecutor;
using Xunit;

namespace Tests
{
    public class RemoteExecutorTests : IDisposable
    {
        private readonly string m_dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "remote-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// RemoteExecutor.exe run as the README says: stubs/bin (netsh, POWERCFG) on PATH,
        /// MONO_IOMAP=all, so d:\SitePrepFolder is the folder d:/SitePrepFolder of the working
        /// directory. DISPLAY comes from xvfb-run.
        /// </summary>
        [Fact]
        public void WritesTheXmlFileWithThePowerAndFirewallValuesTheCommandsPrint()
        {
            string stubs = Path.GetDirectoryName(typeof(RemoteExecutorTests).Assembly.Location);
            while (!File.Exists(Path.Combine(stubs, "stubs", "bin", "netsh")))
                stubs = Path.GetDirectoryName(stubs);
            stubs = Path.Combine(stubs, "stubs", "bin");
            Directory.CreateDirectory(Path.Combine(m_dir, "d:", "SitePrepFolder"));

            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(CommandCheck).Assembly.Location + "\"");
            start.UseShellExecute = false;
            start.WorkingDirectory = m_dir;
            start.EnvironmentVariables["PATH"] = stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000));
            }

            XmlDocument info = new XmlDocument();
            info.Load(Path.Combine(m_dir, "d:", "SitePrepFolder", "RemoteSitePrepXml.xml"));
            Assert.Equal("Home/Office Desk", info.SelectSingleNode("/Info/PowerScheme/PowerSchemeName").InnerText);
            Assert.Equal("After 2 hours", info.SelectSingleNode("/Info/PowerScheme/Hibernate").InnerText);
            Assert.Equal("After 20 mins", info.SelectSingleNode("/Info/PowerScheme/Monitor").InnerText);
            Assert.Equal("After 30 mins", info.SelectSingleNode("/Info/PowerScheme/HardDisk").InnerText);
            Assert.Equal("Enable", info.SelectSingleNode("/Info/Firewall/OperationalMode").InnerText.Trim());
            Assert.Equal("Disable", info.SelectSingleNode("/Info/Firewall/ExceptionMode").InnerText.Trim());
        }
    }
}
