/*
 * Builds the report template PDF and five one-page help PDFs under a data folder given as the
 * first argument. WriteTemplate creates an AcroForm dictionary whose /Fields array (m_fields)
 * collects every widget that Widget creates, so the field helpers must run only after m_fields is
 * set and against the document held in m_doc. Callers lay out fields in top-down coordinates, and
 * Widget and Content flip them into PDF's bottom-up space using a 792-point page height. Band and
 * Check return the next free y, so rows stack in call order. WriteHelp swaps m_doc temporarily so
 * the shared helpers write into each help document.
 */
using System;
using System.IO;
using System.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace Agilent.Instrumentation.ProcessChecks.Tools
{
    /// <summary>
    /// Writes the master report template with its AcroForm fields and the help PDFs the report links to.
    /// Page 1 is the header page, page 2 holds one band per report section (marker field
    /// "%name_section%" and the fields inside it), page 3 is the continuation page.
    /// Geometry is x, y from the top, width, height in points on a Letter page.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Field flag value 1 is the PDF read-only bit; passing 0 leaves a field editable.
        /// </summary>
        const int RO = 1;
        static PdfDocument m_doc;
        static PdfArray m_fields;
        /// <summary>
        /// Background colours are DeviceRGB triples scaled from 0–255 to the 0–1 range that Look
        /// writes into /BG; Entry shades the fields the user fills in.
        /// </summary>
        static readonly double[] Entry = { 221 / 255.0, 235 / 255.0, 247 / 255.0 };
        static readonly double[] PassColor = { 198 / 255.0, 239 / 255.0, 206 / 255.0 };
        static readonly double[] White = { 1, 1, 1 };

        static int Main(string[] args)
        {
            // Output root defaults to the current directory when no argument is given;
            // CreateDirectory does nothing if the folder already exists.
            string data = args.Length > 0 ? args[0] : ".";
            Directory.CreateDirectory(Path.Combine(data, "Templates"));
            Directory.CreateDirectory(Path.Combine(data, "Help"));
            WriteTemplate(Path.Combine(data, "Templates", "SitePrepMaster.pdf"));
            WriteHelp(Path.Combine(data, "Help", "start.pdf"), "Site preparation: start", "Fill the organisation fields, then run the checks.");
            WriteHelp(Path.Combine(data, "Help", "nohelp.pdf"), "No help", "No help is available for this section.");
            WriteHelp(Path.Combine(data, "Help", "system.pdf"), "System checks", "Operating system and free disk space of the PC.");
            WriteHelp(Path.Combine(data, "Help", "software.pdf"), "Software checks", "Language for non-Unicode programs, print spooler, instruments.");
            WriteHelp(Path.Combine(data, "Help", "services.pdf"), "Service checks", "Windows services the product needs.");
            // Always returns 0; any I/O or PDF error surfaces as an exception instead.
            return 0;
        }

        static void WriteTemplate(string path)
        {
            // m_doc and m_fields must be set before any field helper runs, because Widget
            // registers each widget both on its page and in this shared /Fields array.
            m_doc = new PdfDocument();
            PdfDictionary acro = new PdfDictionary(m_doc);
            m_doc.Internals.AddObject(acro);
            m_fields = new PdfArray(m_doc);
            acro.Elements["/Fields"] = m_fields;
            // /DA gives viewers a default Helvetica 9-point black appearance, and /DR supplies the
            // font resource that the /Helv name in it refers to.
            acro.Elements["/DA"] = new PdfString("/Helv 9 Tf 0 g");
            acro.Elements["/DR"] = FontResources();
            // The catalog refers to the AcroForm indirectly, which is why acro was added as an
            // object first.
            m_doc.Internals.Catalog.Elements["/AcroForm"] = acro.Reference;

            // Page 1: header, copied whole into every report.
            PdfPage p = NewPage(m_doc);
            // The header marker is hidden: it only gives the header's extent, and drawn it would cover the labels.
            Text(p, 30, 40, 552, 300, "%header_section%", RO, null, false).Elements["/F"] = new PdfInteger(2);
            // Read-only header values get a bordered box; the product type field is the only one
            // tinted with PassColor.
            Text(p, 160, 50, 300, 16, "%sp_software_type%", RO, PassColor, true);
            Text(p, 160, 70, 300, 16, "%sp_system_check%", RO, White, true);
            Text(p, 160, 90, 300, 16, "%sp_system_hostnam%", RO, White, true);
            Text(p, 160, 110, 300, 16, "%sp_admin%", RO, White, true);
            // Flags 0 makes these five organisation and disk-minimum fields editable, shaded with
            // Entry.
            Text(p, 160, 140, 300, 16, "%sp_org_name%", 0, Entry, true);
            Text(p, 160, 160, 300, 16, "%sp_org_loc%", 0, Entry, true);
            Text(p, 160, 180, 300, 16, "%sp_contact_name%", 0, Entry, true);
            Text(p, 160, 200, 300, 16, "%sp_contact_title%", 0, Entry, true);
            Text(p, 160, 230, 60, 16, "%sp_input_mindiskgb%", 0, Entry, true);
            // The last argument becomes the field's /V, so this instruction text appears without
            // any code filling it.
            Text(p, 40, 260, 532, 36, "%sp_instruction_hdr%", RO, null, false, "Check the values below, then save the report.");
            Text(p, 40, 300, 532, 16, "%sp_note%", RO, null, false, "Pass, Fail or Warning is set by the tool; -1 means not evaluated.");
            Text(p, 30, 760, 400, 14, "%footer_copyright_nam%", RO, null, false);
            Text(p, 480, 760, 100, 14, "%sp_section_page_number_h%", RO, null, false);
            Content(p, "Site Preparation Report", 40, 30, 14,
                "Product:", 40, 53, 9, "Check type:", 40, 73, 9, "Host:", 40, 93, 9, "Administrator:", 40, 113, 9,
                "Organisation:", 40, 143, 9, "Location:", 40, 163, 9, "Contact name:", 40, 183, 9, "Job title:", 40, 203, 9,
                "Minimum free disk (GB):", 40, 233, 9);

            // Page 2: the bands, never copied as a page.
            p = NewPage(m_doc);
            // Bands start 40 points from the top and each call advances y, so reordering the calls
            // reorders the bands on the page.
            double y = 40;
            y = Band(p, y, 22, "sysinfo", new[] { "%sysinfo_nam%", "Operating system:" }, new[] { "%sp_osname%" });
            // The "dd" marker turns the second field into a Status drop-down instead of a text
            // field.
            y = Band(p, y, 26, "summary_header", new[] { "%summary_header_nam%", "Summary" }, new[] { "%summary_sta%", "dd" });
            foreach (string[] s in new[] { new[] { "system", "System" }, new[] { "software", "Software" }, new[] { "services", "Services" } })
            {
                // For "system" this yields marker %system_summary_section%, label
                // %system_summary_nam% reading "System" and drop-down %system_sta%.
                y = Band(p, y, 22, s[0] + "_summary", new[] { "%" + s[0] + "_summary_nam%", s[1] }, new[] { "%" + s[0] + "_sta%", "dd" });
            }
            foreach (string[] s in new[] { new[] { "system", "System" }, new[] { "software", "Software" }, new[] { "services", "Services" } })
            {
                // Help link fields become narrow read-only text at x=480 whose initial value is
                // "Help".
                y = Band(p, y, 26, s[0] + "_header", new[] { "%" + s[0] + "_header_nam%", s[1] }, new[] { "%" + s[0] + "_help_section_link%", "Help" });
            }
            foreach (string e in new[] { "summary_end", "system_end", "software_end", "services_end", "end" })
            {
                // End bands have no label or field, only a 10-point marker, and each advances y by
                // 14.
                y = Band(p, y, 10, e, null, null);
            }
            // The operating system row has no operator field; every other row gets an _exp_opr1
            // field.
            y = Check(p, y, "os", "Operating system", false);
            y = Check(p, y, "harddisk_freespace", "Free disk space (GB)", true);
            y = Check(p, y, "nonunicode", "Language for non-Unicode programs", true);
            y = Check(p, y, "spooler", "Print Spooler service", true);
            y = Check(p, y, "insttype", "Instrument types", true);
            y = Check(p, y, "eventlog", "Event Log service", true);

            // Page 3: continuation page added on every break and overflow.
            p = NewPage(m_doc);
            Text(p, 480, 760, 100, 14, "%sp_section_page_number_c%", RO, null, false);

            // Only content streams are compressed, such as the static text drawn by Content.
            m_doc.Options.CompressContentStreams = true;
            m_doc.Save(path);
        }

        /// <summary>A band: marker, a read-only label field and one more field (text or "dd").</summary>
        static double Band(PdfPage p, double y, double h, string token, string[] label, string[] field)
        {
            // The marker spans the full 552-point width from x=30 and exactly the band's height,
            // so it gives the band's extent.
            Text(p, 30, y, 552, h, "%" + token + "_section%", RO, null, false);
            if (label != null)
            {
                // Label and value boxes are inset 3 points at top and bottom, hence h - 6.
                Text(p, 40, y + 3, 300, h - 6, label[0], RO, null, false, label[1]);
            }
            if (field != null)
            {
                // A second element "dd" gives a Status drop-down at x=450; any other second
                // element becomes the initial value of read-only text at x=480; a single element
                // gives a white bordered read-only box at x=160.
                if (field.Length > 1 && field[1] == "dd")
                {
                    Status(p, 450, y + 3, 100, h - 6, field[0]);
                }
                else if (field.Length > 1)
                {
                    Text(p, 480, y + 3, 80, h - 6, field[0], RO, null, false, field[1]);
                }
                else
                {
                    Text(p, 160, y + 3, 300, h - 6, field[0], RO, White, true);
                }
            }
            // The next band starts 4 points below this one: from y=40 with h=22 the return is 66,
            // and a 26-point band there returns 96.
            return y + h + 4;
        }

        /// <summary>A check row: name, actual value, operator, expected result, status.</summary>
        static double Check(PdfPage p, double y, string token, string name, bool withOperator)
        {
            Text(p, 30, y, 552, 22, "%" + token + "_section%", RO, null, false);
            Text(p, 40, y + 3, 230, 16, "%" + token + "_nam%", RO, null, false, name);
            // The actual value field is named by the bare token, for example %harddisk_freespace%.
            Text(p, 275, y + 3, 110, 16, "%" + token + "%", RO, White, true);
            if (withOperator)
            {
                Text(p, 390, y + 3, 25, 16, "%" + token + "_exp_opr1%", RO, White, true);
            }
            // Expected result is the only editable text field in a row (flags 0).
            Text(p, 420, y + 3, 90, 16, "%" + token + "_exp_result%", 0, White, true);
            Status(p, 515, y + 3, 62, 16, "%" + token + "_status%");
            // Rows have a fixed height of 22, so each call advances y by 26.
            return y + 22 + 4;
        }

        static PdfDictionary Widget(PdfPage p, double x, double y, double w, double h, string name, string type, int flags)
        {
            // Each field is one dictionary serving as both form field and widget annotation, added
            // as an indirect object so the page and the field array can reference it.
            PdfDictionary f = new PdfDictionary(m_doc);
            m_doc.Internals.AddObject(f);
            f.Elements["/Type"] = new PdfName("/Annot");
            f.Elements["/Subtype"] = new PdfName("/Widget");
            f.Elements["/FT"] = new PdfName(type);
            f.Elements["/T"] = new PdfString(name);
            // Annotation flag 4 is Print, so fields appear when printed; the header marker
            // overrides it with 2, Hidden.
            f.Elements["/F"] = new PdfInteger(4);
            // /Ff holds field flags: 1 is read-only, and Status passes 1 << 17, the combo-box flag
            // that makes a choice field a drop-down.
            f.Elements["/Ff"] = new PdfInteger(flags);
            f.Elements["/DA"] = new PdfString("/Helv 9 Tf 0 g");
            f.Elements["/P"] = p.Reference;
            // Top-down geometry flips to PDF's bottom-up /Rect: x=30, y=40, w=552, h=22 gives [30
            // 730 582 752].
            f.Elements["/Rect"] = new PdfArray(m_doc, new PdfReal(x), new PdfReal(792 - y - h), new PdfReal(x + w), new PdfReal(792 - y));
            // /Annots is created on the page's first widget and reused for later ones.
            PdfArray annots = p.Elements.GetArray("/Annots");
            if (annots == null)
            {
                annots = new PdfArray(m_doc);
                p.Elements["/Annots"] = annots;
            }
            annots.Elements.Add(f.Reference);
            // Listing the widget in /Fields as well makes it a form field rather than a bare
            // annotation.
            m_fields.Elements.Add(f.Reference);
            return f;
        }

        static PdfDictionary Text(PdfPage p, double x, double y, double w, double h, string name, int flags, double[] bg, bool border, string value = null)
        {
            PdfDictionary f = Widget(p, x, y, w, h, name, "/Tx", flags);
            if (value != null)
            {
                f.Elements["/V"] = new PdfString(value);
            }
            Look(f, bg, border);
            return f;
        }

        /// <summary>Status drop-down: "-1" (N/A), Pass, Fail, Warning, Critical Warning.</summary>
        static void Status(PdfPage p, double x, double y, double w, double h, string name)
        {
            PdfDictionary f = Widget(p, x, y, w, h, name, "/Ch", 1 << 17);
            PdfArray opt = new PdfArray(m_doc);
            foreach (string[] o in new[] { new[] { "-1", "N/A" }, new[] { "Pass", "Pass" }, new[] { "Fail", "Fail" }, new[] { "Warning", "Warning" }, new[] { "Critical Warning", "Critical Warning" } })
            {
                // Each option is an [export value, display text] pair; only "-1" displays
                // differently, as N/A.
                opt.Elements.Add(new PdfArray(m_doc, new PdfString(o[0]), new PdfString(o[1])));
            }
            f.Elements["/Opt"] = opt;
            // Every status starts at "-1", the N/A entry.
            f.Elements["/V"] = new PdfString("-1");
            Look(f, White, true);
        }

        static void Look(PdfDictionary f, double[] bg, bool border)
        {
            PdfDictionary mk = new PdfDictionary(m_doc);
            // A null bg leaves the field background unset; border adds a mid-grey /BC outline.
            if (bg != null)
            {
                mk.Elements["/BG"] = new PdfArray(m_doc, new PdfReal(bg[0]), new PdfReal(bg[1]), new PdfReal(bg[2]));
            }
            if (border)
            {
                mk.Elements["/BC"] = new PdfArray(m_doc, new PdfReal(0.5), new PdfReal(0.5), new PdfReal(0.5));
            }
            f.Elements["/MK"] = mk;
        }

        static PdfDictionary FontResources()
        {
            // Each call adds a fresh Helvetica font object to whichever document m_doc holds at
            // that moment.
            PdfDictionary helv = new PdfDictionary(m_doc);
            helv.Elements["/Type"] = new PdfName("/Font");
            helv.Elements["/Subtype"] = new PdfName("/Type1");
            helv.Elements["/BaseFont"] = new PdfName("/Helvetica");
            helv.Elements["/Encoding"] = new PdfName("/WinAnsiEncoding");
            m_doc.Internals.AddObject(helv);
            PdfDictionary fonts = new PdfDictionary(m_doc);
            fonts.Elements["/Helv"] = helv.Reference;
            PdfDictionary dr = new PdfDictionary(m_doc);
            dr.Elements["/Font"] = fonts;
            return dr;
        }

        static PdfPage NewPage(PdfDocument doc)
        {
            PdfPage p = doc.AddPage();
            // Pages are fixed at US Letter, 612 by 792 points, the height that the y-flips in
            // Widget and Content assume.
            p.Width = PdfSharp.Drawing.XUnit.FromPoint(612);
            p.Height = PdfSharp.Drawing.XUnit.FromPoint(792);
            return p;
        }

        /// <summary>Static text: groups of (text, x, y from the top, size).</summary>
        static void Content(PdfPage p, params object[] items)
        {
            StringBuilder sb = new StringBuilder();
            // Items are read in groups of four; a trailing incomplete group is ignored.
            for (int i = 0; i + 3 < items.Length; i += 4)
            {
                // Backslash is escaped first so the backslashes added before parentheses are not
                // doubled; all three characters are special in a PDF literal string.
                string s = ((string)items[i]).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
                // Td places the baseline at 792 - y - size, so the title at y=30 and size 14 lands
                // at 748; InvariantCulture keeps "." as the decimal separator in the stream.
                sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "BT /Helv {0} Tf {1} {2} Td ({3}) Tj ET\n",
                    items[i + 3], items[i + 1], 792 - Convert.ToDouble(items[i + 2]) - Convert.ToDouble(items[i + 3]), s);
            }
            PdfDictionary res = p.Elements.GetDictionary("/Resources");
            if (res == null)
            {
                res = new PdfDictionary(p.Owner);
                p.Elements["/Resources"] = res;
            }
            // Only the /Font entry is used, and a clone is stored, so the page gets its own
            // dictionary pointing at the newly created Helvetica object.
            res.Elements["/Font"] = ((PdfDictionary)(FontResources().Elements["/Font"])).Clone();
            // Encoding.ASCII turns any non-ASCII character in the static text into "?".
            p.Contents.AppendContent().CreateStream(Encoding.ASCII.GetBytes(sb.ToString()));
        }

        static void WriteHelp(string path, string title, string text)
        {
            PdfDocument doc = new PdfDocument();
            // m_doc is swapped for the help document because FontResources, called by Content,
            // creates its font object in m_doc; the template document is restored afterwards.
            PdfDocument keep = m_doc;
            m_doc = doc;
            PdfPage p = NewPage(doc);
            // The title is drawn at 16 points, 72 from the top, with the body text at 11 points
            // below it.
            Content(p, title, 72, 72, 16, text, 72, 110, 11);
            m_doc = keep;
            doc.Options.CompressContentStreams = true;
            doc.Save(path);
        }
    }
}
