using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Diagnostics;
using System.Collections;
using System.Collections.Specialized;

using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;

namespace Agilent.MVC.TransAxle.XMLDataHandling
{
    /// <summary>
    /// Helper class to parse an Registry file and convert it into an XML file
    /// </summary>
    public class ParseREG
    {
        /// <summary>
        /// Classification of Registry Hive types 
        /// </summary>
        enum RegistryHiveType
        {
            /// <summary>
            /// HKEY_LOCAL_MACHINE
            /// </summary>
            HKLM,
            /// <summary>
            /// HKEY_USERS
            /// </summary>
            HKUSRS,
            /// <summary>
            /// HKEY_CURRENT_USER
            /// </summary>
            HKCU,
            /// <summary>
            /// HKEY_CLASSES_ROOT
            /// </summary>
            HKCR,
            /// <summary>
            /// HKEY_CURRENT_CONFIG
            /// </summary>
            HKCC,
            /// <summary>
            /// HKEY_DYN_DATA
            /// </summary>
            HKDD,
            /// <summary>
            /// HKEY_PERFORMANCE_DATA
            /// </summary>
            HKPD,
            /// <summary>
            /// HKEY_PERFORMANCE_NLSTEXT
            /// </summary>
            HKPN,
            /// <summary>
            /// HKEY_PERFORMANCE_TEXT
            /// </summary>
            HKPT,
            /// <summary>
            /// None
            /// </summary>
            None
        };

        /// Switch based on config file entries. 
        private static TraceSwitch traceSwitch = new TraceSwitch("Helper", "Switch for Helper Trace");

        public ParseREG()
        {
        }

