/*
 * Turns an INI file into an XML document, and compares two INI files, by reading both through the
 * Win32 profile API rather than parsing the text directly. Each reader asks the kernel for section
 * names or a section's entries, doubling a buffer until the result fits. It decodes the UTF-16
 * result, a list of NUL-separated strings ending in NULs, and walks it one token at a time with
 * GetTokenString. ConvertToXML streams sections and entries straight to an XmlTextWriter.
 * CompareFiles builds collections through the two private helpers and compares them section by
 * section, with a section named "Revision" checked as a number order instead of for equality. The
 * only shared state is the read-only delimiter arrays and the static trace switch, so the public
 * methods can be called in any order.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Specialized;

using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;
using System.Diagnostics;

namespace Agilent.MVC.TransAxle.XMLDataHandling
{
    /// <summary>
    /// Helper class to parse an INI file and convert it into an XML file
    /// </summary>
    public class ParseINI
    {
        const int INITIAL_BUFFER_SIZE = 2048;
        /// <summary>
        /// NUL separates the strings inside the multi-string buffers the profile API fills, so
        /// splitting on it yields one section name or one "key=value" entry per token.
        /// </summary>
        char[] charNull = new char[1] { Convert.ToChar(0) };
        /// <summary>
        /// Used only to split off a key; only the first token is taken, so later '=' signs stay in
        /// the value.
        /// </summary>
        char[] charEquals = new char[1] { '=' };

        /// Switch based on config file entries. 
        private static TraceSwitch traceSwitch = new TraceSwitch("Helper", "Switch for Helper Trace");

        /// <summary>
        /// Holds no per-instance state beyond the delimiter arrays, so one instance can serve any
        /// number of conversions or comparisons.
        /// </summary>
        public ParseINI()
        {
        }

        /// <summary>
        /// Method to convert the passed in .ini file to .xml file. 
        /// The XML format created will be 
        /// <PRODUCT>
        ///     <INIFILE_DATA FilePath="ini file name">  
        ///         <SECTION> 
        ///             <SECTIONNAME></SECTIONNAME>
        ///             <VALUE>
        ///                 <VALUENAME></VALUENAME>
        ///                 <VALUEDATA></VALUEDATA>
        ///             </VALUE>
        ///             <VALUE>
        ///                 <VALUENAME></VALUENAME>
        ///                 <VALUEDATA></VALUEDATA>
        ///             </VALUE>
        ///         </SECTION>
        ///     </INIFILE_DATA>
        /// </PRODUCT>
        /// </summary>
        /// <param name="strINIFile">Input file .ini to be parsed</param>
        /// <param name="strXMLFile">Output XMl file</param>
        /// <returns>true if successfully converted (ini to XML), else false</returns>
        public bool ConvertToXML(string strINIFile, string strXMLFile)
        {
            XmlTextWriter xmlWriter = null;
            bool blnStatus = false;

            // A missing input file returns false before any output file is created.
            if (!File.Exists(strINIFile))
            {
                blnStatus = false;
            }
            else
            {
                try
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, "Converting ini file " + strINIFile + " to xml file " + strXMLFile );
                    int intReturn = 0;
                    string strSection = null;
                    int intCounter = 0;
                    string strBlock = null;
                    string strTokenBlock = null;
                    int intValueCounter;
                    string strValueName = null;
                    string strValue = null;
                    string strBufferSection = null;
                    char[] delimiters;
                    int bufferSize;
                    byte[] buffer;

                    char[] equalsDelimiter = new char[1];
                    equalsDelimiter[0] = '=';
                    delimiters = equalsDelimiter;

                    // This one-byte array is only a placeholder; the first pass of the loop below
                    // replaces it.
                    buffer = new byte[1];
                    bufferSize = 1024;
                    do
                    {
                        // The buffer doubles on each pass: 2048, 4096, 8192 characters (two bytes
                        // each, as nSize counts UTF-16 characters) and so on. The Win32 call returns
                        // the size minus two when the names did not fit, so the loop grows the
                        // buffer until they do.
                        bufferSize *= 2;
                        buffer = new byte[bufferSize * 2];
                        intReturn = Win32Wrapper.GetPrivateProfileSectionNames(buffer, bufferSize, strINIFile);
                    } while (intReturn == bufferSize - 2);

                    // The whole buffer is decoded, including its unused zero tail, so the string
                    // ends in a run of NULs. For sections A and B the text is "A\0B\0\0..." and
                    // the tokens are "A", "B", "", so the loop below stops at index 2.
                    strSection = Encoding.Unicode.GetString(buffer);
                    
                    // The writer creates the output file, overwriting any existing one, so a
                    // failure later on leaves a partly written file in place.
                    xmlWriter = new XmlTextWriter(strXMLFile, System.Text.Encoding.UTF8);
                    xmlWriter.Formatting = Formatting.Indented;
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("PRODUCT");
                    xmlWriter.WriteStartElement("INIFILE_DATA");
                    // Only the file name is recorded, not its directory.
                    xmlWriter.WriteAttributeString("FilePath" , Path.GetFileName(strINIFile));

                    intCounter = 0;
                    // Each call re-splits the whole string and picks one token by index, so
                    // intCounter alone tracks the position.
                    strBlock = GetTokenString(strSection, charNull, intCounter);
                    // loop for each section
                    while (strBlock.Length > 0)
                    {
                        strTokenBlock = null;
                        xmlWriter.WriteStartElement("SECTION");
                        xmlWriter.WriteElementString("SECTIONNAME", strBlock);

                        // Reset for every section, so each section read starts again at 2048
                        // characters rather than at the size reached for an earlier section.
                        bufferSize = 1024;
                        do
                        {
                            bufferSize *= 2;
                            buffer = new byte[bufferSize * 2];
                            intReturn = Win32Wrapper.GetPrivateProfileSection(strBlock, buffer, bufferSize, strINIFile);
                        } while (intReturn == bufferSize - 2);

                        // The buffer is reallocated for each section, so no entries from the
                        // previous section can remain in its tail.
                        strTokenBlock = Encoding.Unicode.GetString(buffer);
                        intValueCounter = 0;
                        strBufferSection = GetTokenString(strTokenBlock, charNull, intValueCounter);
                        //loop for each value of a section
                        while (strBufferSection.Length > 0)
                        {
                            xmlWriter.WriteStartElement("VALUE");
                            // The name is the text before the first '=', and the value is the
                            // rest. For "Path=C:\a=b" the name is "Path" and the value is
                            // "C:\a=b". An entry with no '=' makes Substring throw, which ends the
                            // conversion through the catch below with false.
                            strValueName = GetTokenString(strBufferSection, delimiters, 0);
                            strValue = strBufferSection.Substring(strValueName.Length + 1);
                            xmlWriter.WriteElementString("VALUENAME", strValueName);
                            xmlWriter.WriteElementString("VALUEDATA", strValue);
                            xmlWriter.WriteEndElement();
                            // The pre-increment inside the call moves to the next entry before it
                            // is fetched; an empty token means the section's entries are
                            // exhausted.
                            strBufferSection = GetTokenString(strTokenBlock, charNull, intValueCounter += 1);
                        }
                        xmlWriter.WriteEndElement();
                        strBlock = GetTokenString(strSection, charNull, intCounter += 1);
                    }
                    // Closes INIFILE_DATA and then PRODUCT, in reverse order of opening.
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                    xmlWriter.Flush();
                    blnStatus = true;
                }
                catch (Exception exp)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Failed to convert an ini file to xml file", "ERROR");
                    // The exception is published and swallowed, so callers learn of the failure
                    // only through the false return.
                    ExceptionHandler.Publish(exp);

                    blnStatus = false;
                }
                finally
                {
                    // Runs on success and failure alike, so the output file handle is always
                    // released.
                    if (xmlWriter != null)
                    {
                        xmlWriter.Close();
                    }
                }
            }

            return blnStatus;
        }

        /// <summary>
        /// Method to Compare two INI files
        /// </summary>
        /// <param name="iniFile1">Full path of the ini file 1</param>
        /// <param name="iniFile2">Full path of the ini file 2</param>
        /// <returns>true if files are same, else false</returns>
        public bool CompareFiles(string iniFile1, string iniFile2)
        {
            // Unlike ConvertToXML, bad input paths throw instead of returning false.
            if (string.IsNullOrEmpty(iniFile1) || string.IsNullOrEmpty(iniFile2))
            {
                throw new Exception("The INI file paths specified are null or empty." +
                                    Environment.NewLine + "Please specify correct INI file paths.");
            }
            if (!File.Exists(iniFile1) || !File.Exists(iniFile2))
            {
                throw new Exception("The INI file(s) do not exist at the path specified." +
                                    Environment.NewLine + "Please specify valid INI file paths.");
            }
            try
            {
                StringCollection file1_sectionNames = this.GetINISectionNames(iniFile1);
                StringCollection file2_sectionNames = this.GetINISectionNames(iniFile2);

                // Two files with no sections at all count as equal.
                if (file1_sectionNames.Count != file2_sectionNames.Count)
                {
                    return false;
                }
                else if (file1_sectionNames.Count == 0)
                {
                    return true;
                }

                NameValueCollection section_nameValuePairs_file1 = null;
                NameValueCollection section_nameValuePairs_file2 = null;
                foreach (string sectionName in file1_sectionNames)
                {
                    // StringCollection.Contains compares names case-sensitively, so sections
                    // "Setup" and "SETUP" do not match.
                    if (!file2_sectionNames.Contains(sectionName))
                    {
                        return false;
                    }

                    section_nameValuePairs_file1 = this.GetSectionNameValuesData(sectionName, iniFile1);
                    section_nameValuePairs_file2 = this.GetSectionNameValuesData(sectionName, iniFile2);

                    // Count is the number of distinct keys. NameValueCollection keys are
                    // case-insensitive by default, and repeated keys merge into one comma-joined
                    // value, so "a=1" and "a=2" in one section count as a single key.
                    if (section_nameValuePairs_file1.Count != section_nameValuePairs_file2.Count)
                    {
                        return false;
                    }
                    // Two empty sections with the same name are equal and need no further checks.
                    if (section_nameValuePairs_file1.Count != 0)
                    {
                        try
                        {
                            // The match is exact and case-sensitive; only a section named exactly
                            // "Revision" gets the numeric check.
                            if (sectionName.Equals("Revision"))
                            {
                                int availableRevNo = 0;
                                int currentRevNo = 0;

                                //AIA --- availableRevNo
                                //IA --- currentRevNo
                                if (iniFile1.Contains("ACE"))
                                {
                                    // Index 0 is the value of the first key, whatever its name.
                                    // For example, with file 1 the available one holding "Rev=5"
                                    // and file 2 holding "Rev=3", 5 is not below 3, so the section
                                    // passes.
                                    availableRevNo = Convert.ToInt32(section_nameValuePairs_file1[0]);
                                    currentRevNo = Convert.ToInt32(section_nameValuePairs_file2[0]);
                                }
                                else
                                {
                                    availableRevNo = Convert.ToInt32(section_nameValuePairs_file2[0]);
                                    currentRevNo = Convert.ToInt32(section_nameValuePairs_file1[0]);
                                }
                                // Equal revisions pass. The check fails when the available
                                // number is lower than the current one, or (below) when either
                                // revision is not a number.
                                if (availableRevNo < currentRevNo)
                                {
                                    return false;
                                }
                            }
                        }
                        catch (ArgumentException argExp)
                        {
                            // The two-argument overload writes "ERROR" plus the exception details
                            // as the trace category, not as part of the message.
                            Trace.WriteLineIf(traceSwitch.TraceError, "Failed to compare the revision number of 2 INI files.", "ERROR" + argExp.Message + argExp.TargetSite);
                            ExceptionHandler.Publish(argExp);
                            return false;
                        }
                        catch (OverflowException overflowExp)
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, "Failed to compare the revision number of 2 INI files.", "ERROR" + overflowExp.Message + overflowExp.TargetSite);
                            ExceptionHandler.Publish(overflowExp);
                            return false;
                        }
                        catch (Exception exp)
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, "Failed to compare the revision number of 2 INI files.", "ERROR" + exp.Message + exp.TargetSite);
                            ExceptionHandler.Publish(exp);
                            return false;
                        }

                        // A Revision section is checked only by number, never key by key.
                        if (!sectionName.Equals("Revision"))
                        {
                            // Equal key counts plus every file-1 key being found in file 2 means
                            // both sections hold the same distinct keys.
                            foreach (string key in section_nameValuePairs_file1.AllKeys)
                            {
                                // Lookup by key is case-insensitive, but the Equals below compares
                                // values case-sensitively: "Mode=Fast" matches "MODE=Fast", while
                                // "Mode=fast" does not match "Mode=Fast".
                                if (section_nameValuePairs_file2[key] == null)
                                {
                                    return false;
                                }
                                if (!section_nameValuePairs_file2[key].Equals(section_nameValuePairs_file1[key]))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            catch (ArgumentException argExp)
            {
                // An entry with no '=' makes Substring throw ArgumentOutOfRangeException in
                // GetSectionNameValuesData, and it lands here.
                Trace.WriteLineIf(traceSwitch.TraceError, "Failed to compare 2 INI files.", "ERROR");
                ExceptionHandler.Publish(argExp);
                // Callers receive a plain Exception carrying only the original message; the
                // original exception is not attached as the inner exception.
                throw new Exception("Error in comparing AIA.ini files :- " + argExp.Message);
            }
            catch (Exception exp)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Failed to compare 2 INI files.", "ERROR");
                ExceptionHandler.Publish(exp);
                throw new Exception("Error in comparing AIA.ini files :- " + exp.Message);
            }       
            // Reached only after every section of file 1 has a matching section in file 2.
            return true;
        }

        /// <summary>
        /// Method to Get the name-value pairs of the passed in sectionName in the input iniFilePath
        /// </summary>
        /// <param name="sectionName">The Section Name </param>
        /// <param name="iniFilePath">The full path of the ini file </param>
        /// <returns>Returns a Collection of Name-Value pairs (type = NameValueCollection)</returns>
        private NameValueCollection GetSectionNameValuesData(string sectionName, string iniFilePath)
        {
            // Add appends to an existing key, so a duplicate key produces one entry whose value is
            // comma-joined.
            NameValueCollection nameValuePairs = new NameValueCollection();
            int intReturn = 0;
            string strSection = null;
            int intCounter = 0;
            string strBlock = null;
            string strValueName = null;
            string strValue = null;
            string strBufferSection = null;

            int bufferSize;
            byte[] buffer = new byte[1];

            // Uses the same doubling as ConvertToXML: 2048 characters first, then twice as many
            // while the API reports truncation.
            bufferSize = 1024;
            do
            {
                bufferSize *= 2;
                buffer = new byte[bufferSize * 2];
                intReturn = Win32Wrapper.GetPrivateProfileSection(sectionName, buffer, bufferSize, iniFilePath);
            } while (intReturn == bufferSize - 2);
            strSection = Encoding.Unicode.GetString(buffer);
            intCounter = 0;
            strBlock = GetTokenString(strSection, charNull, intCounter);
            while (strBlock.Length > 0)
            {
                    // As in ConvertToXML, the value keeps everything after the first '='.
                    strValueName = GetTokenString(strBlock, charEquals, 0);
                    strValue = strBlock.Substring(strValueName.Length + 1);
                    nameValuePairs.Add(strValueName, strValue);
                    strBlock = GetTokenString(strSection, charNull, intCounter += 1);
            }
            return nameValuePairs;
        }


        /// <summary>
        /// Method to get the Section names in an iNI File
        /// </summary>
        /// <param name="INIFilePath">INI File Path</param>
        /// <returns>Returns a Collection of SectionNames as type StringCollection</returns>
        private StringCollection GetINISectionNames(string INIFilePath)
        {
            StringCollection SectionNames = new StringCollection();
            int returnValue;
            byte[] buffer = new byte[1];
            int bufferSize = 1024;

            do
            {
                bufferSize *= 2;
                buffer = new byte[bufferSize * 2];
                returnValue = Win32Wrapper.GetPrivateProfileSectionNames(buffer, bufferSize, INIFilePath);
            } while (returnValue == bufferSize - 2);

            if (buffer == null || buffer.Length==0)
            {
                return SectionNames;
            }

            // The zero tail of the buffer decodes to NULs, which end the token walk below.
            string strSectionNames = Encoding.Unicode.GetString(buffer);
            string strSectionToken = null;
            int intCounter = 0;
            strSectionToken = GetTokenString(strSectionNames, charNull, intCounter);
            while (strSectionToken.Length > 0)
            {
                if (!string.IsNullOrEmpty(strSectionToken))
                {
                    SectionNames.Add(strSectionToken);
                }
                strSectionToken = GetTokenString(strSectionNames, charNull, intCounter += 1);
            }

            return SectionNames;
        }

        /// <summary>
        /// Method to get the part of a string separated by specified character(s)
        /// </summary>
        /// <param name="strText">Input text</param>
        /// <param name="delimiter">character delimiter</param>
        /// <param name="intIndex">index required (starts from 0)</param>
        /// <returns>specified begin string</returns>
        private static string GetTokenString(string strText, char[] delimiter, int intIndex)
        {
            // "" is the "no more tokens" signal. Callers stop at the first empty token, so an
            // empty token in the middle of a list also ends their loops.
            string strReturn = "";
            try
            {
                // The whole text is split on every call, so walking n tokens splits the text n
                // times.
                string[] strArr = strText.Split(delimiter);
                // GetUpperBound(0) is the last valid index. "A\0B" splits into two items with
                // upper bound 1, so index 2 returns "".
                if (strArr.GetUpperBound(0) >= intIndex)
                {
                    strReturn = strArr[intIndex];
                }
            }
            catch (Exception exp)
            {
                // A failure such as a null strText is logged and published, and the method still
                // returns "", which callers treat as the end of the list.
                Trace.WriteLineIf(traceSwitch.TraceError, "Failed to GetTokenString from string = " + strText + " with index = " + intIndex, "ERROR");
                ExceptionHandler.Publish(exp);
            }
            return strReturn;
        }
    }
}
