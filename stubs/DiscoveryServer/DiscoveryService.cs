// Stand-in for the auto-discovery web service (the gateway that AutoDiscoverySoap calls), which can't be had.
// A small HTTP listener on 127.0.0.1 that answers the eight SOAP operations from what it has been told:
// registered data sources are kept in memory, the broadcast interval is kept and returned.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Agilent.AutoDiscovery.Soap;
using Agilent.IntelligentServices.Xml.DataSourceConfiguration;
using Microsoft.Web.Services3;

namespace DiscoveryServer
{
    /// <summary>
    /// The discovery service: listens on http://127.0.0.1:port/ and answers SOAP requests by their SOAPAction.
    /// </summary>
    public class DiscoveryService : IDisposable
    {
        private const string ServiceNamespace = "http://www.agilent.com/";

        private HttpListener m_listener;
        private Thread m_thread;
        private int m_port;
        private readonly object m_lock = new object();
        private readonly List<DSInfo> m_dataSources = new List<DSInfo>();
        private int m_broadcastInterval;

        /// <summary>
        /// Starts listening on 127.0.0.1 at the given port (0: a free port).
        /// </summary>
        public DiscoveryService(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            m_port = port;
            m_listener = new HttpListener();
            m_listener.Prefixes.Add(Url);
            m_listener.Start();
            m_thread = new Thread(Serve);
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        /// <summary>The port listened on.</summary>
        public int Port
        {
            get { return m_port; }
        }

        /// <summary>The address to give AutoDiscoverySoap.</summary>
        public string Url
        {
            get { return "http://127.0.0.1:" + m_port + "/"; }
        }

        /// <summary>Stops listening.</summary>
        public void Dispose()
        {
            m_listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return; // listener closed
                }
                ThreadPool.QueueUserWorkItem(delegate { Reply(context); });
            }
        }

        private void Reply(HttpListenerContext context)
        {
            SoapEnvelope response = new SoapEnvelope();
            try
            {
                SoapEnvelope request = new SoapEnvelope();
                request.Load(context.Request.InputStream);
                string action = (context.Request.Headers["SOAPAction"] ?? string.Empty).Trim('"');
                object result = Answer(action, request);
                if (result != null)
                {
                    response.SetBodyObject(result, ServiceNamespace);
                }
            }
            catch (Exception ex)
            {
                response.Body.InnerXml = "<soap:Fault xmlns:soap=\"" + SoapEnvelope.Soap11Namespace + "\"><faultcode>soap:Server</faultcode><faultstring>"
                    + System.Security.SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault>";
                context.Response.StatusCode = 500;
            }
            byte[] body = Encoding.UTF8.GetBytes(response.OuterXml);
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The answer to one operation; null gives an empty body (no such data source).
        /// </summary>
        private object Answer(string action, SoapEnvelope request)
        {
            lock (m_lock)
            {
                switch (action)
                {
                    case "Ping":
                        return true;
                    case "SetBroadcastInterval":
                        m_broadcastInterval = (int)request.GetBodyObject(typeof(int), ServiceNamespace);
                        return m_broadcastInterval;
                    case "RegisterDSRequest":
                        return Register((DSInfo)request.GetBodyObject(typeof(DSInfo), ServiceNamespace));
                    case "RegisterDS":
                        return Register((DSInfo)request.GetBodyObject(typeof(DSInfo), ServiceNamespace))
                            ? new DataSourceConfigurationGatewayInfo() : null;
                    case "GetDiscoveredDS":
                        return m_dataSources.ToArray();
                    case "LookupDS":
                        return Find((string)request.GetBodyObject(typeof(string), ServiceNamespace));
                    case "BroadcastNow":
                        // The data sources announce themselves by registering; there is no network to broadcast to.
                        return true;
                    case "TestScriptsOnDataSource":
                        return Test((DataSourceSettings)request.GetBodyObject(typeof(DataSourceSettings), ServiceNamespace));
                    default:
                        throw new InvalidOperationException("Unknown SOAP action '" + action + "'.");
                }
            }
        }

        /// <summary>
        /// Keeps a data source (replacing one of the same name) and notes the contact time; false without a name.
        /// </summary>
        private bool Register(DSInfo info)
        {
            if (info == null || string.IsNullOrEmpty(info.Name))
            {
                return false;
            }
            m_dataSources.RemoveAll(ds => string.Equals(ds.Name, info.Name, StringComparison.OrdinalIgnoreCase));
            info.LastContactTime = DateTime.Now;
            info.IsConnected = true;
            m_dataSources.Add(info);
            return true;
        }

        /// <summary>The registered data source known by the given name, DNS name or host name.</summary>
        private DSInfo Find(string name)
        {
            return m_dataSources.Find(ds => string.Equals(ds.Name, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(ds.DNSName, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(ds.HostName, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Passes when the data source is registered with a connection on the port asked for.</summary>
        private TestResult Test(DataSourceSettings settings)
        {
            TestResult result = new TestResult();
            DSInfo info = Find(settings.DataSourceIdentifier);
            if (info == null)
            {
                result.Details = "Data source '" + settings.DataSourceIdentifier + "' is not registered.";
                return result;
            }
            foreach (Connection connection in info.Connections ?? new Connection[0])
            {
                if (connection.Port == settings.PortNumber)
                {
                    result.TestPassed = true;
                    result.Details = "Data source '" + info.Name + "' has a connection " + connection.Value + ":" + connection.Port + ".";
                    return result;
                }
            }
            result.Details = "Data source '" + info.Name + "' has no connection on port " + settings.PortNumber + ".";
            return result;
        }
    }

    /// <summary>
    /// Runs the stand-in service: DiscoveryServer.exe [port] (default 8090; 0 picks a free port).
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            using (DiscoveryService service = new DiscoveryService(port))
            {
                Console.WriteLine("Discovery service stand-in listening on " + service.Url + " (Enter stops it)");
                if (Console.ReadLine() == null)
                {
                    Thread.Sleep(Timeout.Infinite); // no console input: run until killed
                }
            }
            return 0;
        }
    }
}
