// Stand-in for Microsoft.Web.Services3.Messaging (WSE 3.0): SoapClient and the attributes of a generated
// proxy. A request is one HTTP POST of a SOAP 1.1 envelope to the client's Uri, with the method's action
// in the SOAPAction header; the response envelope comes back to the caller.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using System.Xml;

namespace Microsoft.Web.Services3.Messaging
{
    /// <summary>
    /// Names the namespace of the service a SoapClient talks to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SoapServiceAttribute : Attribute
    {
        private string m_targetNamespace;

        /// <summary>Creates the attribute for the given target namespace.</summary>
        public SoapServiceAttribute(string targetNamespace)
        {
            m_targetNamespace = targetNamespace;
        }

        /// <summary>Namespace of the service's messages.</summary>
        public string TargetNamespace
        {
            get { return m_targetNamespace; }
        }
    }

    /// <summary>
    /// Gives the SOAP action of a proxy method and the action of its response.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class SoapMethodAttribute : Attribute
    {
        private string m_action;
        private string m_responseAction;

        /// <summary>Creates the attribute for the given action.</summary>
        public SoapMethodAttribute(string action)
        {
            m_action = action;
        }

        /// <summary>Action of the request.</summary>
        public string Action
        {
            get { return m_action; }
        }

        /// <summary>Action of the response.</summary>
        public string ResponseAction
        {
            get { return m_responseAction; }
            set { m_responseAction = value; }
        }
    }

    /// <summary>
    /// Base of a generated SOAP proxy: sends request envelopes to the destination and returns the responses.
    /// </summary>
    public abstract class SoapClient
    {
        private Uri m_destination;

        /// <summary>Creates a client that sends to the given address.</summary>
        protected SoapClient(Uri destination)
        {
            m_destination = destination;
        }

        /// <summary>The SoapServiceAttribute on the proxy class.</summary>
        protected SoapServiceAttribute SoapServiceAttribute
        {
            get { return (SoapServiceAttribute)Attribute.GetCustomAttribute(GetType(), typeof(SoapServiceAttribute)); }
        }

        /// <summary>
        /// Sends the request of the proxy method with the given name and waits for the response.
        /// </summary>
        /// <param name="methodName">name of the proxy method; its SoapMethodAttribute gives the action</param>
        /// <param name="obj">a SoapEnvelope to send as it is, or the object to serialize into the body</param>
        protected SoapEnvelope SendRequestResponse(string methodName, object obj)
        {
            SoapEnvelope request = obj as SoapEnvelope;
            if (request == null)
            {
                request = new SoapEnvelope();
                request.SetBodyObject(obj, SoapServiceAttribute.TargetNamespace);
            }

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(m_destination);
            webRequest.Method = "POST";
            webRequest.ContentType = "text/xml; charset=utf-8";
            webRequest.Headers["SOAPAction"] = "\"" + GetAction(methodName) + "\"";
            byte[] body = Encoding.UTF8.GetBytes(request.OuterXml);
            using (Stream stream = webRequest.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }

            HttpWebResponse webResponse;
            try
            {
                webResponse = (HttpWebResponse)webRequest.GetResponse();
            }
            catch (WebException ex)
            {
                // A SOAP fault comes back with status 500 and an envelope in the body.
                webResponse = ex.Response as HttpWebResponse;
                if (webResponse == null)
                {
                    throw;
                }
            }

            SoapEnvelope response = new SoapEnvelope();
            using (webResponse)
            using (Stream stream = webResponse.GetResponseStream())
            {
                response.Load(stream);
            }
            XmlElement fault = response.Body == null ? null : response.Body["Fault", SoapEnvelope.Soap11Namespace];
            if (fault != null)
            {
                XmlElement code = fault["faultcode"];
                XmlElement text = fault["faultstring"];
                throw new SoapException(text == null ? "SOAP fault" : text.InnerText,
                    new XmlQualifiedName(code == null ? "Server" : code.InnerText, SoapEnvelope.Soap11Namespace));
            }
            return response;
        }

        /// <summary>
        /// Starts SendRequestResponse on a worker thread; the callback gets the IAsyncResult when it ends.
        /// </summary>
        protected IAsyncResult BeginSendRequestResponse(string methodName, object obj, AsyncCallback callback, object state)
        {
            Task<SoapEnvelope> task = Task.Factory.StartNew(s => SendRequestResponse(methodName, obj), state);
            if (callback != null)
            {
                task.ContinueWith(t => callback(t));
            }
            return task;
        }

        /// <summary>
        /// Waits for a request started by BeginSendRequestResponse and returns its response (or throws its error).
        /// </summary>
        protected SoapEnvelope EndSendRequestResponse(IAsyncResult result)
        {
            return ((Task<SoapEnvelope>)result).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The action of the proxy method named methodName (its SoapMethodAttribute), else the name itself.
        /// </summary>
        private string GetAction(string methodName)
        {
            foreach (MethodInfo method in GetType().GetMethods())
            {
                SoapMethodAttribute attribute = (SoapMethodAttribute)Attribute.GetCustomAttribute(method, typeof(SoapMethodAttribute));
                if (method.Name == methodName && attribute != null)
                {
                    return attribute.Action;
                }
            }
            return methodName;
        }
    }
}
