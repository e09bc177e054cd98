using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Agilent.MVC.TransAxle.XMLDataHandling
{
    /// <summary>
    /// Parses a CSV file and converts that files to an XML file.
    /// </summary>
    public class ParseCSV
    {
        /// <summary>
        /// Element names by column position; columns past the end of this array fall through to the
        /// colName and unnamed rules.
        /// </summary>
        private string[] colElements;
        private string documentElement = "root";
        bool exportUnnamedCols = true;
        private string rowElement = "row";

        /// <summary>
        /// Candidate header names searched for by GetTokenCountInCSV.
        /// </summary>
        private List<string> colNameList = new List<string>();
        /// <summary>
        /// Set only by GetTokenCountInCSV, so it must run before ConvertToXML for a named column to
        /// be exported.
        /// </summary>
        private string colName = string.Empty;

        static TraceSwitch traceSwitch = new TraceSwitch("Helper", "Switch for Helper Trace");

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ParseCSV()
        { 
        }

        /// <summary>
        /// This property is used to add Column names to the final XML being created.
        /// </summary>
        public string ColumnName
        {
            set
            {
                // Each assignment adds another candidate; none is ever removed.
                colNameList.Add(value);
            }
        }

        /// <summary>
        /// This property is used to create a <see cref="DocumentElement"/> in the xml.
        /// </summary>
        public string DocumentElementName
        {
            set
            {
                this.documentElement = value;
            }
        }

        /// <summary>
        /// This property is used to export unnamed columns also. This property is used when there are no proper names
        /// for columns in CSV.
        /// </summary>
        public bool ExportUnnamedColumns
        {
            set
            {
                this.exportUnnamedCols = value;
            }
        }

        /// <summary>
        /// This property sets the column element names.
        /// </summary>
        public string[] ColumnElementNames
        {
            set
            {
                this.colElements = value;
            }
        }

        /// <summary>
        /// This property sets the row element name.
        /// </summary>
        public string RowElementName
        {
            set
            {
                this.rowElement = value;
            }
        }

        /// <summary>
        /// This method converts the CSV file into a XML file.
        /// </summary>
        /// <param name="csvFileName">Source CSV file name.</param>
        /// <param name="xmlFileName">Target XML file name.</param>
        /// <param name="delimeter">Character used as a delimeter in CSV.</param>
        public bool ConvertToXML(string csvFileName, string xmlFileName, string delimeter)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, "Converting csv file " + csvFileName + " to xml file " + xmlFileName);

                // This regular expression is used to parse the csv file. The delimeter is escaped, so
                // a delimeter such as | or . splits only where it stands.
                string csvSplitRegex = @"" + Regex.Escape(delimeter) + "(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))";

                // Splits on the delimiter only where an even number of quotes follows to the end
                // of the line, that is, outside quoted fields. For example, a,"b,c",d gives a |
                // "b,c" | d, with the quotes kept. Each line is split separately, so a quoted
                // field is never joined across lines.
                Regex csvSplit = new Regex(csvSplitRegex);
                StreamReader inputStream = new StreamReader(csvFileName);
                XmlTextWriter textWriter;
                try
                {
                    textWriter = new XmlTextWriter(xmlFileName, Encoding.UTF8);
                }
                catch
                {
                    // The finally below is not reached yet, so the reader is closed here.
                    inputStream.Close();
                    throw;
                }
                bool successFlag = true;
                try
                {
                    textWriter.WriteStartDocument();
                    textWriter.WriteStartElement(documentElement);

                    // -1 means the column to export is not yet resolved. Once resolved it holds
                    // for all later lines.
                    int colElementNumber = -1;
                    string csvLine;
                    while ((csvLine = inputStream.ReadLine()) != null)
                    {
                        // Every line, including an empty one, becomes a row element.
                        textWriter.WriteStartElement(rowElement);
                        
                        string[] splitLine = csvSplit.Split(csvLine);
                        
                        for (int i = 0; i < splitLine.Length; i++)
                        {
                            if (colElements != null && i < colElements.Length)
                            {
                                // This means the col element names are already specified, so write it.
                                textWriter.WriteElementString(colElements[i], splitLine[i]);
                            }
                            else
                            {
                                // On the line where the column is resolved, the loop breaks, so
                                // that line writes only the colElements columns before it.
                                if (!string.IsNullOrEmpty(colName) && colElementNumber == -1) // col name was specified for writing to xml
                                {
                                    // Check if column name specified is an integer
                                    if (IsNumeric(colName,NumberStyles.Integer ))
                                    {
                                        // Converts the number IsNumeric accepted, without its 'm' suffix.
                                        colElementNumber = (int)Convert.ToUInt32(colName.Split('m')[0]);
                                        // A negative number passes IsNumeric but makes ToUInt32
                                        // throw, which ends the conversion with false. The number
                                        // is a zero-based column position.
                                        break;
                                    }
                                    else if (string.Equals(splitLine[i], colName)) // check if it has string as a column name
                                    {
                                        colElementNumber = i;
                                        break;
                                    }
                                    else // search for the col name till u find the element
                                        continue;
                                }
                                else if (exportUnnamedCols && colElementNumber == -1) // export unnamed cols
                                {
                                    // Reached only when colName is empty. Names follow the
                                    // absolute position, so with two colElements the next column
                                    // is "col2".
                                    textWriter.WriteElementString("col" + i.ToString(), splitLine[i]);
                                }
                                else if (!string.IsNullOrEmpty(colName) && i == colElementNumber) // export specified columns
                                {
                                    // Spaces are removed because XML element names cannot contain
                                    // them, e.g. "Retention Time" becomes "RetentionTime".
                                    string elementName = string.Empty;
                                    if (colName.Contains(" "))
                                    {
                                        foreach (string s in colName.Split(' '))
                                            elementName += s;
                                    }
                                    else
                                        elementName = colName;

                                    textWriter.WriteElementString(elementName, splitLine[i]);
                                    break;
                                }
                            }
                        }
                        textWriter.WriteEndElement();
                    }
                    textWriter.WriteEndElement();
                    successFlag = true;
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Failed to convert csv to xml", "ERROR");
                    Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(ex);
                    successFlag = false;
                }
                finally
                {
                    // Close the streams
                    inputStream.Close();
                    // On failure the partly written XML file is left on disk.
                    textWriter.Close();
                }
                return successFlag;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Failed to convert csv to xml", "ERROR");
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(ex);
                return false;
            }
        }

        /// <summary>
        /// This method is used to calculate the number of token(columns) in the csv file.
        /// This method reads first line in the csv file and calculates the number of tokens
        /// in the line and return that count.
        /// </summary>
        /// <param name="csvFileName">Source csv file name.</param>
        /// <param name="delimeter">Character used as a delimeter in csv.</param>
        /// <returns></returns>
        public int GetTokenCountInCSV(string csvFileName, string delimeter, out bool colNameExist)
        {
            colNameExist = false;

            StreamReader csvReader;
            bool closeStream = false;
            // A missing file or empty name returns 0 without throwing, with colNameExist false.
            if (!string.IsNullOrEmpty(csvFileName) && File.Exists(csvFileName))
            {
                csvReader = new StreamReader(csvFileName);
                closeStream = true;
            }
            else
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "CSV file does not exist or csvfilename is empty", "ERROR");
                return 0;
            }
            try
            {
                string csvSplitRegex = @"" + Regex.Escape(delimeter) + "(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))";

                Regex csvSplit = new Regex(csvSplitRegex);
                int tokenCount = 0;
                // At most two lines are read, and the count from the last line read is returned.
                for (int i = 0; i < 2; i++)
                {
                    string line = csvReader.ReadLine();
                    if (line == null)
                        break;
                    string[] linesplit = csvSplit.Split(line);
                    if (linesplit.Length > 0)
                    {
                        tokenCount = linesplit.Length;
                        foreach (string token in linesplit)
                        {
                            foreach (string colName in colNameList)
                            {
                                if (string.Equals(colName, token))
                                {
                                    colNameExist = true;
                                    // A later matching token overwrites an earlier one, and the
                                    // match becomes the column ConvertToXML exports.
                                    this.colName = token;
                                    break;
                                }
                            }
                        }
                    }
                }
                return tokenCount;
            }
            catch(Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Caught exception in GetTokenCountInCSV() Method", "ERROR");
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(ex);

                return 0;
            }
            finally
            {
                if (closeStream)
                    csvReader.Close();
            }
        }

        /// <summary>
        /// Everything from the first 'm' on is dropped, so "12 m" and "5min" both count as numbers
        /// (12 and 5). The sign and surrounding whitespace that NumberStyles.Integer allows are
        /// accepted.
        /// </summary>
        private bool IsNumeric(string Number, NumberStyles NumberStyle)
        {
            if (Number.Contains("m"))
            {
                Number = Number.Remove(Number.IndexOf('m'));
                Number = Number.Trim();
            }
            
            double result;
            return double.TryParse(Number, NumberStyle, CultureInfo.CurrentCulture, out result);
        }

    }
}
