using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using Agilent.MVC.TransAxle.XMLDataHandling;
using Helper;

namespace Examples
{
    /// <summary>
    /// Runs the calls of XMLDataHandling and Helper on files given on the command line.
    /// </summary>
    internal static class XmlDataExample
    {
        const string Usage = @"usage: mono Examples.exe xmldata <command> ...
  csv <in.csv> <out.xml> [delimiter]        ParseCSV.GetTokenCountInCSV + ConvertToXML
  reg <in.reg> <out.xml>                    ParseREG.ConvertToXML
  ini <in.ini> <out.xml>                    ParseINI.ConvertToXML
  ini-compare <a.ini> <b.ini>               ParseINI.CompareFiles
  array <in.xml> <type> [new type]          ParseXML.ConvertFileToArray (+ ChangeDataType), SerializeObject
  export <out.xml> name=value...            ParseXML.ExportXML
  compress|decompress <in> <out>            ParseXML.CompressFileToFile / DecompressFileToFile
  eval <expression> [value...]              ExpressionEvaluator.EvaluateExpression (values are list[0], list[1], ...)
  eval-fields <expression> name=value...    EvaluateExpressionWithSubstitution, Field(name) answered by GetToken
  eval-tokens <expression> name=value...    TokenizeExpression + EvaluateTokenizedExpression
  compare <a> <b> <Equals|GreaterThen|GreaterThenEqual|LessThen|LessThenEqual|NotEqual>   CompareObjects
  transform <in.xsl> <in.xml> <out.xml>     HelperMethods.TransformXML
  copydir|copyfile <source> <target>        HelperMethods.CopyDirectory / CopyFile
  readonly <path> <true|false>              HelperMethods.SetReadOnly
  checksum <file> | <dir> [filter]          HelperMethods.GetFileChecksum / GetDirectoryChecksum
  iqt <reference.xml> <report> [stamp]      HelperMethods.InvokeIQT (iqt.exe beside Examples.exe)";

        /// <summary>
        /// Runs one command; returns 0 when the call succeeded.
        /// </summary>
        public static int Run(string[] args)
        {
            try
            {
                return Execute(args);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("error: " + ex.Message);
                return 1;
            }
        }

