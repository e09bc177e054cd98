using System;
using System.Threading;
using Agilent.AutoDiscovery.Soap;
using Agilent.IntelligentServices.Xml.DataSourceConfiguration;
using DiscoveryServer;

namespace Examples
{
    /// <summary>
    /// Talks to the discovery service stand-in through the AutoDiscoverySoap proxy and shows each call's result.
    /// Usage: mono Examples.exe discovery [url]; without a url it starts the stand-in on 127.0.0.1 at a free port.
    /// </summary>
    internal static class DiscoveryExample
    {
        public static int Run(string[] args)
        {
            string url = args.Length > 0 ? args[0] : null;
            // A local service is started only when no url is given, and only that one is disposed
            // in finally. Port 0 asks for a free port.
            DiscoveryService service = url == null ? new DiscoveryService(0) : null;
            try
            {
                url = url ?? service.Url;
                Console.WriteLine("Service: " + url);
                AutoDiscoverySoap proxy = new AutoDiscoverySoap(url);
                Console.WriteLine("Ping: " + proxy.Ping());

                int interval = 15;
                // The interval is passed by ref, so the value printed is the one after the call,
                // which can differ from 15.
                proxy.SetBroadcastInterval(ref interval);
                Console.WriteLine("SetBroadcastInterval(15): " + interval);

                DSInfo lab = new DSInfo();
                lab.Name = "LabDS1";
                lab.DNSName = "labds1.example.local";
                lab.HostName = "labds1";
                Connection connection = new Connection();
                connection.Value = "127.0.0.1";
                connection.Port = 9100;
                connection.Type = ConnectionType.IPAddress;
                lab.Connections = new Connection[] { connection };
                Console.WriteLine("RegisterDSRequest(LabDS1): " + proxy.RegisterDSRequest(lab));

                DSInfo bench = new DSInfo();
                bench.Name = "BenchDS2";
                bench.HostName = "bench2";
                DataSourceConfigurationGatewayInfo gateway = proxy.RegisterDS(bench);
                // A null gateway is reported as a refusal.
                Console.WriteLine("RegisterDS(BenchDS2): " + (gateway == null ? "refused" : "gateway info received"));

                foreach (DSInfo info in proxy.GetDiscoveredDS())
                {
                    Console.WriteLine("GetDiscoveredDS: " + info.Name + " (host " + info.HostName + ", last contact " + info.LastContactTime + ")");
                }
                // The key passed here is the host name given at registration, not the Name
                // "LabDS1".
                DSInfo found = proxy.LookupDS("labds1");
                // Connections[0] assumes the returned record keeps the one connection registered
                // for LabDS1.
                Console.WriteLine("LookupDS(labds1): " + (found == null ? "not found" : found.Name + " at " + found.Connections[0].Value + ":" + found.Connections[0].Port));
                DSInfo unknown = proxy.LookupDS("NoSuchDS");
                Console.WriteLine("LookupDS(NoSuchDS): " + (unknown == null ? "not found" : unknown.Name));
                Console.WriteLine("BroadcastNow: " + proxy.BroadcastNow());

                DataSourceSettings settings = new DataSourceSettings();
                settings.DataSourceIdentifier = "LabDS1";
                settings.PortNumber = 9100;
                TestResult test = proxy.TestScriptsOnDataSource(settings);
                Console.WriteLine("TestScriptsOnDataSource(LabDS1, 9100): " + test.TestPassed + " - " + test.Details);

                // The handler is attached before GetDiscoveredDSAsync starts, so a quick
                // completion cannot fire before anyone listens.
                using (ManualResetEvent done = new ManualResetEvent(false))
                {
                    proxy.GetDiscoveredDSCompleted += delegate(object sender, GetDiscoveredDSCompletedEventArgs e)
                    {
                        Console.WriteLine("GetDiscoveredDSCompleted (" + e.UserState + "): " + e.Result.Length + " data sources");
                        done.Set();
                    };
                    proxy.GetDiscoveredDSAsync("async call");
                    // The wait is 10000 ms. On timeout the method returns 1, and finally still
                    // disposes the local service.
                    if (!done.WaitOne(10000))
                    {
                        Console.WriteLine("GetDiscoveredDSCompleted: no event within 10 s");
                        return 1;
                    }
                }
                return 0;
            }
            finally
            {
                if (service != null)
                {
                    service.Dispose();
                }
            }
        }
    }
}
