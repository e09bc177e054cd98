/*
 * Runs GatherInfo.Gather against a remote machine named GI-TESTPC that HostFixture describes.
 * Registry values are seeded through HostFixture, and gatherinfo.xml gives the host's credentials
 * and WMI instances. Each test writes a ConfigInfo file of GroupInfo and Info checks, and Gather
 * turns it into a NameValueCollection keyed mostly by Info name. The assertions show how raw
 * values become results such as Installed, Not Determined, derived lines and counts. All seeded
 * keys sit under one test key, and each instance gets its own temp folder for the config and INI
 * files.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using Agilent.Instrumentation.InfoGathering;
using Xunit;

namespace Tests
{
    /// <summary>
    /// GatherInfo.Gather on a described remote host: registry values seeded under MONO_REGISTRY_PATH, WMI
    /// instances in a host description file, an INI file on disk.
    /// </summary>
    public class GatherInfoTests : IDisposable
    {
        private const string Machine = "GI-TESTPC";
        private const string Hkey = @"HKEY_LOCAL_MACHINE\SOFTWARE\GatherInfoTest";
        /// <summary>
        /// Matches the checks' ostype attribute to the bitness of the machine running the tests, so
        /// ostype-filtered checks apply here.
        /// </summary>
        private static readonly string OsType = Environment.Is64BitOperatingSystem ? "Bit64" : "Bit32";
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "gatherinfo-" + Guid.NewGuid().ToString("N"));

        public GatherInfoTests()
        {
            HostFixture.Init();
            Directory.CreateDirectory(m_dir);
            // The host accepts user LAB\tester with password pw1. productState values 397568 and
            // 393472 appear in the virus-protection filter below, and 266240 does not.
            HostFixture.WriteHosts("gatherinfo.xml",
                "<Hosts><Host name='" + Machine + "' user='LAB\\tester' password='pw1'>" +
                "<Namespace name='root\\cimv2'><Win32_Service Name='Spooler' State='Running'/><Win32_Service Name='Fax' State='Stopped'/></Namespace>" +
                "<Namespace name='root\\SecurityCenter2'><AntiVirusProduct displayName='Defender' productState='397568'/>" +
                "<AntiVirusProduct displayName='OtherAV' productState='393472'/><AntiVirusProduct displayName='ThirdAV' productState='266240'/></Namespace>" +
                "</Host></Hosts>");
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Rewrites config.xml on every call and uses a new GatherInfo, so nothing from one gather
        /// carries into the next.
        /// </summary>
        private NameValueCollection Gather(string groups, string password = "pw1")
        {
            string config = Path.Combine(m_dir, "config.xml");
            File.WriteAllText(config, "<ConfigInfo>" + groups + "</ConfigInfo>");
            GatherInfo gatherInfo = new GatherInfo();
            // Code 1000 picks which checks run: RegInfo or IniInfo entries with os='1000' or with
            // no os attribute. os='601' entries are skipped, as the folder-options test shows.
            gatherInfo.SetOSVersionCode("1000");
            // Arguments are user, password, domain and machine; with a refused login the access
            // test shows Gather returning null.
            return gatherInfo.Gather(config, "tester", password, "LAB", Machine);
        }

        [Fact]
        public void RegistryChecks_ReadSeededValues_AndReportMissingAsNotDetermined()
        {
            HostFixture.SetRegistryValue(Hkey + @"\Usb", "Version", "2.1");
            HostFixture.SetRegistryValue(Hkey + @"\Themes", "CurrentTheme", @"C:\Windows\Resources\Themes\aero.theme");
            HostFixture.SetRegistryValue(Hkey + @"\IE", "Version", "9.11.9600");
            HostFixture.SetRegistryValue(Hkey + @"\Bits", "IsAPI", 1, Microsoft.Win32.RegistryValueKind.DWord);
            HostFixture.SetRegistryValue(Hkey + @"\Bits", "Manager", 0, Microsoft.Win32.RegistryValueKind.DWord);

            NameValueCollection values = Gather(
                "<GroupInfo name='USBDriver'><Info name='USBDriver'><RegInfo ostype='" + OsType + "' key='" + Hkey + @"\Usb' value='Version'/></Info></GroupInfo>" +
                "<GroupInfo name='Theme'><Info name='Theme'><RegInfo key='" + Hkey + @"\Themes' value='CurrentTheme'/></Info></GroupInfo>" +
                "<GroupInfo name='UserAccountControl'><Info name='UserAccountControl'><RegInfo key='" + Hkey + @"\Absent' value='ConsentPromptBehaviorAdmin'/></Info></GroupInfo>" +
                "<GroupInfo name='Browser'><Info name='MicrosoftIEVersion'><RegInfo os='1000' key='" + Hkey + @"\IE' value='svcVersion'/>" +
                "<RegInfo os='1000' key='" + Hkey + @"\IE' value='Version'/></Info></GroupInfo>" +
                "<GroupInfo name='BITSConfiguration'><Info name='BITSIsAPIStatus'><RegInfo os='1000' key='" + Hkey + @"\Bits' value='IsAPI'/></Info>" +
                "<Info name='BITSManagerStatus'><RegInfo os='1000' key='" + Hkey + @"\Bits' value='Manager'/></Info></GroupInfo>");

            // The version check reports Installed rather than the stored 2.1, Theme keeps only the
            // file name of the stored path, and a missing key gives Not Determined.
            Assert.Equal("Installed", values["USBDriver"]);
            Assert.Equal("aero.theme", values["Theme"]);
            Assert.Equal("Not Determined", values["UserAccountControl"]);
            // svcVersion is absent, so the next RegInfo in the same Info supplies Version.
            Assert.Equal("9.11.9600", values["MicrosoftIEVersion"]);
            // A DWORD read where the check asks for a string.
            Assert.Equal("11", values["BITSIsAPIStatus"]);
            // The seeded DWORDs 1 and 0 come back as 11 and 10.
            Assert.Equal("10", values["BITSManagerStatus"]);
        }

        [Fact]
        public void WmiChecks_AnswerFromHost_WithFiltersAndCheckKeys()
        {
            NameValueCollection values = Gather(
                "<GroupInfo name='Services'>" +
                "<Info name='SpoolerState'><WMIInfo namespace='root\\cimv2' class='Win32_Service' property='State' filtername='Name' filtervalue='Spooler'/></Info>" +
                "<Info name='SpoolerCheck'><WMIInfo expected='SpoolerState'/></Info>" +
                "<Info name='DiskSize'><WMIInfo namespace='root\\cimv2' class='Win32_LogicalDisk' property='Size' filtername='Description' filtervalue='Fixed'/></Info>" +
                "</GroupInfo><GroupInfo name='VirusProtection'>" +
                "<Info name='VirusProtectionActivated'><WMIInfo namespace='root\\SecurityCenter2' class='AntiVirusProduct' filtername='productState' filtervalue='397568,393472'/></Info>" +
                "<Info name='VirusProtectionActivatedCount'><WMIInfo expected='VirusProtectionActivated'/></Info></GroupInfo>");

            Assert.Equal("Running", values["SpoolerState"]);
            // An Info whose WMIInfo carries only expected derives its result from the Info it
            // names, here 1 for SpoolerState's Running.
            Assert.Equal("1", values["SpoolerCheck"]);
            // The host describes no disk.
            Assert.Equal("Not Retrievable", values["DiskSize"]);
            // filtervalue lists comma-separated alternatives, so two of the three products match.
            // Each match becomes a "displayName is On" line ending in Environment.NewLine.
            Assert.Equal("Defender is On" + Environment.NewLine + "OtherAV is On" + Environment.NewLine, values["VirusProtectionActivated"]);
            Assert.Equal("1", values["VirusProtectionActivatedCount"]);
        }

        [Theory]
        [InlineData("[Infos,P1]\nInstType=LC\nProductNumbers=G6130B,G1311A\n[Infos,P2]\nInstType=GC\nProductNumbers=G1888A\n", "1", "0")]
        // A product section without ProductNumbers.
        [InlineData("[Infos,P1]\nInstType=LC\n[Infos,P2]\nInstType=GC\nProductNumbers=G3440A\n", "0", "1")]
        public void IniCheck_ReadsProductSectionsWithCommasInTheirNames(string productSections, string lcCeMsd, string gc7890A)
        {
            // Product section names such as [Infos,P1] hold a comma; the Products key lists the
            // suffixes P1 and P2 that name those sections.
            File.WriteAllText(Path.Combine(m_dir, "Infos.ini"), "[Infos]\nProducts=P1,P2\n" + productSections);

            NameValueCollection values = Gather(
                "<GroupInfo name='InstrumentType'>" +
                "<Info name='InstrumentType'><IniInfo os='1000' filelocation='" + m_dir + "' filename='Infos.ini' section='Infos' key='Products'/></Info>" +
                "<Info name='LcCeMsdCheck'><IniInfo expected='TypeLC_CE_MSD'/></Info>" +
                "<Info name='GC7890ACheck'><IniInfo expected='Type7890A'/></Info></GroupInfo>");

            // InstType of each listed product, in Products order, joined by a comma.
            Assert.Equal("LC,GC", values["InstrumentType"]);
            Assert.Equal(lcCeMsd, values["LcCeMsdCheck"]);
            Assert.Equal(gc7890A, values["GC7890ACheck"]);
        }

        [Fact]
        public void FolderOptionsCheck_RecordsEachInfo_WithAbsentValuesNotDetermined()
        {
            HostFixture.SetRegistryValue(Hkey + @"\Folder", "HideFileExt", 1, Microsoft.Win32.RegistryValueKind.DWord);

            // The first Info has no check for this OS; the second names a value the machine lacks.
            NameValueCollection values = Gather(
                "<GroupInfo name='FolderOptionsCheck'><Info name='FolderOld'><RegInfo os='601' checkName='Hidden' key='" + Hkey + @"\Folder' value='Hidden'/></Info>" +
                "<Info name='FolderView'><RegInfo os='1000' checkName='HideFileExt' key='" + Hkey + @"\Folder' value='HideFileExt'/>" +
                "<RegInfo os='1000' checkName='Hidden' key='" + Hkey + @"\Folder' value='Hidden'/></Info></GroupInfo>");

            // FolderOld adds no line, since its only check is for os 601. Each FolderView RegInfo
            // becomes a labelled line: HideFileExt 1 reads as Selected, and the missing Hidden
            // value reads Not Determined.
            Assert.Equal("Hide extensions for known file types: Selected (HideFileExt : 1)" + Environment.NewLine +
                "Show hidden files and folders: (Hidden : Not Determined)" + Environment.NewLine, values["FolderView"]);
        }

        [Fact]
        public void DatabaseChecks_ReadTheFoundSubkeyOfTheTarget()
        {
            // The key names a parent whose subkey holds the values. The check finds that subkey
            // and also fills a PostgresqlVersion entry that no Info names.
            HostFixture.SetRegistryValue(Hkey + @"\PostgreSQL\Installations\postgresql-x64-12", "Base Directory", @"C:\PostgreSQL\12");
            HostFixture.SetRegistryValue(Hkey + @"\PostgreSQL\Installations\postgresql-x64-12", "Version", "12.3");
            HostFixture.SetRegistryValue(Hkey + @"\ORACLE\KEY_OraDb11g_home1", "ORA_ORCL_AUTOSTART", "TRUE");

            NameValueCollection values = Gather(
                "<GroupInfo name='Postgresql'><Info name='PostgresqlInstalled'><RegInfo ostype='" + OsType + "' key='" + Hkey + @"\PostgreSQL\Installations' value='Base Directory'/></Info></GroupInfo>" +
                "<GroupInfo name='Oracle'><Info name='OracleInstalled'><RegInfo ostype='" + OsType + "' key='" + Hkey + @"\ORACLE'/></Info></GroupInfo>");

            Assert.Equal("Installed", values["PostgresqlInstalled"]);
            Assert.Equal("12.3", values["PostgresqlVersion"]);
            // The Oracle check has no value attribute, and the seeded subkey under its key is
            // enough for Installed.
            Assert.Equal("Installed", values["OracleInstalled"]);
        }

        [Fact]
        public void CountChecks_CountSubkeysAndFoundValues()
        {
            HostFixture.SetRegistryValue(Hkey + @"\Acrobat Reader\9.0\Installer", "Path", "x");
            HostFixture.SetRegistryValue(Hkey + @"\Acrobat Reader\DC\Installer", "Path", "y");
            HostFixture.SetRegistryValue(Hkey + @"\MassHunter", "Version", "B.08.00");

            NameValueCollection values = Gather(
                "<GroupInfo name='AcrobatVersion'><Info name='AcrobatVersion'><RegInfo os='1000' ostype='" + OsType + "' key='" + Hkey + @"\Acrobat Reader' value='subkey'/></Info></GroupInfo>" +
                "<GroupInfo name='MassHunter'><Info name='MasshunterVersion'><RegInfo os='1000' key='" + Hkey + @"\MassHunter' value='Version'/>" +
                "<RegInfo os='1000' key='" + Hkey + @"\MassHunterOld' value='Version'/></Info>" +
                "<Info name='MasshunterVersionCount'><RegInfo expected='MasshunterVersion'/></Info></GroupInfo>");

            // value='subkey' counts the subkeys of the key, 9.0 and DC here, and stores the count
            // under the Info name plus Count; the Info itself lists the subkey names.
            Assert.Equal("2", values["AcrobatVersionCount"]);
            Assert.Contains("DC", values["AcrobatVersion"]);
            Assert.Equal("B.08.00", values["MasshunterVersion"]);
            // Only the first of the two version keys exists, so the count check that names
            // MasshunterVersion yields 1.
            Assert.Equal("1", values["MasshunterVersionCount"]);
        }

        [Fact]
        public void AccessCheck_RefusesWrongCredentialsAndUnknownMachines()
        {
            // Credentials and machine name are checked against the host description written in the
            // constructor.
            Assert.True(new GatherInfo().IsAuthorised("tester", "pw1", "LAB", Machine));
            Assert.False(new GatherInfo().IsAuthorised("tester", "wrong", "LAB", Machine));
            Assert.False(new GatherInfo().IsAuthorised("tester", "pw1", "LAB", "NO-SUCH-PC"));
            // The local machine is reached without credentials.
            Assert.True(new GatherInfo().IsAuthorised("tester", "wrong", "LAB", "localhost"));
            // With an empty config and the wrong password, Gather returns null instead of a
            // collection.
            Assert.Null(Gather(string.Empty, "wrong"));
        }
    }
}