        static int Execute(string[] args)
        {
            // Every command needs at least one operand. Commands that need more index args
            // directly, so a missing one throws IndexOutOfRangeException, which Run reports as
            // exit code 1.
            if (args.Length < 2)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            bool ok;
            switch (args[0])
            {
                case "csv":
                    ParseCSV csv = new ParseCSV();
                    // The delimiter defaults to a comma when no fourth argument is given.
                    string delimiter = args.Length > 3 ? args[3] : ",";
                    bool header;
                    Console.WriteLine("columns: " + csv.GetTokenCountInCSV(args[1], delimiter, out header));
                    ok = csv.ConvertToXML(args[1], args[2], delimiter);
                    break;
                case "reg":
                    ok = new ParseREG().ConvertToXML(args[1], args[2]);
                    break;
                case "ini":
                    ok = new ParseINI().ConvertToXML(args[1], args[2]);
                    break;
                case "ini-compare":
                    ok = new ParseINI().CompareFiles(args[1], args[2]);
                    Console.WriteLine(ok ? "same" : "different");
                    // This returns directly, 0 when the files are the same and 1 when different,
                    // without the shared done/failed line.
                    return ok ? 0 : 1;
                case "array":
                    ParseXML parser = new ParseXML();
                    object data;
                    string text = null;
                    // The && chain short-circuits. ChangeDataType runs only when a fourth argument
                    // is given and the conversion succeeded, and SerializeObject runs only after
                    // both.
                    ok = parser.ConvertFileToArray(args[1], out data, TypeOf(args[2]))
                        && (args.Length < 4 || parser.ChangeDataType(ref data, TypeOf(args[3])))
                        && parser.SerializeObject(data, out text);
                    // data and text are printed only when every step returned true.
                    if (ok)
                        Console.WriteLine(data.GetType() + ":" + Environment.NewLine + text);
                    break;
                case "export":
                    ok = new ParseXML().ExportXML(Pairs(args, 2), args[1]);
                    break;
                case "compress":
                    ok = new ParseXML().CompressFileToFile(args[1], args[2]);
                    break;
                case "decompress":
                    ok = new ParseXML().DecompressFileToFile(args[1], args[2]);
                    break;
                case "eval":
                    // Values are args[2] onward. With only an expression, the array is empty.
                    string[] values = new string[args.Length - 2];
                    Array.Copy(args, 2, values, 0, values.Length);
                    return Print(new ExpressionEvaluator().EvaluateExpression(args[1], values));
                case "eval-fields":
                    NameValueCollection fields = Pairs(args, 2);
                    // This matches Field(name) and captures the name as group "token". Names may
                    // hold word characters, spaces, dots and %, e.g. Field(cpu load) gives "cpu
                    // load".
                    ExpressionEvaluator evaluator = new ExpressionEvaluator(@"Field\((?<token>[\w\s.%]*)\)", "token");
                    // A name not given as name=value yields null from the NameValueCollection.
                    evaluator.GetToken += delegate(string name) { return fields[name]; };
                    return Print(evaluator.EvaluateExpressionWithSubstitution(args[1]));
                case "eval-tokens":
                    ExpressionEvaluator tokenizer = new ExpressionEvaluator();
                    string[] tokens;
                    if (!tokenizer.TokenizeExpression(args[1], out tokens))
                        return 1;
                    NameValueCollection tokenValues = Pairs(args, 2);
                    // Values are matched to tokens by name. A token without a name=value argument
                    // gets null.
                    string[] tokenData = new string[tokens.Length];
                    for (int i = 0; i < tokens.Length; i++)
                        tokenData[i] = tokenValues[tokens[i]];
                    Console.WriteLine("tokens: " + string.Join(", ", tokens));
                    return Print(tokenizer.EvaluateTokenizedExpression(tokenData));
                case "compare":
                    // Each operand becomes a decimal when it parses as one and otherwise stays a
                    // string, so "10" and "9" compare as numbers. Enum.Parse is case-sensitive and
                    // throws on an unknown comparison name.
                    ok = new ExpressionEvaluator().CompareObjects(Value(args[1]), Value(args[2]),
                        (Comparison)Enum.Parse(typeof(Comparison), args[3]));
                    Console.WriteLine(ok);
                    return ok ? 0 : 1;
                case "transform":
                    // The writer is disposed, and so flushed to args[3], when the using block ends
                    // after TransformXML returned.
                    using (XmlWriter writer = XmlWriter.Create(args[3]))
                    {
                        XmlWriter output = writer;
                        ok = new HelperMethods().TransformXML(args[1], args[2], null, ref output);
                    }
                    break;
                case "copydir":
                    ok = HelperMethods.CopyDirectory(args[1], args[2]);
                    break;
                case "copyfile":
                    ok = HelperMethods.CopyFile(args[1], args[2]);
                    break;
                case "readonly":
                    ok = HelperMethods.SetReadOnly(args[1], bool.Parse(args[2]));
                    break;
                case "checksum":
                    // A directory gets the directory checksum, with an optional filter that is
                    // null when absent. Any other path is treated as a file.
                    Console.WriteLine(Directory.Exists(args[1])
                        ? HelperMethods.GetDirectoryChecksum(args[1], args.Length > 2 ? args[2] : null)
                        : HelperMethods.GetFileChecksum(args[1]));
                    return 0;
                case "iqt":
                    string report = args.Length > 2 ? args[2] : null;
                    // report is passed by ref and printed after the call, so the value shown is
                    // whatever InvokeIQT left in it. iqt's exit code becomes this program's exit
                    // code.
                    int exitCode = new HelperMethods().InvokeIQT(args[1], ref report, args.Length > 3 && args[3] == "stamp", false);
                    Console.WriteLine("iqt exit code " + exitCode + ", report " + report);
                    return exitCode;
                default:
                    Console.Error.WriteLine(Usage);
                    return 2;
            }
            Console.WriteLine(ok ? "done" : "failed");
            return ok ? 0 : 1;
        }

        static Type TypeOf(string name)
        {
            // "System." is prefixed and case is ignored, so "int32" gives System.Int32, but the
            // alias "int" names no type. throwOnError makes an unknown name throw.
            return Type.GetType("System." + name, true, true);
        }

        static NameValueCollection Pairs(string[] args, int start)
        {
            NameValueCollection pairs = new NameValueCollection();
            for (int i = start; i < args.Length; i++)
            {
                // Each argument must contain '='. Without one, IndexOf gives -1 and Substring(0,
                // -1) throws ArgumentOutOfRangeException. The split is at the first '=', so
                // "a=b=c" gives a and "b=c". A repeated name keeps both values, and the indexer
                // returns them joined by a comma.
                int eq = args[i].IndexOf('=');
                pairs.Add(args[i].Substring(0, eq), args[i].Substring(eq + 1));
            }
            return pairs;
        }

        static object Value(string text)
        {
            decimal number;
            // TryParse uses the current culture, so "1,5" can parse differently from one locale to
            // another.
            return decimal.TryParse(text, out number) ? (object)number : text;
        }

        static int Print(object result)
        {
            Console.WriteLine(result == null ? "(no result)" : result.ToString());
            // A null result counts as a failure, giving exit code 1.
            return result == null ? 1 : 0;
        }
    }
}
