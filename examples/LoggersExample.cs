using System;
using System.IO;
using System.Xml.Serialization;
using Agilent.Is.Ra.Ds.Loggers;

namespace Examples
{
    /// <summary>
    /// Reads a FileParseIntoDsXml document with XmlSerializer and writes it back.
    /// </summary>
    internal static class LoggersExample
    {
        /// <summary>
        /// args[0]: the document to read; args[1] (optional): where to write it, else standard output.
        /// </summary>
        public static int Run(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: mono Examples.exe loggers <in.xml> [out.xml]");
                return 2;
            }
            XmlSerializer serializer = new XmlSerializer(typeof(FileParseIntoDsXml));
            FileParseIntoDsXml document;
            using (StreamReader reader = new StreamReader(args[0]))
            {
                document = (FileParseIntoDsXml)serializer.Deserialize(reader);
            }
            if (args.Length > 1)
            {
                using (StreamWriter writer = new StreamWriter(args[1]))
                {
                    serializer.Serialize(writer, document);
                }
            }
            else
            {
                serializer.Serialize(Console.Out, document);
                Console.WriteLine();
            }
            return 0;
        }
    }
}
