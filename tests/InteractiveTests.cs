/*
 * Drives the site-preparation tool end to end through its real windows. Each test writes the host
 * description (and sometimes an extra product file), then Start loads the tool into its own
 * AppDomain and gets a Driver proxy living there. The test thread then calls Driver methods across
 * the domain boundary, and each one marshals its work onto the tool's STA thread with Invoke or
 * BeginInvoke. Private fields are reached by reflection. Dispose stops the tool, unloads the
 * domain, deletes files the test registered in m_files and restores the current directory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Agilent.Instrumentation.ProcessChecks;
using Agilent.MVC.ACEViewer;
using Infragistics.Win.UltraWinTabControl;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SitePrepTool, interactive: started without a mode (Program.Main in an AppDomain of its own, so
    /// that SitePrepTool.exe is the entry assembly the forms take their working path from), its windows driven
    /// through their own handlers. The working data is the sample data the build copies beside the test output;
    /// the machine is described to the WMI stand-in by this class. Run under xvfb-run.
    /// </summary>
    [Collection("Serial")]
    public class InteractiveTests : IDisposable
    {
        /// <summary>
        /// Host description template: {0} and {1} take the local OS name and version, and the
        /// single quotes become double quotes in WriteHosts. Host '.' is the local machine; LABPC7
        /// carries credentials and differs from it in free space and in the Spooler state, which
        /// the remote test relies on to get Fail results.
        /// </summary>
        private const string Hosts =
            "<Hosts><Host name='.'><Namespace name='root\\cimv2'>"
            + "<Win32_OperatingSystem Caption='Microsoft Windows {0} Pro' Version='{1}'/>"
            + "<Win32_ComputerSystem Name='SPHOST' Domain='LAB' UserName='LAB\\tester'/>"
            + "<Win32_LogicalDisk DeviceID='C:' DriveType='3' FreeSpace='53687091200'/>"
            + "<Win32_Service Name='Spooler' State='Running'/><Win32_Service Name='EventLog' State='Running'/>"
            + "</Namespace></Host>"
            + "<Host name='LABPC7' user='LAB\\admin' password='s3cret'><Namespace name='root\\cimv2'>"
            + "<Win32_OperatingSystem Caption='Microsoft Windows 10 Enterprise' Version='10.0.19044'/>"
            + "<Win32_ComputerSystem Name='LABPC7' Domain='LAB' UserName='LAB\\admin'/>"
            + "<Win32_LogicalDisk DeviceID='C:' DriveType='3' FreeSpace='10737418240'/>"
            + "<Win32_Service Name='Spooler' State='Stopped'/><Win32_Service Name='EventLog' State='Running'/>"
            + "</Namespace></Host></Hosts>";

        /// <summary>
        /// Captured before the tool runs, because the tool changes the process's current directory;
        /// Dispose puts it back.
        /// </summary>
        private readonly string m_cwd = Environment.CurrentDirectory;
        /// <summary>
        /// Files this test created (product XMLs, saved PDFs), deleted in Dispose whether or not
        /// they were ever written.
        /// </summary>
        private readonly List<string> m_files = new List<string>();
        /// <summary>
        /// Set by Start; null when a test never started the tool, and Dispose checks for that.
        /// </summary>
        private AppDomain m_domain;
        /// <summary>
        /// Proxy to the Driver object in the tool's domain; its calls run in that domain.
        /// </summary>
        private Driver m_tool;

        /// <summary>
        /// xUnit builds a new instance per test, so each test starts from the Windows 10 host even
        /// after a test that rewrote the host file.
        /// </summary>
        public InteractiveTests()
        {
            // Must come first so the registry and WMI environment variables are set before
            // anything in the process reads them.
            HostFixture.Init();
            // Rewritten per test; HostFixture.WriteHosts skips the write when the content is
            // already the same.
            WriteHosts("10", "10.0.19045");
        }

        /// <summary>
        /// Teardown order matters: the tool is stopped before its domain is unloaded, and files are
        /// deleted only after the tool can no longer hold them open.
        /// </summary>
        public void Dispose()
        {
            // Failures while stopping are swallowed so that file deletion and the directory
            // restore below still run after a test that failed mid-dialog.
            try
            {
                // Stop closes the windows so Main can return before the domain goes away.
                if (m_tool != null) m_tool.Stop();
                if (m_domain != null) AppDomain.Unload(m_domain);
            }
            catch (Exception) { }
            // File.Delete does not throw for a missing file, so a PDF the test never managed to
            // save is fine here.
            foreach (string file in m_files) File.Delete(file);
            // The tool's trace listener makes the working path the process's current directory.
            Environment.CurrentDirectory = m_cwd;
        }

        /// <summary>
        /// Example: ("7", "6.1.7601") turns the local host into a Windows 7 machine, which the
        /// unsupported-OS test needs before Start.
        /// </summary>
        private static void WriteHosts(string osName, string osVersion)
        {
            // The file name is fixed, so every call replaces the same description file rather than
            // adding a second host set.
            HostFixture.WriteHosts("interactive.xml", string.Format(Hosts, osName, osVersion).Replace('\'', '"'));
        }

        /// <summary>Starts SitePrepTool without arguments and answers its start-up question (Yes: .cfg files).</summary>
        private Driver Start(bool cfgMode)
        {
            // ApplicationBase is the test output folder with a trailing separator, and the tool's
            // own .config is named so that it is the domain's configuration.
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = Path.GetDirectoryName(typeof(Driver).Assembly.Location) + Path.DirectorySeparatorChar;
            setup.ConfigurationFile = Path.Combine(setup.ApplicationBase, "SitePrepTool.exe.config");
            // The domain is stored at once so Dispose can unload it even if a later step here
            // throws.
            m_domain = AppDomain.CreateDomain("SitePrepTool", null, setup);
            // Driver derives from MarshalByRefObject, so this returns a proxy; the object and its
            // static state live in the new domain.
            m_tool = (Driver)m_domain.CreateInstanceAndUnwrap(typeof(Driver).Assembly.FullName, typeof(Driver).FullName);
            // Yes answers the start-up question as .cfg mode, No as XML mode; the question text is
            // checked to make sure the right box was answered.
            string question = m_tool.Start(cfgMode);
            Assert.Contains(".cfg", question);
            return m_tool;
        }

        /// <summary>Writes a product XML into the tool's ProductChecks folder for this test.</summary>
        private void WriteProduct(string fileName, string xml)
        {
            string path = Path.Combine(Driver.WorkingPath, "ProductChecks", fileName);
            File.WriteAllText(path, xml);
            m_files.Add(path);
        }

        /// <summary>
        /// Runs in the tool's AppDomain: starts Program.Main on an STA thread and works its windows from the
        /// test thread, through Invoke on the window's thread.
        /// </summary>
        public class Driver : MarshalByRefObject
        {
            /// <summary>
            /// NonPublic is needed because every control and field read by reflection here is
            /// private.
            /// </summary>
            private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            /// <summary>
            /// Milliseconds: 60 seconds for each Wait and WaitUntil.
            /// </summary>
            private const int Timeout = 60000;
            /// <summary>
            /// The thread running the tool's Main; Stop joins it.
            /// </summary>
            private Thread m_ui;
            /// <summary>
            /// Static in the tool's domain; holds the exception text if Main threw, and Wait
            /// reports it in place of its own timeout message.
            /// </summary>
            private static string m_error;

            /// <summary>The tool's working path: the parent of the folder of SitePrepTool.exe.</summary>
            public static string WorkingPath
            {
                // The trailing separator is trimmed first, otherwise GetParent would give the
                // folder itself: "/out/bin/" becomes "/out/bin", whose parent is "/out".
                get { return Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\')).FullName; }
            }

            public string Start(bool cfgMode)
            {
                // Executed with no arguments so the tool starts interactively and asks its mode
                // question.
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SitePrepTool.exe");
                // WinForms needs an STA thread; background so a hung tool does not keep the test
                // process alive.
                m_ui = new Thread(() =>
                {
                    // Any exception from Main is kept in m_error instead of being lost on this
                    // thread.
                    try { AppDomain.CurrentDomain.ExecuteAssembly(exe, new string[0]); }
                    catch (Exception ex) { m_error = ex.ToString(); }
                });
                m_ui.SetApartmentState(ApartmentState.STA);
                m_ui.IsBackground = true;
                m_ui.Start();
                // Blocks until the start-up message box appears, answers it, then waits for the
                // login window the tool shows next.
                string question = Answer(cfgMode ? DialogResult.Yes : DialogResult.No);
                Wait<LoginForm>();
                return question;
            }

            /// <summary>Closes the main window (answering Yes) and the login window; Main then returns.</summary>
            public void Stop()
            {
                // Dialogs left open by a failed step are cancelled first.
                for (int i = 0; i < 10; i++)
                {
                    // Setting DialogResult on a modal form closes it, so each pass closes one
                    // leftover dialog; up to ten are handled, 300 ms apart.
                    Form dialog = OpenForms().FirstOrDefault(f => !f.IsDisposed && f.IsHandleCreated && f.Modal);
                    if (dialog == null) break;
                    Ui(dialog, () => dialog.DialogResult = DialogResult.Cancel);
                    Thread.Sleep(300);
                }
                // Posted, not invoked, because closing the main window shows a modal question that
                // would block Invoke; Answer then replies Yes on the test thread.
                foreach (MainForm main in OpenForms().OfType<MainForm>().Where(f => !f.IsDisposed))
                {
                    Post(main, () => main.Close());
                    Answer(DialogResult.Yes);
                }
                foreach (LoginForm login in OpenForms().OfType<LoginForm>().Where(f => !f.IsDisposed))
                    Post(login, () => login.Close());
                // Once all windows are closed Main returns and the thread ends; ten seconds is
                // allowed before giving up.
                if (m_ui != null && !m_ui.Join(10000)) throw new TimeoutException("SitePrepTool did not end");
            }

            #region Windows

            /// <summary>
            /// Application.OpenForms can change while the tool's thread opens or closes windows,
            /// which makes enumeration throw InvalidOperationException; the copy is retried, and
            /// the twelfth failure is rethrown.
            /// </summary>
            private static List<Form> OpenForms()
            {
                for (int i = 0; ; i++)
                {
                    try { return Application.OpenForms.Cast<Form>().ToList(); }
                    catch (InvalidOperationException) { if (i > 10) throw; }
                }
            }

            /// <summary>Waits for a shown window of type T (and matching the condition).</summary>
            private static T Wait<T>(Func<T, bool> condition = null) where T : Form
            {
                // Polls every 100 ms for up to Timeout; Visible and the condition are read on the
                // window's own thread through Ui.
                DateTime end = DateTime.Now.AddMilliseconds(Timeout);
                while (DateTime.Now < end)
                {
                    foreach (Form form in OpenForms())
                    {
                        T t = form as T;
                        if (t != null && t.IsHandleCreated && !t.IsDisposed && Ui(t, () => t.Visible && (condition == null || condition(t))))
                            return t;
                    }
                    Thread.Sleep(100);
                }
                // If the tool's Main crashed, its exception is more useful than the list of open
                // windows, so it takes priority.
                throw new TimeoutException(m_error ?? "No " + typeof(T).Name + " window. Open: "
                    + string.Join(", ", OpenForms().Select(f => f.GetType().Name + " '" + f.Text + "'")));
            }

            /// <summary>Waits until the condition, checked on the window's thread, holds.</summary>
            private static void WaitUntil(Control control, Func<bool> condition, string what)
            {
                // The condition runs on the control's thread, so it may read other controls of the
                // same window safely.
                DateTime end = DateTime.Now.AddMilliseconds(Timeout);
                while (!Ui(control, condition))
                {
                    if (DateTime.Now > end) throw new TimeoutException("Timed out waiting for " + what);
                    Thread.Sleep(100);
                }
            }

            /// <summary>
            /// Control.Invoke runs the delegate on the control's thread and blocks until it
            /// returns, giving back its result.
            /// </summary>
            private static T Ui<T>(Control control, Func<T> func)
            {
                return (T)control.Invoke(func);
            }

            private static void Ui(Control control, MethodInvoker action)
            {
                control.Invoke(action);
            }

            /// <summary>Starts an action that may open a modal dialog, without waiting for it.</summary>
            private static void Post(Control control, MethodInvoker action)
            {
                // BeginInvoke returns at once, so the test thread stays free to answer any modal
                // dialog the action opens.
                control.BeginInvoke(action);
            }

            /// <summary>Waits for a message box, closes it with the given answer and returns its text.</summary>
            private static string Answer(DialogResult answer)
            {
                // The message box window is recognised by its class name, and its text is read
                // from a private field.
                Form box = Wait<Form>(f => f.GetType().Name == "MessageBoxForm");
                string text = (string)box.GetType().GetField("msgbox_text", Any).GetValue(box);
                // Setting DialogResult closes the box and lets the code that showed it continue
                // with that answer.
                Ui(box, () => box.DialogResult = answer);
                // Waits for the box to leave OpenForms so the next Wait cannot find the same box
                // again; gives up after about 100 polls of 100 ms.
                for (int i = 0; OpenForms().Contains(box); i++)
                {
                    if (i > 100) throw new TimeoutException("The message box stayed open: " + text);
                    Thread.Sleep(100);
                }
                return text;
            }

            /// <summary>
            /// Walks up the base types because GetField with NonPublic does not return private
            /// fields declared in a base class, such as controls declared in a shared form base.
            /// </summary>
            private static T Get<T>(object owner, string field)
            {
                for (Type type = owner.GetType(); ; type = type.BaseType)
                {
                    FieldInfo info = type.GetField(field, Any);
                    if (info != null) return (T)info.GetValue(owner);
                }
            }

            #endregion

            #region Login window

            private static LoginForm Login
            {
                // Each use waits again, so it returns only a login window that is shown.
                get { return Wait<LoginForm>(); }
            }

            /// <summary>Selects the first list item whose text starts with the name; returns the item texts.</summary>
            public string[] Select(string name)
            {
                LoginForm login = Login;
                ComboBox list = Get<ComboBox>(login, "ddlSelectSoftware");
                // The list is filled after the window shows; more than one item means it has been
                // populated.
                WaitUntil(login, () => list.Items.Count > 1, "the list of the login window");
                return Ui(login, () =>
                {
                    string[] items = list.Items.Cast<object>().Select(o => Convert.ToString(o)).ToArray();
                    // Prefix match, so "Demo Product" selects "Demo Product 1.0"; with no match
                    // FindIndex gives -1, which clears the selection.
                    list.SelectedIndex = Array.FindIndex(items, s => s.StartsWith(name));
                    return items;
                });
            }

            /// <summary>The rows of the unsupported-OS table: product name and the OS choices of its drop-down.</summary>
            public string[] UnsupportedRows()
            {
                LoginForm login = Login;
                TableLayoutPanel table = Get<TableLayoutPanel>(login, "detailTable");
                return Ui(login, () =>
                {
                    List<string> rows = new List<string>();
                    // Empty when the group box is hidden, i.e. the local OS is supported for every
                    // product.
                    if (!Get<GroupBox>(login, "unSupportedOsGroupBox").Visible) return rows.ToArray();
                    // Row 0 is skipped; rows lacking a label or an OS drop-down are left out.
                    // Example line: "Demo Product 1.0: -- Select operating system --|Windows 10".
                    for (int row = 1; row < table.RowCount; row++)
                    {
                        Control label = table.GetControlFromPosition(0, row);
                        ComboBox os = table.GetControlFromPosition(1, row) as ComboBox;
                        if (label == null || os == null) continue;
                        rows.Add(label.Text + ": " + string.Join("|", os.Items.Cast<object>().Select(o => Convert.ToString(o))));
                    }
                    return rows.ToArray();
                });
            }

            /// <summary>Picks the OS choice starting with the text in every row of the unsupported-OS table.</summary>
            public void ChooseOS(string os)
            {
                LoginForm login = Login;
                TableLayoutPanel table = Get<TableLayoutPanel>(login, "detailTable");
                Ui(login, () =>
                {
                    // Every drop-down in the table gets the same choice; one with no matching item
                    // is set to -1, which clears it.
                    foreach (ComboBox list in table.Controls.OfType<ComboBox>())
                        list.SelectedIndex = list.Items.Cast<object>().ToList().FindIndex(o => Convert.ToString(o).StartsWith(os));
                });
            }

            /// <summary>Chooses Remote and types domain, machine, user and password.</summary>
            public void Remote(string domain, string machine, string user, string password)
            {
                LoginForm login = Login;
                Ui(login, () =>
                {
                    // Values are set directly on the controls, so any validation runs only when
                    // Perform checks is clicked.
                    Get<RadioButton>(login, "rdbRemote").Checked = true;
                    Get<TextBox>(login, "txtHostName").Text = domain;
                    Get<TextBox>(login, "txtMCName").Text = machine;
                    Get<TextBox>(login, "txtUserName").Text = user;
                    Get<TextBox>(login, "txtUserPswd").Text = password;
                });
            }

            /// <summary>Clicks Perform checks; returns the text of the message box it gives, or null when none.</summary>
            public string PerformChecks(bool expectMessage)
            {
                LoginForm login = Login;
                // Posted because the click may open a modal message box; with expectMessage false,
                // null comes back without waiting for anything.
                Post(login, () => Get<Button>(login, "btnPerformChecks").PerformClick());
                return expectMessage ? Answer(DialogResult.OK) : null;
            }

            #endregion

            #region Main window and reports

            private static MainForm Main
            {
                // Waits for a shown main window, so callers block until Perform checks has opened
                // it.
                get { return Wait<MainForm>(); }
            }

            private static List<ShowReport> Reports(MainForm main)
            {
                // The reports are the values of the main window's private tab-to-report
                // dictionary, read on the UI thread.
                return Ui(main, () => Get<Dictionary<UltraTab, ShowReport>>(main, "tabList").Values.ToList());
            }

            /// <summary>Waits for the main window and the reports built from the template; returns the tab titles.</summary>
            public string[] Tabs()
            {
                MainForm main = Main;
                UltraTabControl tabs = Get<UltraTabControl>(main, "ultraTabControl1");
                // Every report builds when the window shows, whether its tab is shown or not.
                List<ShowReport> reports = Reports(main);
                // Each report must have its document loaded and its section tree filled before
                // Fill or Field can use it.
                for (int i = reports.Count - 1; i >= 0; i--)
                {
                    ShowReport report = reports[i];
                    WaitUntil(main, () => Get<ACEDocument>(report, "aceDoc") != null && Get<TreeView>(report, "tvSections").Nodes.Count > 0, "the report");
                }
                // Tab order matches report order, so index i in Field, Type and Tree refers to the
                // i-th title returned here.
                return Ui(main, () => tabs.Tabs.Cast<UltraTab>().Select(t => t.Text).ToArray());
            }

            /// <summary>Clicks Fill (toolbar); returns the message box text it gives, or null when the reports filled.</summary>
            public string Fill(bool expectMessage)
            {
                MainForm main = Main;
                // Posted because Fill can stop with a modal message, which is answered when the
                // caller expects one.
                Post(main, () => Get<ToolStripButton>(main, "tsbFillReport").PerformClick());
                if (expectMessage) return Answer(DialogResult.OK);
                // A filled report is recognised by a non-empty summary status field while the main
                // window is enabled again.
                foreach (ShowReport report in Reports(main))
                    WaitUntil(main, () => main.Enabled && !string.IsNullOrEmpty(Value(report, "%summary_sta%")), "the filled report");
                // The first report shows the progress window while it gathers, and closes it when done.
                ProgressMessage progress = Get<ProgressMessage>(Reports(main)[0], "objProgressMsg");
                // Read once after filling; if this report has no progress window, the wait runs
                // until Timeout.
                WaitUntil(main, () => progress != null && progress.IsDisposed, "the progress window to close");
                return null;
            }

            private static string Value(ShowReport report, string field)
            {
                ACEDocument doc = Get<ACEDocument>(report, "aceDoc");
                // Null for a missing field, so IsNullOrEmpty in Fill treats it the same as an
                // empty one.
                return doc.Fields.ContainsKey(field) ? doc.Fields[field].Value : null;
            }

            /// <summary>Field of the report of tab i: "value|colour name".</summary>
            public string Field(int tab, string field)
            {
                MainForm main = Main;
                ShowReport report = Reports(main)[tab];
                return Ui(main, () =>
                {
                    ACEDocument doc = Get<ACEDocument>(report, "aceDoc");
                    if (!doc.Fields.ContainsKey(field)) return null;
                    Color color = doc.Fields[field].FillColor;
                    // Named colours give their name, for example "|Red" for an empty field marked
                    // red; any colour that is not a named colour gives "other", as in "50|other".
                    return doc.Fields[field].Value + "|" + (color.IsNamedColor ? color.Name : "other");
                });
            }

            public void Type(int tab, string field, string value)
            {
                MainForm main = Main;
                ShowReport report = Reports(main)[tab];
                // Writes the document field directly, without keystrokes, so only logic that reads
                // the field afterwards sees the value.
                Ui(main, () => Get<ACEDocument>(report, "aceDoc").Fields[field].Value = value);
            }

            /// <summary>The tree of tab i, one line per node: indented text, then the icon index.</summary>
            public string[] Tree(int tab)
            {
                MainForm main = Main;
                TreeView tree = Get<TreeView>(Reports(main)[tab], "tvSections");
                return Ui(main, () =>
                {
                    List<string> lines = new List<string>();
                    Action<TreeNodeCollection> walk = null;
                    walk = nodes =>
                    {
                        foreach (TreeNode node in nodes)
                        {
                            // One leading space per tree level, then the text and image index; a
                            // level-1 node "System" with icon 0 gives " System 0".
                            lines.Add(new string(' ', node.Level) + node.Text + " " + node.ImageIndex);
                            walk(node.Nodes);
                        }
                    };
                    walk(tree.Nodes);
                    return lines.ToArray();
                });
            }

            /// <summary>Selects the tree node with the text; returns the report page then shown.</summary>
            public int ClickNode(int tab, string text)
            {
                MainForm main = Main;
                ShowReport report = Reports(main)[tab];
                TreeView tree = Get<TreeView>(report, "tvSections");
                return Ui(main, () =>
                {
                    // Find returns null when no node matches, which clears the selection instead
                    // of failing.
                    tree.SelectedNode = Find(tree.Nodes, text);
                    // The page number is read right after the selection, inside the same Invoke,
                    // so it reflects the viewer's response to that node.
                    return Get<int>(Get<ACEViewer>(report, "acvShowReport"), "_currentPageNumber");
                });
            }

            /// <summary>Types the header fields Save requires (organisation, location, contact, title) in tab i.</summary>
            public void TypeHeader(int tab)
            {
                // Each field gets a fixed prefix plus its own name; %sp_org_name% gets that prefix
                // followed by "org_name", which the PDF check expects.
                foreach (string field in new[] { "org_name", "org_loc", "contact_name", "contact_title" })
                    Type(tab, "%sp_" + field + "%", "ACME " + field);
            }

            /// <summary>
            /// Clicks Save (toolbar, or Tools > Save); when the file dialog opens, gives it the file name and
            /// confirms. Returns the message box text that follows.
            /// </summary>
            public string Save(bool menu, string fileName)
            {
                MainForm main = Main;
                // The dialog object is read before clicking; its private controls are reached
                // through it once its window is up.
                SaveFileDialog dialog = Get<SaveFileDialog>(main, "saveReportFile");
                if (menu)
                    Post(main, () => Get<ToolStripMenuItem>(main, "saveToolStripMenuItem").PerformClick());
                else
                    Post(main, () => Get<ToolStripButton>(main, "tsbSaveReport").PerformClick());
                // With no file name no dialog is expected: the header check refuses the save and
                // only a message box follows.
                if (fileName != null)
                {
                    // The file dialog's window is found by its class name; the name is typed into
                    // its file combo box and its Save button is clicked on the dialog's thread.
                    Form form = Wait<Form>(f => f.GetType().Name == "DialogForm");
                    Ui(form, () =>
                    {
                        Get<ComboBox>(dialog, "fileNameComboBox").Text = fileName;
                        Get<Button>(dialog, "openSaveButton").PerformClick();
                    });
                }
                // The message box after saving is answered in both cases; on success its text ends
                // with the saved path.
                return Answer(DialogResult.OK);
            }

            /// <summary>Help > About; returns the text shown.</summary>
            public string About()
            {
                MainForm main = Main;
                Post(main, () => Get<ToolStripMenuItem>(main, "aboutToolStripMenuItem").PerformClick());
                return Answer(DialogResult.OK);
            }

            /// <summary>
            /// File > Exit; returns the question asked, answered as given; mainOpen tells whether the main window
            /// stays, loginEnabled whether the login window is enabled.
            /// </summary>
            public string Close(DialogResult answer, out bool mainOpen, out bool loginEnabled)
            {
                MainForm main = Main;
                Post(main, () => Get<ToolStripMenuItem>(main, "exitToolStripMenuItem").PerformClick());
                string question = Answer(answer);
                LoginForm login = Login;
                // With Yes the main window closes, so it waits for that; with No there is no event
                // to wait for, so half a second is given.
                if (answer == DialogResult.Yes) WaitUntil(login, () => main.IsDisposed, "the main window to close");
                else Thread.Sleep(500);
                // Both are read on the login window's thread; the main window is open only if it
                // is neither disposed nor hidden.
                mainOpen = Ui(login, () => !main.IsDisposed && main.Visible);
                loginEnabled = Ui(login, () => login.Enabled);
                return question;
            }

            /// <summary>
            /// Opens the section of the tree node, clicks the Help link on its page and returns the title and file
            /// of the help window (then closed).
            /// </summary>
            public string HelpLink(int tab, string section)
            {
                MainForm main = Main;
                ClickNode(tab, section);
                ACEViewer viewer = Get<ACEViewer>(Reports(main)[tab], "acvShowReport");
                // The Help link is searched among every nested control of the viewer, taking the
                // first visible one with that text.
                LinkLabel link = Ui(main, () => Descendants(viewer).OfType<LinkLabel>().First(l => l.Visible && l.Text == "Help"));
                // OnClick is protected, so it is invoked by reflection; this raises the link's
                // Click event, and posting keeps the test thread free while the help window opens.
                Post(main, () => typeof(Control).GetMethod("OnClick", Any).Invoke(link, new object[] { EventArgs.Empty }));
                HelpForm help = Wait<HelpForm>();
                string shown = Ui(help, () =>
                {
                    // The PDF view and its document are found by reflection, so only their type
                    // and property names must match.
                    Control view = Descendants(help).First(c => c.GetType().Name == "PDFPageView");
                    object document = view.GetType().GetProperty("Document").GetValue(view);
                    return help.Text + "|" + document.GetType().GetProperty("FilePath").GetValue(document);
                });
                // Closed after reading so the next step finds no stray help window.
                Post(help, () => help.Close());
                WaitUntil(main, () => help.IsDisposed || !help.Visible, "the help window to close");
                return shown;
            }

            /// <summary>
            /// Depth-first, each parent before its children.
            /// </summary>
            private static IEnumerable<Control> Descendants(Control control)
            {
                foreach (Control child in control.Controls)
                {
                    yield return child;
                    foreach (Control grandChild in Descendants(child)) yield return grandChild;
                }
            }

            /// <summary>
            /// Depth-first search returning the first node with exactly that text, or null when
            /// none matches.
            /// </summary>
            private static TreeNode Find(TreeNodeCollection nodes, string text)
            {
                foreach (TreeNode node in nodes)
                {
                    if (node.Text == text) return node;
                    TreeNode found = Find(node.Nodes, text);
                    if (found != null) return found;
                }
                return null;
            }

            #endregion
        }

        [Fact]
        public void XmlMode_LocalRun_FillsReportWithStatusesAndTree()
        {
            // Copies the sample product under a new name and makes its disk-size input required
            // with no default, so the first Fill must stop on it.
            WriteProduct("InteractiveRequired.xml", File.ReadAllText(Path.Combine(Driver.WorkingPath, "ProductChecks", "DemoProduct.xml"))
                .Replace("name=\"Demo Product\"", "name=\"Demo Required\"").Replace("required=\"no\" default=\"20\"", "required=\"yes\""));
            // Started in XML mode.
            Driver tool = Start(false);
            // Both the copy and the original sample appear in the list; the prefix picks the copy.
            string[] items = tool.Select("Demo Required");
            Assert.Contains("Demo Product 1.0", items);
            // The Windows 10 host is supported, so no unsupported-OS rows are shown.
            Assert.Empty(tool.UnsupportedRows());
            Assert.Null(tool.PerformChecks(false));
            Assert.Equal(new[] { "Demo Required 1.0" }, tool.Tabs());

            // The required input left blank is marked and stops the fill; typed in, Fill runs.
            Assert.Contains("input", tool.Fill(true));
            // The blank required input is left empty and coloured red.
            Assert.Equal("|Red", tool.Field(0, "%sp_input_mindiskgb%"));
            tool.Type(0, "%sp_input_mindiskgb%", "40");
            // With the value typed, Fill runs to the end and no message box is shown.
            Assert.Null(tool.Fill(false));

            // The OS caption comes from the host file's {0} placeholder filled with "10".
            Assert.Equal("Microsoft Windows 10 Pro", tool.Field(0, "%os%").Split('|')[0]);
            Assert.Equal("50|other", tool.Field(0, "%harddisk_freespace%"));
            // The expected value is the one typed above.
            Assert.Equal("40", tool.Field(0, "%harddisk_freespace_exp_result%").Split('|')[0]);
            Assert.Equal("Pass", tool.Field(0, "%harddisk_freespace_status%").Split('|')[0]);
            Assert.Equal("Running", tool.Field(0, "%spooler%").Split('|')[0]);
            Assert.Equal("Pass|other", tool.Field(0, "%spooler_status%"));
            Assert.NotEmpty(tool.Field(0, "%summary_sta%").Split('|')[0]);
            string[] tree = tool.Tree(0);
            Assert.Contains(" System 0", tree);
            Assert.Contains("  Print Spooler service 0", tree);
            // Each tree node maps to a report page: disk space to page 3, the spooler check to
            // page 4.
            Assert.Equal(3, tool.ClickNode(0, "Free disk space (GB)"));
            Assert.Equal(4, tool.ClickNode(0, "Print Spooler service"));

            // Closing the unsaved report asks first; No keeps it.
            bool mainOpen, loginEnabled;
            // No keeps the main window open, and the login window stays disabled while it is open.
            Assert.Contains("has not been saved", tool.Close(DialogResult.No, out mainOpen, out loginEnabled));
            Assert.True(mainOpen);
            Assert.False(loginEnabled);
        }
    

        [Fact]
        public void Save_WritesThePdfReport_AndAboutAndCloseAsk()
        {
            // A unique path per test, registered at once so Dispose removes it even if saving
            // fails.
            string pdf = Path.Combine(Path.GetTempPath(), "interactive-" + Guid.NewGuid().ToString("N") + ".pdf");
            m_files.Add(pdf);
            Driver tool = Start(false);
            tool.Select("Demo Product");
            Assert.Null(tool.PerformChecks(false));
            tool.Tabs();
            Assert.Null(tool.Fill(false));

            // The header fields must be typed in first; then the file dialog writes the PDF.
            Assert.Contains("organization", tool.Save(true, null));
            Assert.Equal("|Red", tool.Field(0, "%sp_org_name%"));
            tool.TypeHeader(0);
            // The toolbar path saves; the message ends with the path of the written PDF.
            Assert.EndsWith(pdf, tool.Save(false, pdf));
            // Read back with an independent reader to check that the values were written into the
            // PDF's form fields, with each field prefixed by its report number.
            Dictionary<string, string> fields = PdfFields(pdf);
            Assert.Equal("ACME org_name", fields["%Rpt1_sp_org_name%"]);
            Assert.Equal("Running", fields["%Rpt1_spooler%"]);
            Assert.Equal("Pass", fields["%Rpt1_spooler_status%"]);

            string about = tool.About();
            Assert.Contains("Site Preparation", about);
            Assert.Contains("Copyright", about);
            bool mainOpen, loginEnabled;
            // Yes closes the main window and enables the login window again.
            Assert.Contains("close the report window?", tool.Close(DialogResult.Yes, out mainOpen, out loginEnabled));
            Assert.False(mainOpen);
            Assert.True(loginEnabled);
        }

        [Fact]
        public void CfgMode_ConfigurationGivesOneTabPerProduct_AndMergedReport()
        {
            string pdf = Path.Combine(Path.GetTempPath(), "interactive-" + Guid.NewGuid().ToString("N") + ".pdf");
            m_files.Add(pdf);
            // Started in .cfg mode, where a configuration lists several products.
            Driver tool = Start(true);
            Assert.Contains("Demo site", tool.Select("Demo site"));
            Assert.Null(tool.PerformChecks(false));
            // One tab per product of the configuration, in configuration order.
            Assert.Equal(new[] { "Demo Product 1.0", "Demo Services 2.0" }, tool.Tabs());
            Assert.Null(tool.Fill(false));
            Assert.Equal("Running", tool.Field(1, "%eventlog%").Split('|')[0]);
            tool.TypeHeader(0);
            tool.TypeHeader(1);
            // One PDF holds both reports: fields of tab 0 carry the Rpt1_ prefix and fields of tab
            // 1 carry Rpt2_.
            Assert.EndsWith(pdf, tool.Save(false, pdf));
            Dictionary<string, string> fields = PdfFields(pdf);
            Assert.Equal("Pass", fields["%Rpt1_spooler_status%"]);
            Assert.Equal("Running", fields["%Rpt2_eventlog%"]);
            Assert.Equal("Pass", fields["%Rpt2_eventlog_status%"]);
        }

        [Fact]
        public void RemoteRun_ChecksTheFields_AndFillsFromTheTargetHost()
        {
            Driver tool = Start(false);
            tool.Select("Demo Product");
            // Each row is domain, machine, user, password and a phrase expected in the refusal
            // message.
            string[][] refused =
            {
                new[] { "LAB", "LABPC7", "", "s3cret", "user name and password" },
                new[] { "LAB", "", "admin", "s3cret", "name of the target machine" },
                new[] { "LAB", "LABPC7-LAB-ROOM-2", "admin", "s3cret", "longer than 15" },
                new[] { "LAB", "LABPC7", "LAB\\admin", "s3cret", "without the domain" },
                new[] { "-LAB", "LABPC7", "admin", "s3cret", "domain name" },
                new[] { "LAB", "LAB_PC7", "admin", "s3cret", "machine name or IP" },
            };
            // Each refusal is answered, and the next attempt overwrites all four fields.
            foreach (string[] run in refused)
            {
                tool.Remote(run[0], run[1], run[2], run[3]);
                Assert.Contains(run[4], tool.PerformChecks(true));
            }

            // The credentials are well formed but do not match the host entry, so the target
            // cannot be reached.
            tool.Remote("LAB", "LABPC7", "admin", "wrong");
            Assert.Contains("cannot be accessed", tool.PerformChecks(true));
            bool mainOpen, loginEnabled;
            // A main window still opens after the access failure, so it is closed before the next
            // attempt.
            tool.Close(DialogResult.Yes, out mainOpen, out loginEnabled);

            tool.Remote("LAB", "LABPC7", "admin", "s3cret");
            Assert.Null(tool.PerformChecks(false));
            tool.Tabs();
            Assert.Null(tool.Fill(false));
            // The host-name field joins machine and domain with a dot.
            Assert.Equal("LABPC7.LAB", tool.Field(0, "%sp_system_hostnam%").Split('|')[0]);
            Assert.Equal("10", tool.Field(0, "%harddisk_freespace%").Split('|')[0]);
            // The remote host has less free space than the expected minimum and a stopped Spooler,
            // so both checks fail and are marked red.
            Assert.Equal("Fail|Red", tool.Field(0, "%harddisk_freespace_status%"));
            Assert.Equal("Not Running", tool.Field(0, "%spooler%").Split('|')[0]);
            Assert.Equal("Fail|Red", tool.Field(0, "%spooler_status%"));
        }

        [Fact]
        public void UnsupportedOs_AsksForAnOsPerProduct()
        {
            // Written before Start so the tool reads a Windows 7 host when it starts.
            WriteHosts("7", "6.1.7601");
            Driver tool = Start(true);
            tool.Select("Demo site");
            // Each product of the configuration gets its own row, offering only its supported OS
            // after the placeholder item.
            Assert.Equal(new[] { "Demo Product 1.0: -- Select operating system --|Windows 10", "Demo Services 2.0: -- Select operating system --|Windows 10" }, tool.UnsupportedRows());
            // Without a chosen OS the checks are refused.
            Assert.Contains("supported operating system", tool.PerformChecks(true));
            tool.ChooseOS("Windows 10");
            // With an OS chosen for every row the checks go ahead and both tabs open.
            Assert.Null(tool.PerformChecks(false));
            Assert.Equal(2, tool.Tabs().Length);
        }

        [Fact]
        public void HelpLink_OpensTheSectionHelpPdf()
        {
            Driver tool = Start(false);
            tool.Select("Demo Product");
            Assert.Null(tool.PerformChecks(false));
            tool.Tabs();
            Assert.Null(tool.Fill(false));
            // Returns "title|file"; the help window's title is the PDF's file name.
            string[] shown = tool.HelpLink(0, "Software").Split('|');
            Assert.Equal("software.pdf", shown[0]);
            // Backslashes in the path are turned into slashes so the file can be checked on this
            // file system.
            Assert.True(File.Exists(shown[1].Replace('\\', '/')), shown[1]);
        }

        /// <summary>The form fields of a PDF (name, value) as another reader (PDFsharp) sees them.</summary>
        private static Dictionary<string, string> PdfFields(string path)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // Import mode only reads the file, leaving it free for Dispose to delete.
            using (PdfSharp.Pdf.PdfDocument doc = PdfSharp.Pdf.IO.PdfReader.Open(path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
            {
                // Only the top-level entries of the form's field list are read.
                PdfSharp.Pdf.PdfArray all = doc.Internals.Catalog.Elements.GetDictionary("/AcroForm").Elements.GetArray("/Fields");
                foreach (PdfSharp.Pdf.PdfItem item in all.Elements)
                {
                    // Each entry is a reference to the field dictionary; /T gives its name and /V
                    // its value, and a repeated name keeps the last value.
                    PdfSharp.Pdf.PdfDictionary field = (PdfSharp.Pdf.PdfDictionary)((PdfSharp.Pdf.Advanced.PdfReference)item).Value;
                    fields[field.Elements.GetString("/T")] = field.Elements.GetString("/V");
                }
            }
            return fields;
        }
    }
}
