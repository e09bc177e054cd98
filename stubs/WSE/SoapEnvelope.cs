// Stand-in for Microsoft.Web.Services3.SoapEnvelope (WSE 3.0): a SOAP 1.1 envelope as an XmlDocument
// whose body holds one object written and read with XmlSerializer.
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Microsoft.Web.Services3
{
    /// <summary>
    /// A SOAP 1.1 envelope: Envelope with an empty Header and a Body.
    /// </summary>
    public class SoapEnvelope : XmlDocument
    {
        /// <summary>Namespace of the SOAP 1.1 envelope.</summary>
        public const string Soap11Namespace = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>
        /// Creates an envelope with an empty body.
        /// </summary>
        public SoapEnvelope()
        {
            XmlElement envelope = CreateElement("soap", "Envelope", Soap11Namespace);
            envelope.AppendChild(CreateElement("soap", "Header", Soap11Namespace));
            envelope.AppendChild(CreateElement("soap", "Body", Soap11Namespace));
            AppendChild(envelope);
        }

        /// <summary>The soap:Body element.</summary>
        public XmlElement Body
        {
            get { return (XmlElement)DocumentElement["Body", Soap11Namespace]; }
        }

        /// <summary>
        /// Replaces the body content with the object serialized by XmlSerializer in the given namespace.
        /// </summary>
        public void SetBodyObject(object obj, string ns)
        {
            Body.RemoveAll();
            XmlDocument doc = new XmlDocument();
            using (XmlWriter writer = doc.CreateNavigator().AppendChild())
            {
                new XmlSerializer(obj.GetType(), ns).Serialize(writer, obj);
            }
            Body.AppendChild(ImportNode(doc.DocumentElement, true));
        }

        /// <summary>
        /// Reads the first element of the body back into an object of the given type with XmlSerializer;
        /// null when the body is empty or the element is nil.
        /// </summary>
        public object GetBodyObject(Type bodyType, string ns)
        {
            XmlElement content = null;
            foreach (XmlNode node in Body.ChildNodes)
            {
                if (node is XmlElement)
                {
                    content = (XmlElement)node;
                    break;
                }
            }
            if (content == null)
            {
                return null;
            }
            using (XmlReader reader = new XmlNodeReader(content))
            {
                return new XmlSerializer(bodyType, ns).Deserialize(reader);
            }
        }
    }
}
