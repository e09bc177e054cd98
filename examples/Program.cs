/*
 * Runs one of four examples chosen by the first argument, passes it the remaining arguments and
 * returns its exit code, or prints usage and returns 2.
 */
using System;
using System.Linq;

namespace Examples
{
    /// <summary>
    /// Runs the example named by the first argument with the remaining arguments.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // With no arguments, Skip(1) gives an empty array, so rest is never null.
            string[] rest = args.Skip(1).ToArray();
            // Matching is exact and case-sensitive, so "Loggers" or no argument falls to default.
            switch (args.Length > 0 ? args[0] : string.Empty)
            {
                case "loggers":
                    return LoggersExample.Run(rest);
                case "discovery":
                    return DiscoveryExample.Run(rest);
                case "xmldata":
                    return XmlDataExample.Run(rest);
                case "report":
                    return ReportExample.Run(rest);
                default:
                    Console.Error.WriteLine("usage: mono Examples.exe loggers <in.xml> [out.xml] | discovery [url] | xmldata <command> <files...> | report generate <template.pdf> <out.pdf> [token...] | report view <report.pdf> [seconds]");
                    return 2;
            }
        }
    }
}
