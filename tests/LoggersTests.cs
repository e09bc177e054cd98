/*
 * Checks two types of the loggers library: a FileParseIntoDsXml document goes through
 * XmlSerializer (read, written, read again) with its values intact, and a LoggerType with no name
 * turns into empty text when joined to a string.
 */
using System.IO;
using System.Xml.Serialization;
using Agilent.Is.Ra.Ds.Loggers;
using Xunit;

namespace Tests
{
    public class LoggersTests
    {
        /// <summary>
        /// Holds both kinds of file name, one marked IsRegex and one with no attribute, and leaves
        /// InputFormat, ProcessBy and the single Query empty so that only their presence is tested.
        /// </summary>
        private const string Document =
            "<FileParseIntoDsXml xmlns=\"http://Agilent.com/Agilent.Is.Ra.Ds.Loggers\">" +
            "<InputFormat/><InputDirPath>logs</InputDirPath>" +
            "<InputFileNames><InputFileName IsRegex=\"true\">^run_[0-9]+\\.csv$</InputFileName><InputFileName>summary.csv</InputFileName></InputFileNames>" +
            "<ProcessBy/><DeleteInputOnSuccess>true</DeleteInputOnSuccess>" +
            "<ViTimeStamp><ReferenceFile DirPath=\"logs\" FileName=\"summary.csv\"/></ViTimeStamp>" +
            "<Queries><Query/></Queries></FileParseIntoDsXml>";

        [Fact]
        public void XmlSerializerReadsAndWritesAFileParseIntoDsXmlDocument()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(FileParseIntoDsXml));
            FileParseIntoDsXml read = (FileParseIntoDsXml)serializer.Deserialize(new StringReader(Document));
            StringWriter written = new StringWriter();
            serializer.Serialize(written, read);
            // Reading the serializer's own output back means the assertions check what Serialize
            // writes, not only what Deserialize accepts.
            FileParseIntoDsXml again = (FileParseIntoDsXml)serializer.Deserialize(new StringReader(written.ToString()));

            Assert.Equal("logs", again.InputDirPath);
            Assert.True(again.DeleteInputOnSuccess);
            Assert.Equal(2, again.InputFileNames.Length);
            Assert.True(again.InputFileNames[0].IsRegex);
            Assert.Equal("^run_[0-9]+\\.csv$", again.InputFileNames[0].Value);
            Assert.False(again.InputFileNames[1].IsRegex);
            // The test expects the ReferenceFile element to come back in Item as a FileSpecExType.
            Assert.Equal("summary.csv", ((FileSpecExType)again.ViTimeStamp.Item).FileName);
            Assert.NotNull(again.InputFormat);
            Assert.NotNull(again.ProcessBy);
            Assert.Single(again.Queries);
        }

        [Fact]
        public void ALoggerWithoutANameFormatsAsEmptyText()
        {
            // String concatenation turns a null ToString result into empty text as well, so this
            // passes whether the nameless logger formats as null or as an empty string.
            Assert.Equal("logger: ", "logger: " + new LoggerType());
        }
    }
}
