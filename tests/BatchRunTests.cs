/*
 * Runs SitePrepTool.exe as a child mono process against the sample host data and checks what each
 * run leaves behind: the exit code, the form field values and visible labels of the PDF report,
 * the text report and, in normal mode, the summary popup. Each test instance gets its own report
 * folder, created in the constructor and deleted in Dispose. Start builds the command line and
 * environment, Run waits for it and turns the exit status back into a signed code, and Fields and
 * DarkPixels read the PDF. Report names join the product or configuration name, "SPHOST" and
 * m_day.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Agilent.Instrumentation.ProcessChecks;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SitePrepTool: command-line runs of SitePrepTool.exe (mode=silent/normal) on the sample products of its data
    /// folder, against the sample machine of data/Host (WMI stand-in, registry, INI). Runs the program as a
    /// child process: run under xvfb-run. Serial, because a second SitePrepTool.exe process makes a run end with -1.
    /// </summary>
    [Collection("Serial")]
    public class BatchRunTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test instance, so reports left by one test can never satisfy another
        /// test's assertions.
        /// </summary>
        private readonly string m_reports = Path.Combine(Path.GetTempPath(), "batchrun-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Uses the same ddMMMyyyy pattern that the expected report file names carry; the month
        /// abbreviation follows the current culture.
        /// </summary>
        private readonly string m_day = DateTime.Today.ToString("ddMMMyyyy");

        public BatchRunTests()
        {
            Directory.CreateDirectory(m_reports);
        }

        public void Dispose()
        {
            Directory.Delete(m_reports, true);
        }

        /// <summary>The working path of the program: the parent of the exe's folder, holding the data folders.</summary>
        private static string WorkingPath()
        {
            // The exe being started is this assembly, so its folder's parent is the working
            // directory given to the child and the root of ProductChecks and Host.
            return Directory.GetParent(Path.GetDirectoryName(typeof(Product).Assembly.Location)).FullName;
        }

        /// <summary>
        /// Start returns without waiting, so the caller owns the process; Run uses it for batch
        /// runs and the popup test uses it directly.
        /// </summary>
        private static Process Start(params string[] args)
        {
            string wp = WorkingPath();
            // Every argument is wrapped in double quotes, so values with spaces such as
            // "orgloc=Lab 1" reach the program as one argument.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + typeof(Product).Assembly.Location + "\" "
                + string.Join(" ", args.Select(a => "\"" + a + "\"")));
            info.UseShellExecute = false;
            info.WorkingDirectory = wp;
            // MONO_IOMAP=all lets Mono resolve paths regardless of case and backslashes, and the
            // other two variables point the child's WMI and registry reads at the files under Host
            // instead of the real machine.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["WMI_HOST_FILE"] = Path.Combine(wp, "Host", "wmi-host.xml");
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(wp, "Host", "registry");
            return Process.Start(info);
        }

        private static int Run(params string[] args)
        {
            using (Process process = Start(args))
            {
                // 180000 ms is three minutes; on timeout the child is killed and
                // Assert.True(false) throws, so no exit code is returned.
                if (!process.WaitForExit(180000))
                {
                    process.Kill();
                    Assert.True(false, "SitePrepTool did not finish");
                }
                // The exit status of a process is one byte here: -2 arrives as 254.
                return (sbyte)process.ExitCode;
            }
        }

        private static string Sample(string name)
        {
            return Path.Combine(WorkingPath(), "ProductChecks", name);
        }

        /// <summary>
        /// configpath comes first so tests can replace args[0]; the organisation values are echoed
        /// in the report, so orgname shows up in the sp_org_name field.
        /// </summary>
        private string[] Header(string config)
        {
            return new[] { "configpath=" + config, "reportpath=" + m_reports,
                "orgname=ACME", "orgloc=Lab 1", "contactname=Jo", "contactjobtitle=Engineer" };
        }

        /// <summary>The fields of a PDF, name (without % and the "RptN_" prefix of merged reports) to value.</summary>
        private static Dictionary<string, string> Fields(string pdf)
        {
            // Fields opens the PDF read-only and walks the AcroForm field tree depth-first with a
            // stack, pushing each field's /Kids.
            Dictionary<string, string> fields = new Dictionary<string, string>();
            PdfDocument doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Import);
            PdfArray roots = doc.Internals.Catalog.Elements.GetDictionary("/AcroForm").Elements.GetArray("/Fields");
            Stack<PdfDictionary> pending = new Stack<PdfDictionary>(roots.Elements.Select(r => (PdfDictionary)((PdfReference)r).Value));
            while (pending.Count > 0)
            {
                PdfDictionary field = pending.Pop();
                PdfArray kids = field.Elements.GetArray("/Kids");
                if (kids != null)
                    foreach (PdfItem kid in kids.Elements)
                        pending.Push((PdfDictionary)((PdfReference)kid).Value);
                // Every dictionary with a non-empty /T is recorded, parents and kids alike, and a
                // later name overwrites an earlier one. For example, "%Rpt2_os_status%" loses both
                // % signs and the Rpt2_ prefix and becomes "os_status".
                string name = field.Elements.GetString("/T");
                if (!string.IsNullOrEmpty(name))
                    fields[Regex.Replace(name.Trim('%'), @"^Rpt\d+_", "")] = field.Elements.GetString("/V");
            }
            return fields;
        }

        /// <summary>
        /// Renders page 1 of a PDF in grey at 72 dpi (one pixel a point) with pdftoppm (poppler-utils) and counts the
        /// dark pixels of a rectangle given in points from the top left.
        /// </summary>
        private static int DarkPixels(string pdf, int x, int y, int width, int height)
        {
            // -singlefile drops the page-number suffix, so pdftoppm writes page1.pgm beside the
            // PDF in the report folder, which Dispose removes.
            string image = Path.Combine(Path.GetDirectoryName(pdf), "page1");
            ProcessStartInfo info = new ProcessStartInfo("pdftoppm", "-gray -r 72 -f 1 -l 1 -singlefile \"" + pdf + "\" \"" + image + "\"");
            info.UseShellExecute = false;
            using (Process process = Process.Start(info))
                process.WaitForExit();
            byte[] pgm = File.ReadAllBytes(image + ".pgm");
            // P5 header: magic, width, height and maximum value, each ended by one white-space character.
            int pos = 0;
            int[] header = new int[4];
            for (int i = 0; i < 4; i++)
            {
                int start = pos;
                while (!char.IsWhiteSpace((char)pgm[pos]))
                    pos++;
                // The magic token is skipped (stored as 0); header[1] is the width, which is the
                // stride of one pixel row.
                header[i] = i == 0 ? 0 : int.Parse(Encoding.ASCII.GetString(pgm, start, pos - start));
                pos++;
            }
            int dark = 0;
            // Each pixel is one byte after the header, at pos + row * width + col. With a width of
            // 612, point (40, 30) sits at pos + 18400, and values below 128 count as dark.
            for (int row = y; row < y + height; row++)
                for (int col = x; col < x + width; col++)
                    if (pgm[pos + row * header[1] + col] < 128)
                        dark++;
            return dark;
        }

        [Fact]
        public void SilentRunOfSampleProductWritesReportsAndFailsOnTheWrongLanguage()
        {
            List<string> args = Header(Sample("DemoProduct.xml")).ToList();
            args.Add("mode=silent");
            args.Add("textreportname=demo.txt");

            // In these tests 0 follows a run where every check passes, -2 a run with a failed
            // check and -1 a run that cannot go on. Here the non-Unicode language check fails,
            // 1031 against 1033, which turns software_sta and summary_sta to Fail.
            Assert.Equal(-2, Run(args.ToArray()));

            // The product name and version from DemoProduct.xml, then "SPHOST", then the day.
            string pdf = Path.Combine(m_reports, "SitePrepReportFor_Demo Product 1.0-SPHOST-" + m_day + ".pdf");
            Dictionary<string, string> fields = Fields(pdf);
            Assert.Equal("Microsoft Windows 10 Pro", fields["sp_osname"]);
            Assert.Equal("Pass", fields["os_status"]);
            Assert.Equal("50", fields["harddisk_freespace"]);
            Assert.Equal(">=", fields["harddisk_freespace_exp_opr1"]);
            Assert.Equal("20", fields["harddisk_freespace_exp_result"]);
            Assert.Equal("Pass", fields["harddisk_freespace_status"]);
            Assert.Equal("1031", fields["nonunicode"]);
            Assert.Equal("1033", fields["nonunicode_exp_result"]);
            Assert.Equal("Fail", fields["nonunicode_status"]);
            Assert.Equal("Running", fields["spooler"]);
            Assert.Equal("Pass", fields["spooler_status"]);
            Assert.Equal("GC", fields["insttype"]);
            Assert.Equal("Fail", fields["software_sta"]);
            Assert.Equal("Fail", fields["summary_sta"]);
            Assert.Equal("ACME", fields["sp_org_name"]);
            // Page 1 shows its title and the nine labels: no field drawn over them hides them.
            Assert.True(DarkPixels(pdf, 40, 30, 150, 14) > 0, "title hidden");
            // Tops of the nine labels in points; each 50 by 9 box starting at x = 40 must hold at
            // least one dark pixel.
            foreach (int top in new[] { 53, 73, 93, 113, 143, 163, 183, 203, 233 })
                Assert.True(DarkPixels(pdf, 40, top, 50, 9) > 0, "label at " + top + " hidden");

            string text = File.ReadAllText(Path.Combine(m_reports, "demo.txt"));
            Assert.Contains("Free disk space is 50 GB (minimum 20 GB).", text);
            Assert.Contains("Language for non-Unicode programs is 1031, 1033 required. Set it in the Region settings.", text);
            Assert.Contains("Instrument types on this PC: GC", text);
        }

        [Fact]
        public void SilentRunOfPassingProductExitsWithZero()
        {
            // A bare product file name is found in the ProductChecks folder.
            List<string> args = Header("DemoServices.xml").ToList();
            args.Add("mode=silent");
            args.Add("textreportname=services.txt");

            // Every check of DemoServices passes, so the run ends with 0.
            Assert.Equal(0, Run(args.ToArray()));

            Dictionary<string, string> fields = Fields(Path.Combine(m_reports, "SitePrepReportFor_Demo Services 2.0-SPHOST-" + m_day + ".pdf"));
            Assert.Equal("Pass", fields["eventlog_status"]);
            Assert.Contains("Event Log service is Running.", File.ReadAllText(Path.Combine(m_reports, "services.txt")));
        }

        [Fact]
        public void SilentRunOfConfigurationCoversBothProductsInOneReport()
        {
            List<string> args = Header(Sample("DemoSite.cfg")).ToList();
            args.Add("mode=silent");

            // The configuration includes DemoProduct, whose language check fails, so the whole run
            // ends with -2 even though the services check passes.
            Assert.Equal(-2, Run(args.ToArray()));

            // A configuration run is named after the .cfg file, and its text report defaults to
            // that name as well.
            Dictionary<string, string> fields = Fields(Path.Combine(m_reports, "DemoSite-SPHOST-" + m_day + ".pdf"));
            Assert.Equal("Fail", fields["nonunicode_status"]);
            Assert.Equal("Pass", fields["eventlog_status"]);
            string text = File.ReadAllText(Path.Combine(m_reports, "DemoSite.txt"));
            Assert.Contains("Demo Product 1.0", text);
            Assert.Contains("Event Log service is Running.", text);
            // The system section (OS check) belongs to the first product only.
            Assert.Single(Regex.Matches(text, "Operating system .* is supported").Cast<Match>());
        }

        [Fact]
        public void SilentRunOfProductWithoutVersionAndTextReportName_AndRunWithoutConfigPath()
        {
            // A product without a version attribute, run without textreportname: the text report is named like the PDF.
            string product = Path.Combine(m_reports, "NoVersion.xml");
            // Dropping the version attribute turns "Demo Services 2.0" into "Demo Services" in
            // both report names.
            File.WriteAllText(product, File.ReadAllText(Sample("DemoServices.xml")).Replace(" version=\"2.0\"", ""));
            List<string> args = Header(product).ToList();
            args.Add("mode=silent");

            Assert.Equal(0, Run(args.ToArray()));
            Assert.Equal("Pass", Fields(Path.Combine(m_reports, "SitePrepReportFor_Demo Services-SPHOST-" + m_day + ".pdf"))["eventlog_status"]);
            Assert.Contains("Event Log service is Running.", File.ReadAllText(Path.Combine(m_reports, "SitePrepReportFor_Demo Services.txt")));

            // Without configpath there is nothing to check.
            args[0] = "textreportname=none.txt";
            // The other arguments, reportpath included, stay in place, so -1 is caused by the
            // missing configpath alone.
            Assert.Equal(-1, Run(args.ToArray()));
        }

        [Fact]
        public void ConfigurationParameterLeftEmptyWithoutCommandLineValueExitsWithMinusOne()
        {
            // Only orgname is removed from the header; DemoSite.cfg leaves it empty, so the run
            // cannot go on.
            List<string> args = Header(Sample("DemoSite.cfg")).Where(a => !a.StartsWith("orgname=")).ToList();
            args.Add("mode=silent");

            Assert.Equal(-1, Run(args.ToArray()));
            // The run stops before writing any report, so the folder stays empty.
            Assert.Empty(Directory.GetFiles(m_reports));
        }

        [Fact]
        public void NormalRunShowsTheSummaryPopup()
        {
            List<string> args = Header(Sample("DemoProduct.xml")).ToList();
            args.Add("mode=normal");
            args.Add("textreportname=normal.txt");
            args.Add("productname=PopupCheck");

            // Start is used instead of Run because a normal run waits for OK and would not exit on
            // its own.
            using (Process process = Start(args.ToArray()))
            {
                // The popup (titled with the product name argument) waits for OK: it is looked for among the
                // X windows, then the program is ended.
                bool shown = false;
                // 360 polls of 500 ms match Run's three-minute limit; the loop also stops once the
                // popup is seen or the program has exited.
                for (int i = 0; i < 360 && !shown && !process.HasExited; i++)
                {
                    Thread.Sleep(500);
                    ProcessStartInfo info = new ProcessStartInfo("xwininfo", "-root -tree");
                    info.UseShellExecute = false;
                    info.RedirectStandardOutput = true;
                    using (Process xwininfo = Process.Start(info))
                    {
                        // xwininfo prints window names in double quotes, so the quoted title
                        // matches only a window named exactly PopupCheck.
                        shown = xwininfo.StandardOutput.ReadToEnd().Contains("\"PopupCheck\"");
                        xwininfo.WaitForExit();
                    }
                }
                if (!process.HasExited)
                    process.Kill();
                Assert.True(shown, "the popup was not shown");
                // The text report already exists while the popup is waiting, so it is written
                // before the popup appears.
                Assert.True(File.Exists(Path.Combine(m_reports, "normal.txt")));
            }
        }
    }
}
