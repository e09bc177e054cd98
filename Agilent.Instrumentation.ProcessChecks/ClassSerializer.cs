using System.IO;
using System.Xml.Serialization;

namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// Turns the XML text of a .cfg file into a Configuration object.
    /// </summary>
    public class ClassSerializer
    {
        #region Private Members
        private XmlSerializer m_serializer = new XmlSerializer(typeof(Configuration));
        #endregion

        /// <summary>
        /// Deserializes the root element text of a .cfg file. Malformed text throws
        /// InvalidOperationException, which the caller passes on.
        /// </summary>
        /// <param name="xml">XML text whose root element is Configuration</param>
        public Configuration Deserialize(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return (Configuration)m_serializer.Deserialize(reader);
            }
        }
    }
}