        /// <summary>
        /// Method to convert Registry (.reg) file import the registry settings to an XML file
        /// </summary>
        /// <param name="strRegFile">The input registry file to be parsed ... file extension must be .reg for this method to succeed</param>
        /// <param name="strXMLFile">The ouput XMl file</param>
        /// <returns>true if successfully converted, else false</returns>
        public bool ConvertToXML(string strRegFile, string strXMLFile)
        {
            StreamReader regFileReader = null;
            XmlDocument xmlDoc = null;
            bool blnStatus = false;

            Trace.WriteLineIf(traceSwitch.TraceInfo, "Converting reg file " + strRegFile + " to xml file " + strXMLFile); 

            string currBufferstrLine = null;
            int lineNumber = 0;

            if (!File.Exists(strRegFile))
            {
                blnStatus = false;
            }
            else
            {
                try
                {
                    string strLine = null;

                    // The .reg file is read as UTF-8. Each line is trimmed before it is stored, so
                    // leading and trailing spaces never reach the parser.
                    regFileReader = new StreamReader(strRegFile, System.Text.Encoding.UTF8);

                    StringCollection strRegFileContentCollection = new StringCollection();

                    while ((strLine = regFileReader.ReadLine()) != null)
                    {
                        strRegFileContentCollection.Add(strLine.Trim());
                    }
                    // close the registry reader
                    regFileReader.Close();

                    // An empty .reg file writes no XML and returns false.
                    if (strRegFileContentCollection.Count > 0)
                    {
                        xmlDoc = new XmlDocument();
                        XmlDeclaration xmlDecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                        XmlElement elementRoot = null;
                        elementRoot = xmlDoc.CreateElement("PRODUCT");
                        xmlDoc.AppendChild(elementRoot);
                        // The declaration is inserted before the root element, so it ends up as
                        // the first node of the document.
                        xmlDoc.InsertBefore(xmlDecl, elementRoot);

                        RegistryHiveType currRegistryHiveType = RegistryHiveType.None;
                        XmlElement elementCurrRegistryData = null;
                        XmlElement elementCurrRegKey = null;
                        string currRegKey = null;
                        bool dataIsEscapeSequenced = false;

                        // our funda is to merge all the child registey data to a root hive node
                        // XML format used is 
                        //      <PRODUCT>
                        //          <REGISTRY_DATA Hive="HKLM">
                        //              <REGKEY>
                        //                  <KEYNAME></KEYNAME>
                        //                  <VALUE>
                        //                      <VALUENAME></VALUENAME>
                        //                      <VALUEDATA></VALUEDATA>
                        //                  </VALUE>
                        //                  <VALUE>
                        //                      <VALUENAME></VALUENAME>
                        //                      <VALUEDATA></VALUEDATA>
                        //                  </VALUE>
                        //              </REGKEY>
                        //              <REGKEY>
                        //                  <KEYNAME></KEYNAME>
                        //                  <VALUE>
                        //                      <VALUENAME></VALUENAME>
                        //                      <VALUEDATA></VALUEDATA>
                        //                  </VALUE>
                        //              </REGKEY>
                        //         </REGISTRY_DATA>
                        //      </PRODUCT>
                        string parsedRegValueName = null;
                        StringBuilder parsedRegValueData = null;

                        foreach (string strPropLine in strRegFileContentCollection)
                        {
                            lineNumber += 1;
                            currBufferstrLine = strPropLine;

                            // A blank line ends the current key. Any value lines that follow are
                            // dropped until the next [key] line, because currRegKey is empty and
                            // no key node is kept.
                            if (strPropLine.Trim().Length == 0)
                            {
                                //Empty line ends the current key
                                currRegKey = "";
                                elementCurrRegKey = null;
                                dataIsEscapeSequenced = false;
                                parsedRegValueName = null;
                                parsedRegValueData = null;
                            }
                            else if (strPropLine.Substring(0, 1) == "[" && strPropLine.Substring(strPropLine.Length - 1, 1) == "]")
                            {
                                //Process new registry rootKey... Example  [HKEY_LOCAL_MACHINE\SOFTWARE\Vendor\Product] 
                                elementCurrRegistryData = null;
                                elementCurrRegKey = null;
                                currRegKey = "";
                                dataIsEscapeSequenced = false;
                                parsedRegValueName = null;
                                parsedRegValueData = null;
                                // Reset to None so an unknown root name makes GetRegistryDataNode
                                // fail. The key is then logged, and its values are skipped because
                                // elementCurrRegistryData stays null.
                                currRegistryHiveType = RegistryHiveType.None;

                                //Identify the parent registry hive for this RegKey
                                if (strPropLine.ToUpper().StartsWith("[HKEY_LOCAL_MACHINE"))
                                {
                                    currRegistryHiveType = RegistryHiveType.HKLM;
                                }
                                else if (strPropLine.ToUpper().StartsWith("[HKEY_USERS"))
                                {
                                    currRegistryHiveType = RegistryHiveType.HKUSRS;
                                }
                                else if (strPropLine.ToUpper().StartsWith("[HKEY_CURRENT_USER"))
                                {
                                    currRegistryHiveType = RegistryHiveType.HKCU;
                                }
                                else if (strPropLine.ToUpper().StartsWith("[HKEY_CLASSES_ROOT"))
                                {
                                    currRegistryHiveType = RegistryHiveType.HKCR;
                                }
                                else if (strPropLine.ToUpper().StartsWith("[HKEY_CURRENT_CONFIG"))
                                {
                                    currRegistryHiveType = RegistryHiveType.HKCC;
                                }
                                else if (strPropLine.ToUpper().StartsWith("[HKEY_DYN_DATA"))
                                {
                                    currRegistryHiveType = RegistryHiveType.HKDD;
                                }
                                else if (strPropLine.ToUpper().StartsWith("[HKEY_PERFORMANCE_DATA"))
                                {
                                    currRegistryHiveType = RegistryHiveType.HKPD;
                                }
                                else if (strPropLine.ToUpper().StartsWith("[HKEY_PERFORMANCE_NLSTEXT"))
                                {
                                    currRegistryHiveType = RegistryHiveType.HKPN;
                                }
                                else if (strPropLine.ToUpper().StartsWith("[HKEY_PERFORMANCE_TEXT"))
                                {
                                    currRegistryHiveType = RegistryHiveType.HKPT;
                                }

                                // get the registry data node for the registry file already existing in the XML document
                                if (GetRegistryDataNode(currRegistryHiveType, ref xmlDoc, ref elementCurrRegistryData))
                                {
                                    if (elementCurrRegistryData != null)
                                    {
                                        // remove [ from string head
                                        string strTempString = strPropLine.Substring(1);
                                        // remove ] from string tail
                                        strTempString = strTempString.Substring(0, strTempString.Length - 1);
                                        currRegKey = strTempString;

                                        // feed it the current registry data node and get a new (or existing) reg key node
                                        this.GetRegKeyNode(currRegKey, ref xmlDoc, ref elementCurrRegistryData, ref elementCurrRegKey);

                                        if (elementCurrRegKey == null)
                                        {
                                            Trace.WriteLineIf(traceSwitch.TraceError, "Could not create/get the xmlnode for the registry hive node for the given string = " + strPropLine.ToUpper());
                                        }
                                    }
                                }
                                else
                                {
                                    Trace.WriteLineIf(traceSwitch.TraceError, "Could not get the registry hive node in the xml for the given string = " + strPropLine.ToUpper());
                                }
                            }
                            else if (strPropLine.IndexOf("=") != -1 || dataIsEscapeSequenced)
                            {
                                if (elementCurrRegistryData != null)
                                {
                                    //If we have reached here then this is a Registry entry below a valid registry hive that was previously parsed above
                                    this.ParseRegistryFileString(strPropLine, ref parsedRegValueName,
                                                                 ref parsedRegValueData, dataIsEscapeSequenced);

                                    // A trailing backslash means the value goes on to the next
                                    // line. The node is only written once a line without one ends
                                    // the value.
                                    if (strPropLine.LastIndexOf('\\') == strPropLine.Length - 1)
                                    {
                                        // data value beginning with hex(2) .. is "Escape Sequenced" & continues in next line
                                        dataIsEscapeSequenced = true;
                                    }
                                    else
                                    {
                                        // End of "Escape Sequenced" data
                                        if (dataIsEscapeSequenced)
                                        {
                                            dataIsEscapeSequenced = false;
                                        }
                                        // The flag was just cleared above. The data is null when
                                        // the value's first line failed to parse; that value is
                                        // left out.
                                        if (!dataIsEscapeSequenced && parsedRegValueData != null)
                                        {
                                            //form the [VALUE] node with valueName and ValueData childeren
                                            XmlElement elementValue = xmlDoc.CreateElement("VALUE");
                                            XmlElement elementValueName = xmlDoc.CreateElement("VALUENAME");
                                            elementValueName.InnerText = parsedRegValueName;
                                            elementValue.AppendChild(elementValueName);
                                            XmlElement elementValueData = xmlDoc.CreateElement("VALUEDATA");
                                            elementValueData.InnerText = parsedRegValueData.ToString();
                                            elementValue.AppendChild(elementValueData);

                                            // Does nothing when the key node is already held. It
                                            // is only a lookup once the key node was lost.
                                            this.GetRegKeyNode(currRegKey, ref xmlDoc, ref elementCurrRegistryData, ref elementCurrRegKey);

                                            if (elementCurrRegKey != null)
                                            {
                                                elementCurrRegKey.AppendChild(elementValue);
                                            }
                                        }
                                    }
                                }
                            }
                        } // for each string in collection

                        Trace.WriteLineIf(traceSwitch.TraceInfo, "Saving the in-memory XML to file = " + strXMLFile); 
                        
                        // Set just before Save so that Save writes the indented layout.
                        xmlDoc.PreserveWhitespace = false;
                        xmlDoc.Save(strXMLFile);
                        blnStatus = true;
                    }
                }
                catch (Exception exp)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Failed to convert reg file to xml file", "ERROR"); 
                    Trace.WriteLineIf(traceSwitch.TraceInfo, "Failed to convert reg file to xml file when string = " + currBufferstrLine + " and line number = " + lineNumber.ToString()); 
                    ExceptionHandler.Publish(exp);
                    blnStatus = false;
                }
                finally
                {
                    if (regFileReader != null)
                    {
                        // A second Close after the one inside try is harmless for StreamReader.
                        // This one closes the reader when an error happened before the first
                        // Close.
                        regFileReader.Close();
                    }
                    if (xmlDoc != null)
                    {
                        xmlDoc = null;
                    }
                }
            }

