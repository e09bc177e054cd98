/*
 * Calls each operation of the AutoDiscoverySoap client proxy against a DiscoveryService created
 * for each test instance, so registrations never carry over between tests. Tests register data
 * sources built by NewDataSource, then read them back through the blocking calls. They also use
 * the event-based async calls, whose Completed events are awaited with a ManualResetEvent because
 * they arrive on another thread.
 */
using System;
using System.Reflection;
using System.Threading;
using Agilent.AutoDiscovery.Soap;
using DiscoveryServer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The AutoDiscoverySoap proxy's operations against the discovery service stand-in on 127.0.0.1 (a free port).
    /// </summary>
    public class AutoDiscoveryTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the service take a free port; the proxy gets the resulting address from Url.
        /// </summary>
        private readonly DiscoveryService m_service = new DiscoveryService(0);
        private readonly AutoDiscoverySoap m_proxy;

        public AutoDiscoveryTests()
        {
            m_proxy = new AutoDiscoverySoap(m_service.Url);
        }

        public void Dispose()
        {
            m_service.Dispose();
        }

        private static DSInfo NewDataSource(string name, string hostName, int port)
        {
            Connection connection = new Connection();
            connection.Value = "127.0.0.1";
            connection.Port = port;
            connection.Type = ConnectionType.IPAddress;
            DSInfo info = new DSInfo();
            info.Name = name;
            info.HostName = hostName;
            info.Connections = new Connection[] { connection };
            return info;
        }

        [Fact]
        public void Ping_ReturnsTrue()
        {
            Assert.True(m_proxy.Ping());
        }

        [Fact]
        public void SetBroadcastInterval_ReturnsTheIntervalTheServiceKept()
        {
            int interval = 42;
            // Passed by ref: the proxy overwrites interval with the value the service sends back,
            // so the assertion checks the round trip rather than the local value.
            m_proxy.SetBroadcastInterval(ref interval);
            Assert.Equal(42, interval);
        }

        [Fact]
        public void RegisterDSRequest_DataSourceIsFoundByLookupDS()
        {
            Assert.True(m_proxy.RegisterDSRequest(NewDataSource("LabDS1", "labhost", 9100)));

            DSInfo found = m_proxy.LookupDS("LabDS1");
            Assert.Equal("labhost", found.HostName);
            Assert.Equal(9100, found.Connections[0].Port);
            Assert.Equal(ConnectionType.IPAddress, found.Connections[0].Type);
        }

        [Fact]
        public void RegisterDS_ReturnsGatewayInfo()
        {
            Assert.NotNull(m_proxy.RegisterDS(NewDataSource("LabDS1", "labhost", 9100)));
        }

        [Fact]
        public void GetDiscoveredDS_ListsTheRegisteredDataSources()
        {
            m_proxy.RegisterDSRequest(NewDataSource("LabDS1", "labhost", 9100));
            m_proxy.RegisterDS(NewDataSource("BenchDS2", "benchhost", 9200));

            DSInfo[] discovered = m_proxy.GetDiscoveredDS();
            // The list keeps registration order, and both RegisterDSRequest and RegisterDS add to
            // it.
            Assert.Equal(new[] { "LabDS1", "BenchDS2" }, Array.ConvertAll(discovered, ds => ds.Name));
        }

        [Fact]
        public void LookupDS_UnknownName_ReturnsNull()
        {
            m_proxy.RegisterDSRequest(NewDataSource("LabDS1", "labhost", 9100));
            Assert.Null(m_proxy.LookupDS("NoSuchDS"));
        }

        [Fact]
        public void BroadcastNow_ReturnsTrue()
        {
            Assert.True(m_proxy.BroadcastNow());
        }

        [Fact]
        public void TestScriptsOnDataSource_PassesOnARegisteredPort()
        {
            m_proxy.RegisterDSRequest(NewDataSource("LabDS1", "labhost", 9100));
            DataSourceSettings settings = new DataSourceSettings();
            settings.DataSourceIdentifier = "LabDS1";
            settings.PortNumber = 9100;

            TestResult result = m_proxy.TestScriptsOnDataSource(settings);
            Assert.True(result.TestPassed);
            Assert.Contains("9100", result.Details);
        }

        [Fact]
        public void LookupDSAsync_RaisesCompletedWithResultAndUserState()
        {
            m_proxy.RegisterDSRequest(NewDataSource("LabDS1", "labhost", 9100));
            LookupDSCompletedEventArgs args = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                m_proxy.LookupDSCompleted += (sender, e) => { args = e; done.Set(); };
                // The lookup is given the host name labhost yet returns LabDS1, so a host name
                // finds the data source too; the user state comes back unchanged in the event
                // args.
                m_proxy.LookupDSAsync("labhost", "state");
                // The ten-second limit stops a lost callback from hanging the run. args is
                // assigned before Set, so it can be read once WaitOne returns.
                Assert.True(done.WaitOne(10000));
            }
            Assert.Equal("LabDS1", args.Result.Name);
            Assert.Equal("state", args.UserState);
        }

        [Fact]
        public void PingAsync_ServiceGone_RaisesCompletedWithTheError()
        {
            // Disposing the service first makes the call fail. The error is delivered in the event
            // args, and reading Result then throws TargetInvocationException, as
            // AsyncCompletedEventArgs does when Error is set.
            m_service.Dispose();
            PingCompletedEventArgs args = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                m_proxy.PingCompleted += (sender, e) => { args = e; done.Set(); };
                m_proxy.PingAsync();
                Assert.True(done.WaitOne(10000));
            }
            Assert.NotNull(args.Error);
            Assert.Throws<TargetInvocationException>(() => args.Result);
        }
    }
}
