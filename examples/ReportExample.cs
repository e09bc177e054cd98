using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Agilent.MVC.ACEViewer;

namespace Examples
{
    /// <summary>
    /// Builds a report from a template PDF with ACEDocument, fills some fields and saves it, or shows a
    /// report in the ACEViewer control. Both need a display (xvfb-run): the document model is made of controls.
    /// </summary>
    internal static class ReportExample
    {
        const string Usage = @"usage: mono Examples.exe report <command> ...
  generate <template.pdf> <out.pdf> [token...]   GenerateFromTemplate (tokens default: cpu memory disk),
                                                 set field values, Save
  view <report.pdf> [seconds]                    Open + Show in an ACEViewer window (closes after seconds)";

        /// <summary>
        /// Runs one command; returns 0 when it succeeded.
        /// </summary>
        public static int Run(string[] args)
        {
            try
            {
                if (args.Length >= 3 && args[0] == "generate")
                {
                    // These tokens are used when no tokens follow the two paths. Any tokens given
                    // replace all three.
                    string[] tokens = new[] { "cpu", "memory", "disk" };
                    if (args.Length > 3)
                    {
                        // Tokens are args[3] onward, e.g. "generate t.pdf o.pdf cpu fan" gives
                        // {cpu, fan}.
                        tokens = new string[args.Length - 3];
                        Array.Copy(args, 3, tokens, 0, tokens.Length);
                    }
                    return Generate(args[1], args[2], tokens);
                }
                if (args.Length >= 2 && args[0] == "view")
                    return View(args[1], args.Length > 2 ? int.Parse(args[2]) : 0);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            Console.Error.WriteLine(Usage);
            return 2;
        }

        /// <summary>
        /// Generates the report (header page, one band per token, end band, page numbers), sets the values the
        /// template's fields expect and saves the filled report.
        /// </summary>
        private static int Generate(string template, string target, string[] tokens)
        {
            // The intermediate file goes beside the target under a fixed name, so runs into the
            // same folder use the same file. It is deleted after Save.
            string temp = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(target)), "report_temp.pdf");
            ACEDocument doc = new ACEDocument();
            // A false result ends with exit code 1 before any field is touched.
            if (!doc.GenerateFromTemplate(Path.GetFullPath(template), "rpt", tokens, "", temp))
            {
                Console.Error.WriteLine("The report could not be generated from " + template);
                return 1;
            }

            Dictionary<string, string> values = new Dictionary<string, string>
            {
                { "%rpt_org_name%", "Example Laboratories" },
                { "%rpt_software_type%", "Instrument control" },
                { "%rpt_prepared_by%", "J. Smith" },
                { "%end_signature%", "J. Smith, " + DateTime.Today.ToString("yyyy-MM-dd") },
            };
            foreach (string token in tokens)
            {
                // Band fields are filled only for tokens the template defines, so an unknown token
                // adds no values.
                if (doc.Fields.ContainsKey("%" + token + "_check%"))
                {
                    values["%" + token + "_check%"] = token.ToUpperInvariant() + " check";
                    values["%" + token + "_result%"] = "checked";
                    values["%" + token + "_status%"] = "Pass";
                }
            }
            if (doc.Fields.ContainsKey("%memory_size%"))
            {
                // This runs after the loop, so the fixed size and Fail replace the Pass set for
                // the memory band.
                values["%memory_size%"] = "16384";
                values["%memory_status%"] = "Fail";
            }
            foreach (KeyValuePair<string, string> pair in values)
            {
                // The template must define the four header fields. Only the band and memory keys
                // are checked first.
                doc.Fields[pair.Key].Value = pair.Value;
            }
            doc.Fields["%rpt_org_name%"].ReadOnly = true;
            if (doc.Fields.ContainsKey("%memory_status%"))
                doc.Fields["%memory_status%"].FillColor = Color.LightCoral;

            doc.Save(target);
            // The temporary file is removed only after Save returned.
            File.Delete(temp);

            Console.WriteLine("Saved " + target + " (" + doc.PageCount + " pages)");
            foreach (KeyValuePair<string, ACEDocument.ACEField> pair in doc.Fields)
            {
                if (!string.IsNullOrEmpty(pair.Value.Value) && pair.Value.Type != ACEDocument.ControlType.Section)
                    Console.WriteLine("  " + pair.Key + " = " + pair.Value.Text);
            }
            return 0;
        }

        /// <summary>
        /// Shows the report in an ACEViewer window: page 1 with one control per field and the page toolbar.
        /// </summary>
        private static int View(string file, int seconds)
        {
            ACEDocument doc = new ACEDocument();
            doc.Open(Path.GetFullPath(file));

            Form form = new Form();
            form.Text = Path.GetFileName(file);
            form.ClientSize = new Size(900, 700);
            ACEViewer viewer = new ACEViewer();
            viewer.Dock = DockStyle.Fill;
            form.Controls.Add(viewer);
            // Showing the document is deferred to Load, so the viewer already sits inside the
            // running form when the document is shown.
            form.Load += delegate { doc.Show(viewer); };
            if (seconds > 0)
            {
                // This is a Windows Forms timer: Tick runs on the UI thread, so closing the form
                // there is allowed. Closing the main form ends Application.Run. With 0 seconds the
                // window stays until the user closes it.
                Timer timer = new Timer();
                // Seconds become milliseconds, e.g. 5 gives 5000.
                timer.Interval = seconds * 1000;
                timer.Tick += delegate { form.Close(); };
                timer.Start();
            }
            Application.Run(form);
            return 0;
        }
    }
}