            return blnStatus;
        }

        /// <summary>
        /// Method to Find if the xmlNode (Hive) of type xmlNodeType exists in the XMLDoc, if not then create a new node and add to xmlDoc
        /// </summary>
        /// <param name="type">The xml node type to be searched in the XML </param>
        /// <param name="doc">The XMl Document to be set</param>
        /// <param name="elementRegData">The new node to be created</param>
        /// <returns>true if successfull, else false</returns>
        private bool GetRegistryDataNode(RegistryHiveType type, ref XmlDocument doc, ref XmlElement elementRegData)
        {
            // None stands for an unrecognised root key, so no REGISTRY_DATA node is made for it.
            if (type == RegistryHiveType.None)
            {
                return false;
            }

            bool blnStatus = false;
            string RegHiveString = null;
            // The Hive attribute uses the short enum name. All key headers under one root merge
            // into a single REGISTRY_DATA node.
            switch (type)
            {
                case RegistryHiveType.HKCR:
                    RegHiveString = "HKCR";
                    break;
                case RegistryHiveType.HKCU:
                    RegHiveString = "HKCU";
                    break;
                case RegistryHiveType.HKLM:
                    RegHiveString = "HKLM";
                    break;
                case RegistryHiveType.HKUSRS:
                    RegHiveString = "HKUSRS";
                    break;
                case RegistryHiveType.HKCC:
                    RegHiveString = "HKCC";
                    break;
                case RegistryHiveType.HKDD:
                    RegHiveString = "HKDD";
                    break;
                case RegistryHiveType.HKPD:
                    RegHiveString = "HKPD";
                    break;
                case RegistryHiveType.HKPN:
                    RegHiveString = "HKPN";
                    break;
                case RegistryHiveType.HKPT:
                    RegHiveString = "HKPT";
                    break;
            }

            try
            {
                XmlNode xmlNode = null;
                // RegHiveString comes only from the fixed cases above, so the quoted XPath literal
                // never holds a quote character.
                xmlNode = doc.DocumentElement.SelectSingleNode("descendant::REGISTRY_DATA[@Hive='" + RegHiveString + "']");
                if (xmlNode == null)
                {
                    XmlElement registryData = doc.CreateElement("REGISTRY_DATA");
                    XmlAttribute registryHiveAttribute = doc.CreateAttribute("Hive");
                    registryHiveAttribute.Value = RegHiveString;
                    registryData.SetAttributeNode(registryHiveAttribute);
                    doc.DocumentElement.AppendChild(registryData);   //PRODUCT Node
                    elementRegData = registryData;
                    blnStatus = true;
                }
                else
                {
                    elementRegData = (XmlElement)xmlNode;
                    blnStatus = true;
                }
            }
            catch (Exception exp)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Failed to GetRegistryDataNode for Hive = " + RegHiveString, "ERROR");
                ExceptionHandler.Publish(exp);
                blnStatus = false;
            }
            return blnStatus;
        }

        /// <summary>
        /// Method to Find if the RegKey named strKeyName and below the cureent xmlnode currRegistryDataNode exists in the XMLDoc, if not then create a new node and add to xmlDoc
        /// </summary>
        /// <param name="strKeyName">RegKey name</param>
        /// <param name="doc">The XMl Document to be set</param>
        /// <param name="currRegistryDataNode">The XmlNode type to be searched below in the XML </param>
        /// <param name="RegKeyNode">The new node to be created</param>
        private void GetRegKeyNode(string strKeyName, ref XmlDocument doc, ref XmlElement currRegistryDataNode, ref XmlElement RegKeyNode)
        {
            // Returns early when the caller already holds a key node. The callers clear it when a
            // new key starts, so a stale node is not reused.
            if (RegKeyNode != null)
            {
                return;
            }
            try
            {
                XmlNode xmlNode = null;
                // A linear scan on KEYNAME text. The key path can hold quotes or backslashes that
                // would be awkward inside an XPath literal.
                foreach (XmlNode regKeyNode in currRegistryDataNode.SelectNodes("descendant::REGKEY"))
                {
                    XmlNode keyNameNode = regKeyNode.SelectSingleNode("KEYNAME");
                    if (keyNameNode != null && keyNameNode.InnerText == strKeyName)
                    {
                        xmlNode = regKeyNode;
                        break;
                    }
                }
                if (xmlNode == null)
                {
                    XmlElement newRegKeyNode = doc.CreateElement("REGKEY");
                    // REGKEY is appended before its KEYNAME child is added. Both are in place
                    // before the method returns.
                    currRegistryDataNode.AppendChild(newRegKeyNode);
                    XmlElement newElementKeyName = doc.CreateElement("KEYNAME");
                    newElementKeyName.InnerText = strKeyName;
                    newRegKeyNode.AppendChild(newElementKeyName);
                    RegKeyNode = newRegKeyNode;
                }
                else
                {
                    RegKeyNode = (XmlElement)xmlNode;
                }
            }
            catch (Exception exp)
            {
                // On failure RegKeyNode stays null, and the caller then drops the value.
                Trace.WriteLineIf(traceSwitch.TraceError, "Failed to GetRegKeyNode for keyname = " + strKeyName, "ERROR");
                ExceptionHandler.Publish(exp);
            }
        }

        /// <summary>
        /// Method to parse a Registry line (.reg) typically of form = "Escape="Escape1"="Escape2"\"  OR \"EscapeF\"=\"EscapeG\" = ""
        /// and return the Escaped Reg ValueName & ValueData
        /// </summary>
        /// <param name="strLine">The Registry line to be parsed</param>
        /// <param name="strValueName">The Escaped Reg ValueName returned</param>
        /// <param name="strValueData">The Escaped Reg ValueData returned</param>
        /// <param name="DataIsEscapeSequenced">if true the strLine is just one part of the data</param>
        /// <returns>true if succeded</returns>
        private bool ParseRegistryFileString(string strLine, ref string strValueName, ref StringBuilder strValueData, bool DataIsEscapeSequenced)
        {
            bool blnState = false;
            try
            {
                if (!DataIsEscapeSequenced)
                {
                    // A line that fails to parse leaves no name and data, not those of the line before.
                    strValueName = null;
                    strValueData = null;
                    // variables used to detect an escaped text
                    int escapesBeforeEquals = -1;
                    ArrayList indexArray = new ArrayList();
                    string bufStr = null;
                    char[] theString = strLine.ToCharArray();
                    int quoteCount = 0;
                    int indexOfEquals = -1;
                    int currPos = -1;
                    // -99 is a sentinel well away from every real position, so currPos ==
                    // lastBackSlash + 1 cannot match until a backslash has been seen.
                    int lastBackSlash = -99;
                    // read each char in the passed in string
                    foreach (char currChar in theString)
                    {
                        currPos += 1;
                        // if curr char is escape char
                        if (currChar == '\\')
                        {
                            // if  needed to move to next char (to track if its a quoteEscape set)
                            if (currPos == lastBackSlash + 1)
                            {
                                indexArray.Add(lastBackSlash);
                                lastBackSlash = -99;
                            }
                            else
                            {
                                lastBackSlash = currPos;
                            }
                        }
                        else if (currChar == '"')
                        {
                            quoteCount += 1;
                            // if we need to track if its a quoteEscape set
                            if (currPos == lastBackSlash + 1)
                            {
                                quoteCount -= 1;
                                indexArray.Add(lastBackSlash);
                                lastBackSlash = -99;
                            }
                        }
                        else if (currChar == '=')
                        {
                            // Only the first '=' seen after an even number of real quotes splits
                            // name from value. For "a=b"="c" the split is at position 5, not 2.
                            if ((quoteCount % 2 == 0) && (indexOfEquals == -1))
                            {
                                indexOfEquals = currPos;
                                // Counts how many escape backslashes come before the split, so the
                                // '=' position can be moved back after they are removed.
                                escapesBeforeEquals = indexArray.Count;
                            }
                        }
                    }

                    // bufStr = null if not a quoteescaped set 
                    if (indexArray.Count == 0)
                    {
                        // bufStr is only set here when there is nothing to remove. When indexArray
                        // is not empty, the first removal below cuts from theString.
                        bufStr = new string(theString);
                    }

                    int indexCount = -1;
                    foreach (object escapePos in indexArray)
                    {
                        int pos = (int)escapePos;
                        indexCount += 1;
                        char[] tempStr;
                        // if not a quoteescaped set -- bufStr is null... need to remove the set from the passed in string 
                        if (bufStr != null)
                        {
                            tempStr = bufStr.ToCharArray();
                            // Each earlier removal shifts later positions left by one. With
                            // removals at 1 and 5, the second cut falls at 4. The clamp keeps a
                            // pair at the very end inside the shortened buffer.
                            pos = pos - indexCount;
                            if (pos >= tempStr.Length - 1)
                            {
                                pos = tempStr.Length - 2;
                            }    
                        }
                        else
                        {
                            tempStr = theString;
                        }
                        string before = new string(tempStr, 0, pos);
                        string after = new string(tempStr, pos + 1, tempStr.Length - (pos + 1));
                        bufStr = before + after;
                    }

                    // shift the indexOfEquals by the escape characters removed before it
                    if ((indexOfEquals - escapesBeforeEquals) >= 0)
                    {
                        indexOfEquals = indexOfEquals - escapesBeforeEquals;
                    }

                    // remove first and last escaped quote from each of name and value 
                    if (bufStr != null)
                    {
                        char[] tempStr = bufStr.ToCharArray();

                        string nameStr = new string(tempStr, 0, indexOfEquals);
                        // Quotes are stripped only when the name is wrapped in them. The default
                        // value, written @, is kept as it stands.
                        if (((nameStr.Substring(0, 1)) == "\"") && ((nameStr.Substring(nameStr.Length - 1, 1)) == "\""))
                        {
                            nameStr = new string(tempStr, 1, indexOfEquals - 2);
                        }
                        string valueStr = new string(tempStr, indexOfEquals + 1, tempStr.Length - (indexOfEquals + 1));
                        if (((valueStr.Substring(0, 1)) == "\"") && ((valueStr.Substring(valueStr.Length - 1, 1)) == "\""))
                        {
                            // Strips the surrounding quotes from a quoted string value. For ="ab"
                            // that is 2 characters starting one past the opening quote.
                            valueStr = new string(tempStr, indexOfEquals + 2, tempStr.Length - (indexOfEquals + 3));
                        }
                        else if ((valueStr.LastIndexOf('\\')) == valueStr.Length-1)
                        {
                            // A hex or other unquoted value that goes on to the next line loses
                            // its trailing backslash, so the continuation text can be appended
                            // after it.
                            valueStr = valueStr.Remove(valueStr.Length - 1, 1);
                        }
                        // give back the formed name-value pair
                        strValueName = nameStr;
                        strValueData = new StringBuilder(valueStr);
                    }
                }
                else
                {
                    // data string is just one part of the total data string - it is "Escape Sequenced"
                    strLine = strLine.Trim();
                    // A continuation line loses its trailing backslash when more lines follow. The
                    // last line is appended whole.
                    if ((strLine.LastIndexOf('\\')) == strLine.Length - 1)
                    {
                        strValueData.Append(strLine, 0, strLine.Length-1);
                    }
                    else
                    {
                        strValueData.Append(strLine, 0, strLine.Length);
                    }
                    // Only the continuation path returns true. The first-line path returns false
                    // even when it succeeds, and the caller ignores the result.
                    blnState = true;
                }
            }
            catch (Exception exp)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Failed to Parse the registry file string = " + strLine, "ERROR");
                ExceptionHandler.Publish(exp);
                blnState = false;
            }
            return blnState;
        }
    }
}
