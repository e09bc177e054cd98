/*
 * Runs the remote executor program as a separate mono process inside a fresh temporary folder and
 * reads back the XML file it writes. Run puts a folder of stub commands on PATH, optionally with a
 * shell script ahead of it that replaces one command. It then starts the program with no
 * arguments, waits up to 30 seconds and loads the result. Each test then checks the power and
 * firewall values the stubs print.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Agilent.Instrumentation.RemoteExecutor;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own folder, which Dispose
    /// deletes.
    /// </summary>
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
        /// directory. DISPLAY comes from xvfb-run. A command given here is a shell script put
        /// before stubs/bin on PATH ($STUBS names stubs/bin). Returns the XML file it wrote.
        /// </summary>
        private XmlDocument Run(string command, string script)
        {
            // Walks up from the test assembly's folder until a folder holding stubs/bin/netsh is
            // found, so the stubs are located wherever the tests are built.
            string stubs = Path.GetDirectoryName(typeof(RemoteExecutorTests).Assembly.Location);
            while (!File.Exists(Path.Combine(stubs, "stubs", "bin", "netsh")))
                stubs = Path.GetDirectoryName(stubs);
            stubs = Path.Combine(stubs, "stubs", "bin");
            Directory.CreateDirectory(Path.Combine(m_dir, "d:", "SitePrepFolder"));
            string bin = Directory.CreateDirectory(Path.Combine(m_dir, "bin")).FullName;
            if (command != null)
            {
                // The script gets a shell line and is written under the command's own name, so the
                // program finds it instead of the stub.
                File.WriteAllText(Path.Combine(bin, command), "#!/bin/sh\n" + script + "\n");
                // Waiting for chmod makes the script executable before the program looks it up on
                // PATH.
                Process.Start("chmod", "+x \"" + Path.Combine(bin, command) + "\"").WaitForExit();
            }

            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(CommandCheck).Assembly.Location + "\"");
            start.UseShellExecute = false;
            start.WorkingDirectory = m_dir;
            // Order matters: the test's bin comes first so its script shadows the stub of the same
            // name, then stubs/bin, then the inherited PATH.
            start.EnvironmentVariables["PATH"] = bin + Path.PathSeparator + stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["STUBS"] = stubs;
            using (Process process = Process.Start(start))
            {
                // A hung run is killed before the assertion fails, so no process outlives the
                // test.
                bool exited = process.WaitForExit(30000);
                if (!exited)
                    process.Kill();
                Assert.True(exited, "RemoteExecutor did not exit");
            }

            XmlDocument info = new XmlDocument();
            info.Load(Path.Combine(m_dir, "d:", "SitePrepFolder", "RemoteSitePrepXml.xml"));
            return info;
        }

        [Fact]
        public void WritesTheXmlFileWithThePowerAndFirewallValuesTheCommandsPrint()
        {
            // No replacement script is given, so every value comes from the stubs as they are.
            XmlDocument info = Run(null, null);
            Assert.Equal("Home/Office Desk", info.SelectSingleNode("/Info/PowerScheme/PowerSchemeName").InnerText);
            Assert.Equal("After 2 hours", info.SelectSingleNode("/Info/PowerScheme/Hibernate").InnerText);
            Assert.Equal("After 20 mins", info.SelectSingleNode("/Info/PowerScheme/Monitor").InnerText);
            Assert.Equal("After 30 mins", info.SelectSingleNode("/Info/PowerScheme/HardDisk").InnerText);
            // Trim because the firewall modes are compared without the white space around them in
            // the element.
            Assert.Equal("Enable", info.SelectSingleNode("/Info/Firewall/OperationalMode").InnerText.Trim());
            Assert.Equal("Disable", info.SelectSingleNode("/Info/Firewall/ExceptionMode").InnerText.Trim());
        }

        /// <summary>
        /// POWERCFG printing its values followed by more lines than a pipe holds; netsh printing
        /// only the message of a deprecated command, in which no mode can be read.
        /// </summary>
        [Theory]
        [InlineData("POWERCFG", "\"$STUBS/POWERCFG\" \"$@\"\ni=0; while [ $i -lt 3000 ]; do printf '    Power Setting GUID: 0012ee47-9041-4b5d-9b77-535fba8b1442  (Hard disk burst ignore time)\\r\\n' || exit 1; i=$((i+1)); done", "Enable")]
        [InlineData("netsh", "printf '\\r\\nIMPORTANT: Command executed successfully.\\r\\nHowever, \"netsh firewall\" is deprecated;\\r\\nuse \"netsh advfirewall firewall\" instead.\\r\\n'", "")]
        public void WritesTheXmlFileWhenACommandPrintsMoreOrOtherLines(string command, string script, string operationalMode)
        {
            // In the first case the POWERCFG script runs the stub and then writes 3000 more lines,
            // while netsh stays the stub, so the mode is still Enable. In the second case netsh
            // prints only a notice, so OperationalMode is expected empty while the power values
            // still arrive.
            XmlDocument info = Run(command, script);
            Assert.Equal("Home/Office Desk", info.SelectSingleNode("/Info/PowerScheme/PowerSchemeName").InnerText);
            Assert.Equal("After 2 hours", info.SelectSingleNode("/Info/PowerScheme/Hibernate").InnerText);
            Assert.Equal(operationalMode, info.SelectSingleNode("/Info/Firewall/OperationalMode").InnerText.Trim());
        }
    }
}
