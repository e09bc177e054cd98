/*
 * Exercises the XML data handling and helper classes against files in a per-test temporary folder.
 * CSV, REG and INI files are converted and the produced XML is queried by XPath; XML text is
 * turned into arrays and other types; files are compressed and restored; expressions are
 * evaluated; files are copied, marked read-only and checksummed. A typical test creates a file
 * with Write, lets the class under test write XML, reads it with Load and joins the matched texts
 * with Texts for one assertion. The last test starts Examples.exe under mono through RunExample.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using Agilent.MVC.TransAxle.XMLDataHandling;
using Helper;
using Xunit;

namespace Tests
{
    /// <summary>
    /// XMLDataHandling and Helper: CSV/REG/INI to XML, XML to arrays, compression, the expression evaluator and the file helpers.
    /// </summary>
    public class XmlDataTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "xmldata-" + Guid.NewGuid().ToString("N"));

        public XmlDataTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Clears the read-only flags the copy test sets before the recursive delete removes
            // the folder.
            HelperMethods.SetReadOnly(dir, false);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Creates missing parent folders first, so names such as ACE/old/AIA.ini work, and returns
        /// the full path.
        /// </summary>
        string Write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        static XmlDocument Load(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        /// <summary>
        /// Each matched node's text is followed by '|', so nodes a and b give a|b| and no match
        /// gives the empty string.
        /// </summary>
        static string Texts(XmlDocument doc, string xpath)
        {
            StringBuilder sb = new StringBuilder();
            foreach (XmlNode node in doc.SelectNodes(xpath))
                sb.Append(node.InnerText).Append('|');
            return sb.ToString();
        }

        [Fact]
        public void CsvConvertsEveryColumnAndKeepsQuotedDelimiters()
        {
            string csv = Write("a.csv", "Name,Value,Unit\nTemp,25,\"deg, C\"\n");
            ParseCSV parser = new ParseCSV();
            bool header;
            // The quoted field "deg, C" counts as one token although it holds the delimiter; with
            // no ColumnName set, header comes back false.
            Assert.Equal(3, parser.GetTokenCountInCSV(csv, ",", out header));
            Assert.False(header);
            Assert.True(parser.ConvertToXML(csv, Path.Combine(dir, "a.xml"), ","));
            // row[2] is the data line, with row 1 holding the heading line; the quotes stay in the
            // text.
            Assert.Equal("Temp|25|\"deg, C\"|", Texts(Load(Path.Combine(dir, "a.xml")), "/root/row[2]/*"));
        }

        [Fact]
        public void CsvExportsOnlyTheNamedColumnFoundInTheHeader()
        {
            string csv = Write("a.csv", "Name,Unit Value\nTemp,25\nFlow,3\n");
            ParseCSV parser = new ParseCSV();
            parser.ColumnName = "Unit Value";
            bool header;
            parser.GetTokenCountInCSV(csv, ",", out header);
            // ColumnName was found in the first line, so that line is reported as a header.
            Assert.True(header);
            Assert.True(parser.ConvertToXML(csv, Path.Combine(dir, "a.xml"), ","));
            // Only the named column is exported, under an element name without the space, one per
            // data row: 25, then 3.
            Assert.Equal("25|3|", Texts(Load(Path.Combine(dir, "a.xml")), "/root/row/UnitValue"));
        }

        [Fact]
        public void CsvSplitsAtADelimiterThatIsARegexCharacter()
        {
            string csv = Write("p.csv", "Name|Value\nTemp|2.5\n");
            ParseCSV parser = new ParseCSV();
            bool header;
            // '|' means alternation in a regular expression; the test expects the split at the
            // literal character, giving 2 tokens.
            Assert.Equal(2, parser.GetTokenCountInCSV(csv, "|", out header));
            Assert.True(parser.ConvertToXML(csv, Path.Combine(dir, "p.xml"), "|"));
            Assert.Equal("Temp|2.5|", Texts(Load(Path.Combine(dir, "p.xml")), "/root/row[2]/*"));
        }

        [Fact]
        public void RegLeavesOutValueLinesThatFailToParse()
        {
            string reg = Write("b.reg", "[HKEY_LOCAL_MACHINE\\SOFTWARE\\A]\n\"Bad\"=\n\"Good\"=\"1\"\n\"Bad2\"=\n");
            // The two value lines with nothing after '=' are dropped, one before and one after the
            // good line, and the conversion still reports success.
            Assert.True(new ParseREG().ConvertToXML(reg, Path.Combine(dir, "b.xml")));
            Assert.Equal("Good|", Texts(Load(Path.Combine(dir, "b.xml")), "//VALUENAME"));
        }

        [Fact]
        public void RegGroupsKeysByHiveAndJoinsContinuedAndEscapedData()
        {
            string reg = Write("a.reg", "Windows Registry Editor Version 5.00\n\n[HKEY_LOCAL_MACHINE\\SOFTWARE\\V\\Tool]\n"
                + "\"Path\"=\"C:\\\\Tool\"\n\"Bin\"=hex:01,02,\\\n  03,04\n\"Say\"=\"a \\\"b\\\"\"\n\n"
                + "[HKEY_CURRENT_USER\\Software\\X]\n@=\"def\"\n[HKEY_LOCAL_MACHINE\\SOFTWARE\\Other]\n\"N\"=dword:00000001\n");
            Assert.True(new ParseREG().ConvertToXML(reg, Path.Combine(dir, "a.xml")));
            XmlDocument doc = Load(Path.Combine(dir, "a.xml"));
            // Both HKEY_LOCAL_MACHINE keys end up in the one HKLM group in file order, although
            // the HKEY_CURRENT_USER key lies between them.
            Assert.Equal("HKEY_LOCAL_MACHINE\\SOFTWARE\\V\\Tool|HKEY_LOCAL_MACHINE\\SOFTWARE\\Other|",
                Texts(doc, "//REGISTRY_DATA[@Hive='HKLM']/REGKEY/KEYNAME"));
            // Expected unescaping: C:\\Tool becomes C:\Tool; the trailing backslash and the indent
            // of the next line are removed so the hex bytes join into one value; \" becomes a
            // plain quote; dword data is kept as written.
            Assert.Equal("C:\\Tool|hex:01,02,03,04|a \"b\"|dword:00000001|", Texts(doc, "//REGISTRY_DATA[@Hive='HKLM']//VALUEDATA"));
            // The default value is named by @ itself.
            Assert.Equal("@|", Texts(doc, "//REGISTRY_DATA[@Hive='HKCU']//VALUENAME"));
        }

        [Fact]
        public void IniConvertsSectionsLargerThanTheFirstBuffer()
        {
            // The comment line yields no section; "Name = Tool" is expected to lose the spaces
            // around '=', and "Path=C:\x=y" splits at the first '=' only.
            StringBuilder ini = new StringBuilder("; comment\n[General]\nName = Tool\nPath=C:\\x=y\n[Big]\n");
            for (int i = 0; i < 100; i++)
                ini.AppendFormat("Key{0}={1}\n", i, new string('v', 20));
            string file = Write("a.ini", ini.ToString());
            Assert.True(new ParseINI().ConvertToXML(file, Path.Combine(dir, "a.xml")));
            XmlDocument doc = Load(Path.Combine(dir, "a.xml"));
            Assert.Equal("General|Big|", Texts(doc, "//SECTIONNAME"));
            Assert.Equal("Name|Tool|Path|C:\\x=y|", Texts(doc, "//SECTION[1]/VALUE/*"));
            // The 100 lines of Key, number and 20 'v' characters make the Big section over 2,500
            // characters long; all 100 values, ending with Key99, must arrive.
            Assert.Equal(100, doc.SelectNodes("//SECTION[2]/VALUE").Count);
            Assert.Equal("Key99", doc.SelectSingleNode("//SECTION[2]/VALUE[100]/VALUENAME").InnerText);
        }

        [Fact]
        public void IniCompareChecksValuesAndLetsTheAvailableRevisionBeNewer()
        {
            string current = Write("IA.ini", "[General]\nName=Tool\n[Revision]\nRev=12\n");
            string newer = Write("ACE/AIA.ini", "[General]\nName=Tool\n[Revision]\nRev=13\n");
            string older = Write("ACE/old/AIA.ini", "[General]\nName=Tool\n[Revision]\nRev=11\n");
            string other = Write("ACE/x/AIA.ini", "[General]\nName=tool\n[Revision]\nRev=12\n");
            ParseINI parser = new ParseINI();
            // Same values and a higher Rev in the second file, 13 against 12, compare as true; a
            // lower Rev, 11, compares as false.
            Assert.True(parser.CompareFiles(current, newer));
            Assert.False(parser.CompareFiles(current, older));
            // Swapping the arguments is expected to give false even though the second file then
            // holds the higher Rev, so the order of the two paths matters.
            Assert.False(parser.CompareFiles(older, current));
            // Name=tool differs only in case and is expected to fail the comparison.
            Assert.False(parser.CompareFiles(current, other));
            // A missing second file must throw exactly Exception, since Assert.Throws does not
            // accept derived types.
            Assert.Throws<Exception>(() => parser.CompareFiles(current, Path.Combine(dir, "none.ini")));
        }

        [Fact]
        public void XmlConvertsToScalarsAndJaggedArrays()
        {
            ParseXML parser = new ParseXML();
            object data;
            // A single element converts to a scalar boxed as the requested type.
            Assert.True(parser.ConvertStringToArray("<v>42</v>", out data, typeof(int)));
            Assert.Equal(42, data);
            Assert.True(parser.ConvertStringToArray("<r><row><v>1.5</v><v>2</v></row><row><v>3</v></row></r>", out data, typeof(double)));
            // Rows of different length give a jagged array: two values, then one.
            Assert.Equal(new[] { new[] { 1.5, 2.0 }, new[] { 3.0 } }, (double[][])data);
            // One value that cannot be parsed, x, fails the whole conversion.
            Assert.False(parser.ConvertStringToArray("<r><v>1</v><v>x</v></r>", out data, typeof(int)));
            // The text 1 read as DateTime is expected to fail as well.
            Assert.False(parser.ConvertStringToArray("<r><v>1</v></r>", out data, typeof(DateTime)));
        }

        [Fact]
        public void XmlChangesDataTypeThroughSerialization()
        {
            ParseXML parser = new ParseXML();
            object data = new[] { 1, 2, 3 };
            // The int array is expected to become a string array holding the same numbers as text.
            Assert.True(parser.ChangeDataType(ref data, typeof(string)));
            Assert.Equal(new[] { "1", "2", "3" }, (string[])data);
            string text;
            Assert.True(parser.SerializeObject(data, out text));
            Assert.Contains("<string>3</string>", text);
            // Serializing null reports failure instead of producing text.
            Assert.False(parser.SerializeObject(null, out text));
        }

        [Fact]
        public void XmlChangesFractionsUnderADecimalCommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes fractions with a comma; the conversion must still give 1.5 and 2.25, so
            // it cannot depend on the thread culture. The culture is restored in finally for later
            // tests on the same thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                object data = new[] { 1.5, 2.25 };
                Assert.True(new ParseXML().ChangeDataType(ref data, typeof(float)));
                Assert.Equal(new[] { 1.5f, 2.25f }, (float[])data);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void XmlExportWritesNameValuePairs()
        {
            NameValueCollection values = new NameValueCollection();
            values.Add("Path", "C:\\a<b");
            values.Add("Count", "3");
            string file = Path.Combine(dir, "out.xml");
            Assert.True(new ParseXML().ExportXML(values, file));
            // Each pair becomes a name child, then a value child, under /ACEInfo/Object in
            // insertion order; the '<' in the value must be escaped on writing to read back
            // intact.
            Assert.Equal("Path|C:\\a<b|Count|3|", Texts(Load(file), "/ACEInfo/Object/*"));
            // An empty collection is expected to produce no export and false.
            Assert.False(new ParseXML().ExportXML(new NameValueCollection(), Path.Combine(dir, "none.xml")));
        }

        [Fact]
        public void CompressedFileDecompressesToTheOriginal()
        {
            StringBuilder text = new StringBuilder();
            // 2000 near-identical lines compress well, which the size check below relies on: the
            // packed file must be under a quarter of the plain one.
            for (int i = 0; i < 2000; i++)
                text.Append("<Value>").Append(i).Append("</Value>\n");
            string plain = Write("plain.xml", text.ToString());
            string packed = Path.Combine(dir, "packed.bin"), back = Path.Combine(dir, "back.xml");
            ParseXML parser = new ParseXML();
            Assert.True(parser.CompressFileToFile(plain, packed));
            Assert.True(new FileInfo(packed).Length < new FileInfo(plain).Length / 4);
            Assert.True(parser.DecompressFileToFile(packed, back));
            Assert.Equal(text.ToString(), File.ReadAllText(back));
            // Plain text is not a compressed stream, so decompressing it fails; a missing source
            // fails compression.
            Assert.False(parser.DecompressFileToFile(plain, Path.Combine(dir, "not.xml")));
            Assert.False(parser.CompressFileToFile(Path.Combine(dir, "none.xml"), Path.Combine(dir, "none.bin")));
        }

        [Fact]
        public void EvaluatorEvaluatesExpressionsWithValuesAndTokens()
        {
            ExpressionEvaluator evaluator = new ExpressionEvaluator();
            // Values are reached as list[i] in the expression: list[0] is "a" and
            // int.Parse(list[1]) gives 5, which is greater than 3, so the result is true. An
            // incomplete expression throws Exception.
            Assert.Equal(true, evaluator.EvaluateExpression("list[0] == \"a\" && int.Parse(list[1]) > 3", new[] { "a", "5" }));
            Assert.Throws<Exception>(() => evaluator.EvaluateExpression("list[0] +", new[] { "a" }));

            // The pattern's token group names what GetToken is asked for; the pattern admits
            // spaces and '%', so "Unit %" is one name. The handler answers that name with the
            // quoted C and every other name with 25.
            ExpressionEvaluator fields = new ExpressionEvaluator(@"Field\((?<token>[\w\s.%]*)\)", "token");
            fields.GetToken += delegate(string name) { return name == "Unit %" ? "\"C\"" : "25"; };
            Assert.Equal(true, fields.EvaluateExpressionWithSubstitution("Field(Temp) == \"25\" && Field(Unit %) == \"C\""));

            string[] tokens;
            Assert.True(evaluator.TokenizeExpression("Temp == \"25\" || Flow != \"3\"", out tokens));
            // Tokens come back in reverse order of appearance, here and in the next test: Temp
            // then Flow gives Flow, Temp.
            Assert.Equal(new[] { "Flow", "Temp" }, tokens);
            // Values pair with the tokens array by position. Flow=3 and Temp=20 make both sides
            // false; Flow=4 makes Flow != "3" true.
            Assert.Equal(false, evaluator.EvaluateTokenizedExpression(new[] { "3", "20" }));
            Assert.Equal(true, evaluator.EvaluateTokenizedExpression(new[] { "4", "20" }));
        }

        [Fact]
        public void TokenizerWrapsWholeTokensOnlyAndSplitsAtMultiplication()
        {
            ExpressionEvaluator evaluator = new ExpressionEvaluator();
            string[] tokens;
            Assert.True(evaluator.TokenizeExpression("a == \"1\" && ab == \"a\"", out tokens));
            // The name a is not replaced inside ab. With ab="a" and a="1", both comparisons hold.
            Assert.Equal(new[] { "ab", "a" }, tokens);
            Assert.Equal(true, evaluator.EvaluateTokenizedExpression(new[] { "a", "1" }));
            // '*' separates names, so Width*Height yields two tokens.
            Assert.True(evaluator.TokenizeExpression("Width*Height", out tokens));
            Assert.Equal(new[] { "Height", "Width" }, tokens);
        }

        [Fact]
        public void CompareObjectsNeedsEqualTypes()
        {
            ExpressionEvaluator evaluator = new ExpressionEvaluator();
            Assert.True(evaluator.CompareObjects(3, 2, Comparison.GreaterThen));
            Assert.True(evaluator.CompareObjects("abc", "abd", Comparison.LessThenEqual));
            Assert.False(evaluator.CompareObjects(3, 3, Comparison.NotEqual));
            // 3 and 3L differ in type, int against long, so even Equals is false.
            Assert.False(evaluator.CompareObjects(3, 3L, Comparison.Equals));
        }

        [Fact]
        public void TransformXmlAppliesTheStylesheet()
        {
            string xsl = Write("t.xsl", "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>"
                + "<xsl:template match='/'><sum><xsl:value-of select='sum(//v)'/></sum></xsl:template></xsl:stylesheet>");
            string xml = Write("in.xml", "<r><v>1</v><v>2</v></r>");
            StringWriter result = new StringWriter();
            XmlWriter writer = XmlWriter.Create(result, new XmlWriterSettings { OmitXmlDeclaration = true });
            // The writer is passed by ref and flushed before reading. The stylesheet sums 1 and 2,
            // and the omitted declaration leaves exactly <sum>3</sum>.
            Assert.True(new HelperMethods().TransformXML(xsl, xml, null, ref writer));
            writer.Flush();
            Assert.Equal("<sum>3</sum>", result.ToString());
        }

        [Fact]
        public void CopyDirectoryAndCopyFileOverwriteReadOnlyTargets()
        {
            Write("src/a.txt", "new");
            Write("src/sub/b.txt", "deep");
            string target = Write("dst/a.txt", "old");
            // Marking the folder read-only is expected to mark the file inside it too.
            Assert.True(HelperMethods.SetReadOnly(Path.Combine(dir, "dst"), true));
            Assert.True(new FileInfo(target).IsReadOnly);
            // CopyDirectory must overwrite the read-only a.txt and copy the sub folder as well.
            Assert.True(HelperMethods.CopyDirectory(Path.Combine(dir, "src"), Path.Combine(dir, "dst")));
            Assert.Equal("new", File.ReadAllText(target));
            Assert.Equal("deep", File.ReadAllText(Path.Combine(dir, "dst/sub/b.txt")));
            Assert.True(HelperMethods.SetReadOnly(target, true));
            // CopyFile overwrites a read-only target, and the copy is no longer read-only.
            Assert.True(HelperMethods.CopyFile(Path.Combine(dir, "src/sub/b.txt"), target));
            Assert.Equal("deep", File.ReadAllText(target));
            Assert.False(new FileInfo(target).IsReadOnly);
            Assert.False(HelperMethods.CopyDirectory(Path.Combine(dir, "none"), Path.Combine(dir, "dst")));
            Write("dst2/sub", "a file where the sub folder goes");
            // A file named sub stands where the sub folder must go, so the copy returns false
            // rather than throwing.
            Assert.False(HelperMethods.CopyDirectory(Path.Combine(dir, "src"), Path.Combine(dir, "dst2")));
            Assert.False(HelperMethods.SetReadOnly(Path.Combine(dir, "none"), true));
        }

        [Fact]
        public void ChecksumsAreFourDigitCrc16SummedOverADirectory()
        {
            string file = Write("sum/a.txt", "123456789");
            Write("sum/sub/b.dat", "CA");
            Assert.Equal("BB3D", HelperMethods.GetFileChecksum(file));
            Assert.Equal("00F1", HelperMethods.GetFileChecksum(Path.Combine(dir, "sum/sub/b.dat")));
            // BC2E is BB3D plus 00F1, the sum of both file checksums, so the directory value also
            // counts files in subfolders; with *.txt only a.txt counts, giving BB3D.
            Assert.Equal("BC2E", HelperMethods.GetDirectoryChecksum(Path.Combine(dir, "sum"), null));
            Assert.Equal("BB3D", HelperMethods.GetDirectoryChecksum(Path.Combine(dir, "sum"), "*.txt"));
        }

        [Fact]
        public void InvokeIqtRunsTheToolBesideTheProgramAndReturnsItsExitCode()
        {
            // InvokeIQT starts iqt.exe beside the entry assembly, so it runs here inside the example program.
            string reference = Write("ref.xml", "<Configuration/>"), report = Path.Combine(dir, "report.txt");
            // Exit code 0 and a report naming the reference file are expected. With stamp added,
            // exactly one report matching report._*.txt appears; a missing reference exits with 1.
            Assert.Equal(0, RunExample("iqt", reference, report));
            Assert.Contains(reference, File.ReadAllText(report));
            Assert.Equal(0, RunExample("iqt", reference, report, "stamp"));
            Assert.Single(Directory.GetFiles(dir, "report._*.txt"));
            Assert.Equal(1, RunExample("iqt", Path.Combine(dir, "none.xml"), report));
        }

        /// <summary>
        /// Starts Examples.exe from the test folder under mono, with xmldata as the first argument
        /// and each argument in quotes. Standard output is read to the end before waiting, so a
        /// full pipe cannot stall the child.
        /// </summary>
        static int RunExample(params string[] args)
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(XmlDataTests).Assembly.Location), "Examples.exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" xmldata \"" + string.Join("\" \"", args) + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info))
            {
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
