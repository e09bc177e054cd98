using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Xsl;

namespace Helper
{
    /// <summary>
    /// This class contain all the helper methods which are reusable in various projects.
    /// </summary>
    public partial class HelperMethods
    {
        static TraceSwitch traceSwitch = new TraceSwitch("Helper", "Switch for Helper Trace");

        /// <summary>
        /// Default constructor of this class.
        /// </summary>
        public HelperMethods()
        { 
        }

        /// <summary>
        /// This methods invokes integrated qualification tool and saves the report.
        /// </summary>
        /// <param name="referenceFile">MasterConfiguration file in XML format.</param>
        /// <param name="reportFile">Report file path to be saved after qualification test passes.
        /// <para>
        /// Report file can be null. In such cases report file will have same name as referenceFile 
        /// appended by Qualification tool version.</para>
        /// </param>
        /// <param name="addDateTimeStamp">If true last modification time stamp will be added at the end of the Report File.</param>
        /// <param name="showReport">If true report would be opened upon completion of qualification test.</param>
        /// <returns>0: Qualification test passed; >0 Error; </returns>
        public int InvokeIQT(string referenceFile, ref string reportFile, bool addDateTimeStamp, bool showReport)
        {
            Process proc;
            try
            {
                string mReferenceFile = "\"" + referenceFile + "\"";
                reportFile = "\"" + reportFile + "\"";

                if (addDateTimeStamp)
                {
                    StringBuilder mNewReportFile = new StringBuilder();
                    string[] reportToken = reportFile.Split(new char[] { '.' });

                    for (int i = 0; i <= reportToken.Length - 2; i++)
                    {
                        mNewReportFile.Append(reportToken[i] + ".");
                    }
                    mNewReportFile.AppendFormat("_{0}.{1}", DateTime.Now.ToString("dd-MMM-yyyy HH-mm"), reportToken[reportToken.Length - 1]);
                    reportFile = mNewReportFile.ToString();
                }

                string args = string.Format(" -a -ok Agilent_IQT /in:{0} /out:{1}", mReferenceFile, reportFile);
                // The quotes are for the command line only; the caller gets the report path without them.
                reportFile = reportFile.Trim('"');
                proc = Process.Start(Path.Combine(System.IO.Path.GetFullPath(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)), "iqt.exe"), args);
                proc.WaitForExit();
                if (showReport)
                {
                    Process.Start(reportFile);
                }
                return proc.ExitCode;
            }
            catch (Exception ex)
            {
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(ex);
                return -1;
            }
        }

        /// <summary>
        /// This method tranforms a input XML to another XML based on the passed xslt file
        /// </summary>
        /// <param name="XSLFilePath"></param>
        /// <param name="inputXMLFilePath"></param>
        /// <param name="argList"></param>
        /// <param name="outXmlWriter"></param>
        public bool TransformXML(string XSLFilePath, string inputXMLFilePath, XsltArgumentList argList, ref XmlWriter outXmlWriter)
        {
            bool successFlag = false;
            if (outXmlWriter == null)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "XMLWriter is null. So throwing exception... ");
                throw new Exception("XMLWriter object should not be null.");
            }

            XmlReader xslTransformReader = null;
            try
            {
                xslTransformReader = XmlReader.Create(XSLFilePath);
                if (xslTransformReader == null)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "XSLT file is null or not present. So throwing exception... ");
                    throw new Exception("Xslt file is not present");
                }
                XslCompiledTransform xslt = new XslCompiledTransform(true);
                xslt.Load(xslTransformReader);

                xslt.Transform(inputXMLFilePath, argList, outXmlWriter);
                successFlag = true;
            }
            catch
            {
                throw;
            }
            finally
            {
                // Closing the reader releases the XSLT file.
                if (xslTransformReader != null)
                {
                    xslTransformReader.Close();
                }
            }
            return successFlag;
        }
    }
}
