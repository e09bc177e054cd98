/*
 * Tests the report document model and its Windows Forms viewer end to end. Each test generates a
 * report PDF from the example template into a temp folder owned by the test instance. Some tests
 * then show the document in a viewer on a form, drive toolbar buttons and field controls, and
 * check field values, page numbers and the PDF written to disk. The constructor creates the folder
 * and Dispose deletes it, and Generate always writes generated.pdf there, which one test reopens
 * by path. Controls are found by name, so the assertions depend on names such as pictureBox1,
 * toolStripBottom and validationToolbar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Agilent.MVC.ACEViewer;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ACEViewer: report generation from the example template, the viewer, field editing, XML export/import and
    /// saving. The document model is made of Windows Forms controls: run under xvfb-run.
    /// </summary>
    [Collection("Serial")]
    public class ACEViewerTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own GUID-named folder
        /// and never sees another test's generated.pdf, saved.pdf or values.xml.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "aceviewer-tests-" + Guid.NewGuid().ToString("N"));

        public ACEViewerTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            // Deletes recursively, so the PDFs and XML the test wrote are removed with the folder.
            Directory.Delete(m_dir, true);
        }

        /// <summary>The example template: a header page, a section library page and a continuation page.</summary>
        private static string TemplatePath()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the output folder until an ancestor holds
            // examples/data/ReportTemplate.pdf. The template must exist somewhere above: past the
            // filesystem root dir becomes null and the loop condition throws.
            while (!File.Exists(Path.Combine(dir.FullName, "examples", "data", "ReportTemplate.pdf")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "examples", "data", "ReportTemplate.pdf");
        }

        /// <summary>Tokens t0..t(n-1), which use the generic band, plus "memory", which has its own band.</summary>
        private ACEDocument Generate(int genericTokens)
        {
            // For genericTokens = 3 the list is t0, t1, t2, memory. Field names in the tests, such
            // as %t0_status% and %rpt_org_name%, are built from these tokens and from the "rpt"
            // argument.
            List<string> tokens = Enumerable.Range(0, genericTokens).Select(i => "t" + i).ToList();
            tokens.Add("memory");
            ACEDocument doc = new ACEDocument();
            // Asserting here stops the test at once if generation fails, so callers can rely on
            // generated.pdf existing in m_dir; the viewer-load test opens that path.
            Assert.True(doc.GenerateFromTemplate(TemplatePath(), "rpt", tokens.ToArray(), "", Path.Combine(m_dir, "generated.pdf")));
            return doc;
        }

        private static int PageOf(ACEDocument doc, string field)
        {
            // Uses the field's first appearance; the cast to ACEFieldAppearance is what exposes
            // Page. PageNumber is 1-based, as the 1 and 2 expected on a two-page report show.
            return ((ACEDocument.ACEFieldAppearance)doc.Fields[field].Appearances[0]).Page.PageNumber;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // searchAllChildren true reaches field controls nested inside the page picture box.
            // OfType filters by control type, so asking for a TextBox where the field is drawn as
            // a ComboBox gives null rather than an exception.
            return parent.Controls.Find(name, true).OfType<T>().FirstOrDefault();
        }

        private static ToolStripItem Item(ACEViewer viewer, string strip, string item)
        {
            // The string indexer gives null for an unknown item name, while an unknown strip name
            // makes Find return null and this line throw.
            return Find<ToolStrip>(viewer, strip).Items[item];
        }

        /// <summary>A shown form with the viewer showing the document.</summary>
        private static Form ShowInViewer(ACEDocument doc, out ACEViewer viewer)
        {
            Form form = new Form();
            form.ClientSize = new Size(900, 700);
            viewer = new ACEViewer();
            viewer.Dock = DockStyle.Fill;
            form.Controls.Add(viewer);
            // Form.Show creates the window handles of the form and the docked viewer before the
            // document is shown. DoEvents then runs the queued messages so the page's field
            // controls exist when the test looks for them.
            form.Show();
            doc.Show(viewer);
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void GenerateFromTemplate_AppendsOneBandPerTokenAndNumbersThePages()
        {
            // 10 generic bands, the memory band and the end band do not fit below the header on one page.
            ACEDocument doc = Generate(10);

            // With 10 tokens, the generic bands plus the memory and end bands spill onto a second
            // page: t0 stays on page 1 while t9, memory and the end band land on page 2.
            Assert.Equal(2, doc.PageCount);
            Assert.Equal(1, PageOf(doc, "%rpt_org_name%"));
            Assert.Equal(1, PageOf(doc, "%t0_check%"));
            Assert.Equal(2, PageOf(doc, "%t9_status%"));
            Assert.Equal(2, PageOf(doc, "%memory_size%"));
            Assert.Equal(2, PageOf(doc, "%end_signature%"));
            // memory has its own band, so no generic fields are made for it; the library page is not copied.
            Assert.False(doc.Fields.ContainsKey("%memory_check%"));
            Assert.False(doc.Fields.ContainsKey("%generic_check%"));
            // Each page gets its own page-number field, suffixed with that page's number and
            // valued "page / total".
            Assert.Equal("1 / 2", doc.Fields["%rpt_section_page_number_1%"].Value);
            Assert.Equal("2 / 2", doc.Fields["%rpt_section_page_number_2%"].Value);
            // A status field starts at "Not checked", which the export test shows is the third
            // item of its list.
            Assert.Equal("Not checked", doc.Fields["%t3_status%"].Value);
        }

        [Fact]
        public void Show_DrawsTheFieldsOfAPageAndTurnsPagesAndUnlocks()
        {
            ACEDocument doc = Generate(10);
            ACEViewer viewer;
            using (Form form = ShowInViewer(doc, out viewer))
            {
                // Field controls live inside pictureBox1 and only those of the current page are
                // present: end_signature is missing on page 1 and org_name disappears once page 2
                // is shown.
                PictureBox page = Find<PictureBox>(viewer, "pictureBox1");
                ToolStripItem pageBox = Item(viewer, "toolStripBottom", "toolStripTextBoxPage");
                Assert.Equal("1 / 2", pageBox.Text);
                Assert.NotNull(Find<TextBox>(page, "%rpt_org_name%"));
                Assert.NotNull(Find<ComboBox>(page, "%rpt_software_type%"));
                Assert.Null(Find<TextBox>(page, "%end_signature%"));

                Item(viewer, "toolStripBottom", "toolStripBtnNext").PerformClick();
                Assert.Equal("2 / 2", pageBox.Text);
                Assert.NotNull(Find<TextBox>(page, "%end_signature%"));
                Assert.Null(Find<TextBox>(page, "%rpt_org_name%"));
                // On the last page the Last button is disabled.
                Assert.False(Item(viewer, "toolStripBottom", "toolStripBtnLast").Enabled);
                Item(viewer, "toolStripBottom", "toolStripPrevious").PerformClick();
                Assert.Equal("1 / 2", pageBox.Text);
                Item(viewer, "toolStripBottom", "toolStripBtnLast").PerformClick();
                Assert.Equal("2 / 2", pageBox.Text);
                Item(viewer, "toolStripBottom", "toolStripBtnFirst").PerformClick();
                Assert.Equal("1 / 2", pageBox.Text);

                bool unlocked = false;
                viewer.UnlockPDFEvent += delegate { unlocked = true; };
                // Making the viewer read-only disables the page control. The Unlock button then
                // raises UnlockPDFEvent and turns Editable back on.
                viewer.Editable = false;
                Assert.False(page.Enabled);
                Item(viewer, "toolStripBottom", "toolStripButtonUnlock").PerformClick();
                Assert.True(unlocked);
                Assert.True(viewer.Editable);
            }
        }

        [Fact]
        public void Viewer_LoadAndPageOpenReportSuccess_AndANullDocumentClearsIt()
        {
            // Called only to write generated.pdf; the returned document is discarded and the
            // viewer loads its own copy from disk.
            Generate(10);
            using (Form form = new Form())
            {
                ACEViewer viewer = new ACEViewer();
                viewer.Dock = DockStyle.Fill;
                form.Controls.Add(viewer);
                form.Show();
                Assert.True(viewer.LoadACEDoc(Path.Combine(m_dir, "generated.pdf")));
                // Open takes a 1-based page number; 2 is the last page of a ten-token report.
                Assert.True(viewer.Open(2));
                Assert.Equal("2 / 2", Item(viewer, "toolStripBottom", "toolStripTextBoxPage").Text);

                // Assigning null empties the page: no field controls remain in the picture box.
                viewer.AceDocument = null;
                Assert.Null(viewer.AceDocument);
                Assert.Empty(Find<PictureBox>(viewer, "pictureBox1").Controls);
            }
        }

        [Fact]
        public void EnteringACombo_ValueSetWithOtherNamesThanValues_KeepsTheCurrentValueSelected()
        {
            ACEDocument doc = Generate(1);
            ACEDocument.ACEField status = doc.Fields["%t0_status%"];
            status.Value = "Fail";
            // With LoadValueSet set, entering the combo asks GetFieldValueSet for its items. The
            // handler maps each item name (Pass, Fail) to a different display text (Passed,
            // Failed).
            status.LoadValueSet = true;
            doc.GetFieldValueSet += delegate(object sender, string name, out List<ACEDocument.ComboItem> values)
            {
                values = new List<ACEDocument.ComboItem> { new ACEDocument.ComboItem("Pass", "Passed"), new ACEDocument.ComboItem("Fail", "Failed") };
                return true;
            };
            ACEViewer viewer;
            using (Form form = ShowInViewer(doc, out viewer))
            {
                // Focus only enters a control on a shown form; DoEvents lets the enter handling
                // run before the assertions.
                Find<ComboBox>(Find<PictureBox>(viewer, "pictureBox1"), "%t0_status%").Focus();
                Application.DoEvents();
                // After the list loads, Value still holds the item name "Fail" while Text shows
                // its display text "Failed", so the current selection survived the reload.
                Assert.Equal("Fail", status.Value);
                Assert.Equal("Failed", status.Text);
            }
        }

        [Fact]
        public void ValidationToolbar_GoesFromInvalidFieldToInvalidFieldAcrossPages()
        {
            ACEDocument doc = Generate(10);
            // Every field is set Valid first, so only the three fields marked below can stop
            // navigation.
            foreach (ACEDocument.ACEField field in doc.Fields.Values)
                field.FieldState = ValidationState.Valid;
            doc.Fields["%rpt_prepared_by%"].FieldState = ValidationState.MandatoryInValid;
            doc.Fields["%t9_result%"].FieldState = ValidationState.MandatoryInValid;
            doc.Fields["%end_signature%"].FieldState = ValidationState.NonmandatoryInValid;
            ACEViewer viewer;
            using (Form form = ShowInViewer(doc, out viewer))
            {
                ToolStripItem pageBox = Item(viewer, "toolStripBottom", "toolStripTextBoxPage");
                // With no field entered yet there is nowhere to go from: nothing happens.
                Item(viewer, "validationToolbar", "toolStripNext").PerformClick();
                Assert.Null(doc.CurrentFieldAppearance);

                // Raising the document's state to MandatoryInValid shows the validation toolbar
                // and selects the first mandatory-invalid field, which is on page 1.
                doc.ValidateState = ValidationState.MandatoryInValid;
                Application.DoEvents();
                Assert.True(viewer.ShowValidationToolbar);
                Assert.Equal("%rpt_prepared_by%", doc.CurrentFieldAppearance.Field.Name);

                // Next skips the valid fields and the non-mandatory one, and opens the page of the next mandatory one.
                Item(viewer, "validationToolbar", "toolStripNext").PerformClick();
                Application.DoEvents();
                Assert.Equal("%t9_result%", doc.CurrentFieldAppearance.Field.Name);
                Assert.Equal("2 / 2", pageBox.Text);

                // Prev goes back to the page-1 field and turns the viewer back to that page.
                Item(viewer, "validationToolbar", "toolStripPrev").PerformClick();
                Application.DoEvents();
                Assert.Equal("%rpt_prepared_by%", doc.CurrentFieldAppearance.Field.Name);
                Assert.Equal("1 / 2", pageBox.Text);
            }
        }

        [Fact]
        public void Fields_SetFromCodeShowInTheViewerAndTypedValuesReachTheFields()
        {
            ACEDocument doc = Generate(1);
            ACEViewer viewer;
            using (Form form = ShowInViewer(doc, out viewer))
            {
                PictureBox page = Find<PictureBox>(viewer, "pictureBox1");
                TextBox org = Find<TextBox>(page, "%rpt_org_name%");
                ComboBox status = Find<ComboBox>(page, "%t0_status%");

                // Changes made on the model reach the shown controls at once, without DoEvents.
                doc.Fields["%rpt_org_name%"].Value = "Example Laboratories";
                doc.Fields["%rpt_org_name%"].ReadOnly = true;
                doc.Fields["%t0_status%"].Value = "Fail";
                doc.Fields["%t0_status%"].FillColor = Color.LightCoral;
                Assert.Equal("Example Laboratories", org.Text);
                Assert.True(org.ReadOnly);
                Assert.Equal("Fail", status.Text);
                // Compared as ARGB because Color equality also compares whether a colour is a
                // named colour, so a named colour and the control's BackColor may differ even with
                // equal components.
                Assert.Equal(Color.LightCoral.ToArgb(), status.BackColor.ToArgb());
                // A value that is not one of the items of a drop-down list is refused.
                doc.Fields["%t0_status%"].Value = "Maybe";
                Assert.Equal("Fail", doc.Fields["%t0_status%"].Value);

                TextBox result = Find<TextBox>(page, "%t0_result%");
                // The field is entered before its text changes. CommitFields then copies the
                // control text into the field's Value, which is checked after DoEvents.
                result.Focus();
                result.Text = "4 cores";
                viewer.CommitFields();
                Application.DoEvents();
                Assert.Equal("4 cores", doc.Fields["%t0_result%"].Value);
            }
        }

        [Fact]
        public void ExportData_ThenImportData_RestoresTextValuesAndTheSelectedItem()
        {
            ACEDocument doc = Generate(1);
            doc.Fields["%rpt_org_name%"].Value = "Example Laboratories";
            string xml = Path.Combine(m_dir, "values.xml");
            // The export records each field's value. The XPath below shows its layout: field
            // elements keyed by @name, whose drop-down items are values/value elements keyed by
            // @data.
            Assert.True(doc.ExportData(xml));

            // Drop-down lists are exported as their items; an item marked selected="true" is selected on import.
            XmlDocument data = new XmlDocument();
            data.Load(xml);
            XmlElement fail = (XmlElement)data.SelectSingleNode("//field[@name='%t0_status%']/values/value[@data='Fail']");
            fail.SetAttribute("selected", "true");
            data.Save(xml);

            // Changed after export so the import has a value to restore.
            doc.Fields["%rpt_org_name%"].Value = "changed";
            Assert.True(doc.ImportData(xml));

            Assert.Equal("Example Laboratories", doc.Fields["%rpt_org_name%"].Value);
            Assert.Equal("Fail", doc.Fields["%t0_status%"].Value);
            // Fail is index 1 of Pass, Fail, Not checked, and the item order survives the round
            // trip.
            Assert.Equal(1, doc.Fields["%t0_status%"].SelectedIndex);
            Assert.Equal(new[] { "Pass", "Fail", "Not checked" }, doc.Fields["%t0_status%"].Items.Select(i => i.Name).ToArray());
        }

        [Fact]
        public void Save_WritesValuesReadOnlyFlagsAndColoursThatAnotherReaderSees()
        {
            ACEDocument doc = Generate(10);
            doc.Fields["%rpt_org_name%"].Value = "Example Laboratories";
            doc.Fields["%rpt_org_name%"].ReadOnly = true;
            doc.Fields["%t9_result%"].Value = "120 GB free";
            doc.Fields["%memory_status%"].Value = "Fail";
            doc.Fields["%memory_status%"].FillColor = Color.FromArgb(255, 0, 0);
            string saved = Path.Combine(m_dir, "saved.pdf");
            Assert.True(doc.Save(saved));

            // Read back with PdfSharp rather than ACEDocument, so the checks see what any PDF
            // reader sees; Import mode is enough for reading.
            using (PdfDocument pdf = PdfReader.Open(saved, PdfDocumentOpenMode.Import))
            {
                // The AcroForm /Fields entries are indirect references. Each is resolved to its
                // field dictionary and keyed by /T, the field name; ToDictionary throws if two
                // top-level fields share a name.
                Dictionary<string, PdfDictionary> fields = pdf.AcroForm.Elements.GetArray("/Fields").Elements
                    .Select(f => (PdfDictionary)((PdfReference)f).Value).ToDictionary(f => f.Elements.GetString("/T"));
                Assert.Equal(2, pdf.PageCount);
                Assert.Equal("Example Laboratories", fields["%rpt_org_name%"].Elements.GetString("/V"));
                // Bit 1 of /Ff is the PDF ReadOnly field flag.
                Assert.Equal(1, fields["%rpt_org_name%"].Elements.GetInteger("/Ff") & 1);
                Assert.Equal("120 GB free", fields["%t9_result%"].Elements.GetString("/V"));
                Assert.Equal("Fail", fields["%memory_status%"].Elements.GetString("/V"));
                Assert.Equal("2 / 2", fields["%rpt_section_page_number_2%"].Elements.GetString("/V"));
                // /MK /BG holds the background colour as RGB components from 0 to 1, so
                // FromArgb(255, 0, 0) is written as 1, 0, 0.
                PdfArray fill = fields["%memory_status%"].Elements.GetDictionary("/MK").Elements.GetArray("/BG");
                Assert.Equal(new[] { 1.0, 0.0, 0.0 }, new[] { fill.Elements.GetReal(0), fill.Elements.GetReal(1), fill.Elements.GetReal(2) });
            }
        }
    }
}
