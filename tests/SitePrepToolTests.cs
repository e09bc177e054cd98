using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.Instrumentation.ProcessChecks;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program SitePrepTool.exe: the login window and the command-line checks. Forms are created and the
    /// exe is started: run under xvfb-run. Serial, because a second SitePrepTool.exe process makes a run end with -1.
    /// </summary>
    [Collection("Serial")]
    public class SitePrepToolTests
    {
        private static readonly string s_exeFolder = Path.GetDirectoryName(typeof(LoginForm).Assembly.Location);

        /// <summary>
        /// Opens the login window in an application domain based, like the program's, on the exe's folder with a
        /// trailing separator (the program looks for ProductChecks two GetParent steps up from it).
        /// </summary>
        public class LoginWindowProbe : MarshalByRefObject
        {
            /// <summary>The window title, whether the controls are laid out, then the list items.</summary>
            public string[] Show()
            {
                using (LoginForm form = new LoginForm(true))
                {
                    form.Show();
                    Application.DoEvents();
                    ComboBox products = (ComboBox)form.Controls.Find("ddlSelectSoftware", true)[0];
                    Control settings = form.Controls.Find("groupBox1", true)[0];
                    Control performChecks = form.Controls.Find("btnPerformChecks", true)[0];
                    bool laidOut = products.Width > 100 && products.Bottom <= settings.Height
                        && settings.Bottom <= performChecks.Top && performChecks.Bottom <= form.ClientSize.Height;
                    string[] shown = new[] { form.Text, laidOut.ToString() }
                        .Concat(products.Items.Cast<object>().Select(item => item is Product ? "product" : item.ToString())).ToArray();
                    form.Close();
                    return shown;
                }
            }
        }

        [Fact]
        public void LoginWindowIsLaidOutAndListsTheProductsOfProductChecks()
        {
            string[] productXmls = Directory.GetFiles(Path.Combine(Directory.GetParent(s_exeFolder).FullName, "ProductChecks"), "*.xml");
            Assert.NotEmpty(productXmls);

            AppDomain domain = AppDomain.CreateDomain("SitePrepTool", null,
                new AppDomainSetup { ApplicationBase = s_exeFolder + Path.DirectorySeparatorChar });
            try
            {
                LoginWindowProbe probe = (LoginWindowProbe)domain.CreateInstanceAndUnwrap(
                    typeof(LoginWindowProbe).Assembly.FullName, typeof(LoginWindowProbe).FullName);
                string[] shown = probe.Show();

                Assert.Equal("Site Preparation Tool", shown[0]);
                Assert.Equal("True", shown[1]);
                // The prompt, then one product per file (the sample files name different products).
                Assert.Equal(new[] { "-- Select --" }.Concat(productXmls.Select(x => "product")), shown.Skip(2));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void ReportPathThatDoesNotExistEndsWithMinusOne()
        {
            string missing = Path.Combine(Path.GetTempPath(), "missing-" + Guid.NewGuid().ToString("N"));
            ProcessStartInfo start = new ProcessStartInfo("mono",
                "\"" + typeof(LoginForm).Assembly.Location + "\" mode=silent \"reportpath=" + missing + "\"");
            start.UseShellExecute = false;
            using (Process run = Process.Start(start))
            {
                Assert.True(run.WaitForExit(60000));
                // The exit code -1 reads back as 255 on Linux.
                Assert.Equal(-1, unchecked((sbyte)run.ExitCode));
            }
        }
    }
}
