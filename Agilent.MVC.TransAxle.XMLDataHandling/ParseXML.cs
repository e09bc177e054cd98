#region Using Directives

using System;
using System.Text;
using System.IO;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Globalization;

using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;


#endregion

namespace Agilent.MVC.TransAxle.XMLDataHandling
{
    /// <summary>
    /// ParseXML class contains methods for converting xml files to various data types
    /// </summary>
    public class ParseXML
    {
        // Trace Switch level

        static private TraceSwitch traceSwitch =
           new TraceSwitch("Helper", "Switch for Helper Trace");

        #region Private Methods

        /// <summary>
        /// Native decompressor. Paths are marshalled with CharSet.Auto, which is Unicode on
        /// Windows.
        /// </summary>
        [DllImport("agtsccompression.dll", CharSet = CharSet.Auto)]
        private static extern long AgtDecompressFileToFile(string bstFileIn, string bstFileOut);

        /// <summary>
        /// Native compressor. It reports its compression ratio through the out parameter.
        /// </summary>
        [DllImport("agtsccompression.dll", CharSet = CharSet.Auto)]
        private static extern long AgtCompressFileToFile(string bstFileIn, string bstFileOut, int technique, out float ratio);

        /// <summary>
        /// convert the XML document without header to given data type
        /// </summary>
        /// <param name="docnode">XML document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <param name="typeOfData">type of data</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArray(XmlNode docnode, out object myObj, Type typeOfData)
        {
            myObj = null;

            // Parse or overflow errors from the typed converters land here and become false, so
            // the public callers never see them as exceptions.
            try
            {
                //SByte
                if (typeof(sbyte) == typeOfData)
                {
                    return ConvertToArraySByte(docnode, out myObj);
                }
                // short
                if (typeof(short) == typeOfData)
                {
                    return ConvertToArrayInt16(docnode, out myObj);
                }
                // int
                if (typeof(int) == typeOfData)
                {
                    return ConvertToArrayInt32(docnode, out myObj);
                }
                //long
                if (typeof(long) == typeOfData)
                {
                    return ConvertToArrayInt64(docnode, out myObj);
                }

                //Byte
                if (typeof(byte) == typeOfData)
                {
                    return ConvertToArrayByte(docnode, out myObj);
                }
                //ushort
                if (typeof(ushort) == typeOfData)
                {
                    return ConvertToArrayUInt16(docnode, out myObj);
                }
                //uint
                if (typeof(uint) == typeOfData)
                {
                    return ConvertToArrayUInt32(docnode, out myObj);
                }
                //ulong
                if (typeof(ulong) == typeOfData)
                {
                    return ConvertToArrayUInt64(docnode, out myObj);
                }

                //float
                if (typeof(float) == typeOfData)
                {
                    return ConvertToArraySingle(docnode, out myObj);
                }
                //double
                if (typeof(double) == typeOfData)
                {
                    return ConvertToArrayDouble(docnode, out myObj);
                }
                //decimal
                if (typeof(decimal) == typeOfData)
                {
                    return ConvertToArrayDecimal(docnode, out myObj);
                }

                // boolean
                if (typeof(bool) == typeOfData)
                {
                    return ConvertToArrayBoolean(docnode, out myObj);
                }
                // char
                if (typeof(char) == typeOfData)
                {
                    return ConvertToArrayChar(docnode, out myObj);
                }
                //string
                if (typeof(string) == typeOfData)
                {
                    return ConvertToArrayString(docnode, out myObj);
                }

                return false;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("ERROR: Failed to create the array " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// convert the XML document without header to given data type
        /// </summary>
        /// <typeparam name="T">data type</typeparam>
        /// <param name="docnode">XML document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArray<T>(XmlNode docnode, out object myObj)
        {
            // Generic version of the per-type converters below. It follows the same shape rules
            // but uses Convert.ChangeType for any IConvertible T.
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                T data = (T)Convert.ChangeType(docnode.InnerText, typeof(T));
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                T[] theArray = new T[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    theArray[index] = (T)Convert.ChangeType(node.InnerText, typeof(T));
                    index++;
                }
                myObj = theArray;
                return true;
            }

            //2D value
            T[][] theDoubleArray = new T[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                theDoubleArray[jaggedArrayIndex] = new T[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    theDoubleArray[jaggedArrayIndex][i] = (T)Convert.ChangeType(subNode.InnerText, typeof(T));
                    i++;
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        /// <summary>
        /// convert the XML document without header to sbyte
        /// </summary>
        /// <param name="docnode">xml document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArraySByte(XmlNode docnode, out object myObj)
        {
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                SByte data = Convert.ToSByte(docnode.InnerText);
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                SByte[] theArray = new SByte[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    // Each element is parsed from its whole InnerText, so nested markup inside an
                    // element is flattened into one string before conversion.
                    theArray[index] = Convert.ToSByte(node.InnerText);
                    index++;
                }
                myObj = theArray;
                return true;
            }

            //2D value
            SByte[][] theDoubleArray = new SByte[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                // Each row is sized by its own child count, so rows can have different lengths.
                theDoubleArray[jaggedArrayIndex] = new SByte[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    theDoubleArray[jaggedArrayIndex][i] = Convert.ToSByte(subNode.InnerText);
                    i++;
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        /// <summary>
        /// convert the XML document without header to Int16
        /// </summary>
        /// <param name="docnode">xml document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArrayInt16(XmlNode docnode, out object myObj)
        {
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                Int16 data = Convert.ToInt16(docnode.InnerText);
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                Int16[] theArray = new Int16[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    theArray[index] = Convert.ToInt16(node.InnerText);
                    index++;
                }
                myObj = theArray;
                return true;
            }

            //2D value
            Int16[][] theDoubleArray = new Int16[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                theDoubleArray[jaggedArrayIndex] = new Int16[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    theDoubleArray[jaggedArrayIndex][i] = Convert.ToInt16(subNode.InnerText);
                    i++;
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        /// <summary>
        /// convert the XML document without header to Int32
        /// </summary>
        /// <param name="docnode">xml document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArrayInt32(XmlNode docnode, out object myObj)
        {
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                Int32 data = Convert.ToInt32(docnode.InnerText);
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                Int32[] theArray = new Int32[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    theArray[index] = Convert.ToInt32(node.InnerText);
                    index++;
                }
                myObj = theArray;
                return true;
            }

            //2D value
            Int32[][] theDoubleArray = new Int32[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                theDoubleArray[jaggedArrayIndex] = new Int32[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    theDoubleArray[jaggedArrayIndex][i] = Convert.ToInt32(subNode.InnerText);
                    i++;
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        /// <summary>
        /// convert the XML document without header to Int64
        /// </summary>
        /// <param name="docnode">xml document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArrayInt64(XmlNode docnode, out object myObj)
        {
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                Int64 data = Convert.ToInt64(docnode.InnerText);
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                Int64[] theArray = new Int64[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    theArray[index] = Convert.ToInt64(node.InnerText);
                    index++;
                }
                myObj = theArray;
                return true;
            }

            //2D value
            Int64[][] theDoubleArray = new Int64[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                theDoubleArray[jaggedArrayIndex] = new Int64[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    theDoubleArray[jaggedArrayIndex][i] = Convert.ToInt64(subNode.InnerText);
                    i++;
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        /// <summary>
        /// convert the XML document without header to Byte
        /// </summary>
        /// <param name="docnode">xml document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArrayByte(XmlNode docnode, out object myObj)
        {
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                Byte data = Convert.ToByte(docnode.InnerText);
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                Byte[] theArray = new Byte[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    theArray[index] = Convert.ToByte(node.InnerText);
                    index++;
                }
                myObj = theArray;
                return true;
            }

            //2D value
            Byte[][] theDoubleArray = new Byte[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                theDoubleArray[jaggedArrayIndex] = new Byte[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    theDoubleArray[jaggedArrayIndex][i] = Convert.ToByte(subNode.InnerText);
                    i++;
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        /// <summary>
        /// convert the XML document without header to UInt16
        /// </summary>
        /// <param name="docnode">xml document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArrayUInt16(XmlNode docnode, out object myObj)
        {
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                UInt16 data = Convert.ToUInt16(docnode.InnerText);
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                UInt16[] theArray = new UInt16[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    theArray[index] = Convert.ToUInt16(node.InnerText);
                    index++;
                }
                myObj = theArray;
                return true;
            }

            //2D value
            UInt16[][] theDoubleArray = new UInt16[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                theDoubleArray[jaggedArrayIndex] = new UInt16[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    theDoubleArray[jaggedArrayIndex][i] = Convert.ToUInt16(subNode.InnerText);
                    i++;
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        /// <summary>
        /// convert the XML document without header to UInt32
        /// </summary>
        /// <param name="docnode">xml document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArrayUInt32(XmlNode docnode, out object myObj)
        {
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                UInt32 data = Convert.ToUInt32(docnode.InnerText);
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                UInt32[] theArray = new UInt32[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    theArray[index] = Convert.ToUInt32(node.InnerText);
                    index++;
                }
                myObj = theArray;
                return true;
            }

            //2D value
            UInt32[][] theDoubleArray = new UInt32[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                theDoubleArray[jaggedArrayIndex] = new UInt32[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    theDoubleArray[jaggedArrayIndex][i] = Convert.ToUInt32(subNode.InnerText);
                    i++;
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        /// <summary>
        /// convert the XML document without header to UInt64
        /// </summary>
        /// <param name="docnode">xml document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArrayUInt64(XmlNode docnode, out object myObj)
        {
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                UInt64 data = Convert.ToUInt64(docnode.InnerText);
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                UInt64[] theArray = new UInt64[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    theArray[index] = Convert.ToUInt64(node.InnerText);
                    index++;
                }
                myObj = theArray;
                return true;
            }

            //2D value
            UInt64[][] theDoubleArray = new UInt64[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                theDoubleArray[jaggedArrayIndex] = new UInt64[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    theDoubleArray[jaggedArrayIndex][i] = Convert.ToUInt64(subNode.InnerText);
                    i++;
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        /// <summary>
        /// convert the XML document without header to Single
        /// </summary>
        /// <param name="docnode">xml document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArraySingle(XmlNode docnode, out object myObj)
        {
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                float data = Convert.ToSingle(docnode.InnerText, CultureInfo.InvariantCulture);
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                float[] theArray = new float[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    theArray[index] = Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                    index++;
                }
                myObj = theArray;
                return true;
            }

            //2D value
            float[][] theDoubleArray = new float[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                theDoubleArray[jaggedArrayIndex] = new float[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    theDoubleArray[jaggedArrayIndex][i] = Convert.ToSingle(subNode.InnerText, CultureInfo.InvariantCulture);
                    i++;
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        /// <summary>
        /// convert the XML document without header to Double
        /// </summary>
        /// <param name="docnode">xml document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArrayDouble(XmlNode docnode, out object myObj)
        {
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                double data = Convert.ToDouble(docnode.InnerText, CultureInfo.InvariantCulture);
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                double[] theArray = new double[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    // Unlike the other element types, double skips empty entries without advancing
                    // index. The array keeps its full length, so skipped slots stay 0.0 at the
                    // end. For example, <v>1</v><v></v><v>2</v> gives {1, 2, 0}.
                    if (!string.IsNullOrEmpty(node.InnerText))
                    {
                        theArray[index] = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        index++;
                    }
                }
                myObj = theArray;
                return true;
            }

            //2D value
            double[][] theDoubleArray = new double[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                theDoubleArray[jaggedArrayIndex] = new double[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    // Same skip rule per row: the row keeps node.ChildNodes.Count slots, and empty
                    // cells leave trailing 0.0 values.
                    if (!string.IsNullOrEmpty(subNode.InnerText))
                    {
                        theDoubleArray[jaggedArrayIndex][i] = Convert.ToDouble(subNode.InnerText, CultureInfo.InvariantCulture);
                        i++;
                    }
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        /// <summary>
        /// convert the XML document without header to decimal
        /// </summary>
        /// <param name="docnode">xml document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArrayDecimal(XmlNode docnode, out object myObj)
        {
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                decimal data = Convert.ToDecimal(docnode.InnerText, CultureInfo.InvariantCulture);
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                decimal[] theArray = new decimal[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    theArray[index] = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                    index++;
                }
                myObj = theArray;
                return true;
            }

            //2D value
            decimal[][] theDoubleArray = new decimal[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                theDoubleArray[jaggedArrayIndex] = new decimal[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    theDoubleArray[jaggedArrayIndex][i] = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                    i++;
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        /// <summary>
        /// convert the XML document without header to Boolean
        /// </summary>
        /// <param name="docnode">xml document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArrayBoolean(XmlNode docnode, out object myObj)
        {
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                Boolean data = Convert.ToBoolean(docnode.InnerText);
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                Boolean[] theArray = new Boolean[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    theArray[index] = Convert.ToBoolean(node.InnerText);
                    index++;
                }
                myObj = theArray;
                return true;
            }

            //2D value
            Boolean[][] theDoubleArray = new Boolean[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                theDoubleArray[jaggedArrayIndex] = new Boolean[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    theDoubleArray[jaggedArrayIndex][i] = Convert.ToBoolean(subNode.InnerText);
                    i++;
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        /// <summary>
        /// convert the XML document without header to char
        /// </summary>
        /// <param name="docnode">xml document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArrayChar(XmlNode docnode, out object myObj)
        {
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                char data = Convert.ToChar(docnode.InnerText);
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                char[] theArray = new char[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    theArray[index] = Convert.ToChar(node.InnerText);
                    index++;
                }
                myObj = theArray;
                return true;
            }

            //2D value
            char[][] theDoubleArray = new char[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                theDoubleArray[jaggedArrayIndex] = new char[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    theDoubleArray[jaggedArrayIndex][i] = Convert.ToChar(subNode.InnerText);
                    i++;
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        /// <summary>
        /// convert the XML document without header to string
        /// </summary>
        /// <param name="docnode">xml document (doc.DocumentElement)</param>
        /// <param name="myObj">out object</param>
        /// <returns>true if success; false if failed</returns>
        private bool ConvertToArrayString(XmlNode docnode, out object myObj)
        {
            myObj = null;

            //check the data is single data or array
            if ((docnode.ChildNodes.Count <= 1)
                && ((docnode.FirstChild == null) || (docnode.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //Single value
                string data = docnode.InnerText;
                myObj = data;
                return true;
            }

            //check the data is 1D or 2D array
            if ((docnode.FirstChild.ChildNodes.Count <= 1)
                 && ((docnode.FirstChild.FirstChild == null) || (docnode.FirstChild.FirstChild.NodeType != XmlNodeType.Element)))
            {
                //1D value
                string[] theArray = new string[docnode.ChildNodes.Count];
                int index = 0;
                foreach (XmlNode node in docnode.ChildNodes)
                {
                    theArray[index] = node.InnerText;
                    index++;
                }
                myObj = theArray;
                return true;
            }

            //2D value
            string[][] theDoubleArray = new string[docnode.ChildNodes.Count][];
            int jaggedArrayIndex = 0;
            foreach (XmlNode node in docnode.ChildNodes)
            {
                int i = 0;
                theDoubleArray[jaggedArrayIndex] = new string[node.ChildNodes.Count];
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    theDoubleArray[jaggedArrayIndex][i] = subNode.InnerText;
                    i++;
                }
                jaggedArrayIndex++;
            }
            myObj = theDoubleArray;
            return true;
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// reads from a text file containing xml data and returns an array.
        /// </summary>
        /// <param name="xmlFileStream">xml Stream</param>
        /// <param name="myObj">out object</param>
        /// <param name="typeOfData">type of data</param>
        /// <returns>true if success; false if failed</returns>
        public bool ConvertStreamToArray(TextReader xmlFileStream, out object myObj, Type typeOfData)
        {
            myObj = null;

            try
            {
                //load the file
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the document from fetching external DTDs or entities while
                // loading.
                doc.XmlResolver = null;
                doc.Load(xmlFileStream);

                // These early exits return true with myObj still null. Callers must check myObj as
                // well as the result.
                if (doc == null)
                {
                    System.Diagnostics.Trace.WriteLine("ERROR: Failed to load the xml file");
                    return true;
                }

                XmlNode docnode = doc.DocumentElement;
                if (docnode == null)
                {
                    System.Diagnostics.Trace.WriteLine("ERROR: No document node found");
                    return true;
                }
                // Only the stream variant rejects a root with no children. The file and string
                // variants pass such a root on, and it is then parsed as one value from "".
                if (!docnode.HasChildNodes)
                {
                    System.Diagnostics.Trace.WriteLine("No data found");
                    return true;
                }

                // Returns false when typeOfData is not supported or a value fails to parse. myObj
                // is then null.
                return ConvertToArray(docnode, out myObj, typeOfData);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, "Failed to convert stream to array", "ERROR");
                //Publish the exception
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(e);
                return false;
            }
        }

        /// <summary>
        /// reads from a text file containing xml data and returns an array.
        /// </summary>
        /// <param name="xmlFile">xml file name</param>
        /// <param name="myObj">out object</param>
        /// <param name="typeOfData">type of data</param>
        /// <returns>true if success; false if failed</returns>
        public bool ConvertFileToArray(string xmlFile, out object myObj, Type typeOfData)
        {
            myObj = null;

            try
            {
                //load the file
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // doc.Load with a string treats it as a path or URI, not as XML text.
                doc.Load(xmlFile);
                if (doc == null)
                {
                    System.Diagnostics.Trace.WriteLine("ERROR: Failed to load the xml file");
                    return true;
                }

                XmlNode docnode = doc.DocumentElement;
                if (docnode == null)
                {
                    System.Diagnostics.Trace.WriteLine("ERROR: No document node found");
                    return true;
                }

                return ConvertToArray(docnode, out myObj, typeOfData);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, "Failed to convert file to array", "ERROR");
                //Publish the exception
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(e);
                return false;
            }
        }

        /// <summary>
        /// reads from a text file containing xml data and returns an array.
        /// </summary>
        /// <param name="xmlString">xml String</param>
        /// <param name="myObj">out object</param>
        /// <param name="typeOfData">type of data</param>
        /// <returns>true if success; false if failed</returns>
        public bool ConvertStringToArray(string xmlString, out object myObj, Type typeOfData)
        {
            myObj = null;

            try
            {
                //load the file
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // LoadXml treats the argument as XML text. Malformed or empty text throws
                // XmlException, which is handled below.
                doc.LoadXml(xmlString);
                if (doc == null)
                {
                    System.Diagnostics.Trace.WriteLine("ERROR: Failed to load the xml file");
                    return true;
                }

                XmlNode docnode = doc.DocumentElement;
                if (docnode == null)
                {
                    System.Diagnostics.Trace.WriteLine("ERROR: No document node found");
                    return true;
                }

                return ConvertToArray(docnode, out myObj, typeOfData);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, "Failed to convert file to array", "ERROR");
                //Publish the exception
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(e);
                return false;
            }
        }

        /// <summary>
        /// Change the data type and format
        /// </summary>
        /// <param name="data">data</param>
        /// <param name="type">a target type</param>
        /// <returns>true if success; false if failed</returns>
        public bool ChangeDataType(ref object data, Type type)
        {
            try
            {
                //convert the object to string
                string dataText;
                // A null data, or a type XmlSerializer cannot handle, stops here with data
                // unchanged.
                if (!SerializeObject(data, out dataText))
                {
                    return false;
                }

                //convert the string to the type
                object convertedData;
                // On failure data is left as it was, so the caller keeps the original object.
                if (!ConvertStringToArray(dataText, out convertedData, type))
                {
                    System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, "Failed to convert the data type", "ERROR");
                    return false;
                }

                //sent back the converted data
                data = convertedData;
                return true;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, "Failed to convert data type", "ERROR");
                //Publish the exception
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(e);
                return false;
            }
        }

        /// <summary>
        /// serialize the data into string
        /// </summary>
        /// <param name="data">data</param>
        /// <param name="serializedResult">serialized result</param>
        /// <returns>serialized result</returns>
        public bool SerializeObject(object data, out string serializedResult)
        {
            // Initialized to "" so the out parameter is set on every return path, including
            // failures.
            serializedResult = "";

            try
            {
                if (data == null)
                {
                    System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, "Empty object is passed", "ERROR");
                    return false;
                }

                System.IO.StringWriter stringWriter = new System.IO.StringWriter();
                Type type = data.GetType();
                // The empty default namespace keeps elements unqualified, which the reader side
                // relies on to see plain child elements.
                XmlSerializer serializer = new XmlSerializer(type, "");
                XmlSerializerNamespaces names = new XmlSerializerNamespaces();
                serializer.Serialize(stringWriter, data, names);

                // Closing a StringWriter does not discard its buffer, so ToString after Close
                // still returns the full text.
                stringWriter.Close();
                serializedResult = stringWriter.ToString();
                return true;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, "Failed to serialize the object", "ERROR");
                //Publish the exception
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(e);
                return false;
            }
        }

        /// <summary>
        /// compress the file
        /// </summary>
        /// <param name="fileIn">fileIn</param>
        /// <param name="fileOut">fileOut</param>
        /// <returns>true if success; false if failed</returns>
        public bool CompressFileToFile(string fileIn, string fileOut)
        {
            try
            {
                // Passed unchanged to the native compressor as its technique argument.
                int technique = 10; //this is ws_plugin_2 specific value
                float ratio;
                // The native call's return value is not read; success is judged only by whether
                // the output file exists afterwards, so a file left by an earlier run is removed first.
                File.Delete(fileOut);
                AgtCompressFileToFile(fileIn, fileOut, technique, out ratio);

                // Check the existence of the file
                if (!File.Exists(fileOut))
                {
                    System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, "Failed to compress file : " + fileIn, "ERROR");
                    return false;
                }

                FileInfo fi = new FileInfo(fileOut);
                // The output file attributes are reset to Normal, clearing read-only or hidden
                // flags the native writer may have set, so later code can overwrite or delete it.
                if (fi != null)
                {
                    fi.Attributes = FileAttributes.Normal;
                }

                return true;

            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, "Failed to compress file : " + fileIn + " with error " + e.Message, "ERROR");
                //Publish the exception
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(e);
                return false;
            }
        }

        /// <summary>
        /// decompress a file to another place
        /// </summary>
        /// <param name="fileIn">fileIn</param>
        /// <param name="fileOut">fileOut</param>
        /// <returns>true if success; false if failed</returns>
        public bool DecompressFileToFile(string fileIn, string fileOut)
        {
            try
            {
                // The native call's return value is not read; success is judged only by whether
                // the output file exists afterwards, so a file left by an earlier run is removed first.
                File.Delete(fileOut);
                AgtDecompressFileToFile(fileIn, fileOut);

                // Check the existence of the file
                if (!File.Exists(fileOut))
                {
                    System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, "Failed to decompress file : " + fileIn, "ERROR");
                    return false;
                }

                FileInfo fi = new FileInfo(fileOut);
                if (fi != null)
                {
                    // Resets attributes so the decompressed file is writable by later steps.
                    fi.Attributes = FileAttributes.Normal;
                }

                return true;

            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, "Failed to decompress file : " + fileIn + " with error " + e.Message, "ERROR");
                //Publish the exception
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(e);
                return false;
            }
        }

        /// <summary>
        /// export the XML file
        /// </summary>
        /// <param name="values">NameValueCollection</param>
        /// <param name="outputFilePath">outputFilePath</param>
        /// <returns>true if success; false if failed</returns>
        public bool ExportXML(NameValueCollection values, string outputFilePath)
        {
            // A null or empty collection writes no file and returns false.
            if (values == null || (values.Count == 0))
            {
                Trace.WriteLine("NameValueCollection is null or empty");
                return false;
            }

            if ((outputFilePath == null) || (outputFilePath == ""))
            {
                Trace.WriteLine("Output file path is not valid.");
                return false;
            }

            // create XML writer
            XmlTextWriter xmlWriter = null;

            //Check whether the file name and directory are passed
            if ((outputFilePath == null) || (outputFilePath == ""))
            {
                System.Diagnostics.Trace.WriteLine("ERROR: Output file path is not valid.");
                return false;
            }

            //Initialize the result
            bool result = false;

            //Create the XML writer
            try
            {
                // XmlTextWriter creates or overwrites the file at outputFilePath. The writer emits
                // UTF-8 with an XML declaration.
                xmlWriter = new XmlTextWriter(outputFilePath, Encoding.UTF8);

                //write the start of a document
                xmlWriter.WriteStartDocument();
                //write the root start element.
                xmlWriter.WriteStartElement("ACEInfo");

                // AllKeys keeps the collection's insertion order. A key added several times
                // appears once, with its values joined by commas through the indexer.
                foreach (string key in values.AllKeys)
                {
                    //write the start element.
                    xmlWriter.WriteStartElement("Object");
                    //write the name
                    xmlWriter.WriteStartElement("Name");
                    //write the text body of an element.
                    xmlWriter.WriteString(key);
                    //write the end tag for element
                    xmlWriter.WriteEndElement();

                    //write the value
                    xmlWriter.WriteStartElement("Value");
                    // WriteString escapes markup characters, so values containing < or & are
                    // stored as text.
                    xmlWriter.WriteString(values[key]);
                    //write the end tag for element
                    xmlWriter.WriteEndElement();
                    // Closes Object. The three WriteEndElement calls must stay balanced with the
                    // starts, or the writer throws on the root end.
                    xmlWriter.WriteEndElement();
                }

                //write the root end element.
                xmlWriter.WriteEndElement();
                // Flush before result is set, so a failing write is reported as an exception
                // rather than as success.
                xmlWriter.Flush();
                result = true;

            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, "Failed to export data to XML file", "ERROR");
                //Publish the exception
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(e);
                // Unlike the other public methods, this one rethrows after publishing, so callers
                // must catch exceptions as well as check the result.
                throw e;
            }
            finally
            {
                // The writer is closed on both paths, releasing the output file even when writing
                // fails.
                if (xmlWriter != null)
                {
                    xmlWriter.Close();
                }
            }
            return result;
        }

        #endregion Public Methods
    }
}
