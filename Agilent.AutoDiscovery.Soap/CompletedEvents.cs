namespace Agilent.AutoDiscovery.Soap
{
    using System;
    using System.ComponentModel;

    /// <summary>Handles the PingCompleted event of AutoDiscoverySoap.</summary>
    public delegate void PingCompletedEventHandler(object sender, PingCompletedEventArgs e);

    /// <summary>Result of an asynchronous Ping call.</summary>
    public class PingCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] m_results;

        /// <summary>Creates the arguments from the call's results, its error and its user state.</summary>
        public PingCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            m_results = results;
        }

        /// <summary>The value the service returned; throws the call's error if it failed.</summary>
        public bool Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (bool)m_results[0];
            }
        }
    }

    /// <summary>Handles the SetBroadcastIntervalCompleted event of AutoDiscoverySoap.</summary>
    public delegate void SetBroadcastIntervalCompletedEventHandler(object sender, SetBroadcastIntervalCompletedEventArgs e);

    /// <summary>Result of an asynchronous SetBroadcastInterval call.</summary>
    public class SetBroadcastIntervalCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] m_results;

        /// <summary>Creates the arguments from the call's results, its error and its user state.</summary>
        public SetBroadcastIntervalCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            m_results = results;
        }

        /// <summary>The value the service returned; throws the call's error if it failed.</summary>
        public int Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (int)m_results[0];
            }
        }
    }

    /// <summary>Handles the RegisterDSRequestCompleted event of AutoDiscoverySoap.</summary>
    public delegate void RegisterDSRequestCompletedEventHandler(object sender, RegisterDSRequestCompletedEventArgs e);

    /// <summary>Result of an asynchronous RegisterDSRequest call.</summary>
    public class RegisterDSRequestCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] m_results;

        /// <summary>Creates the arguments from the call's results, its error and its user state.</summary>
        public RegisterDSRequestCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            m_results = results;
        }

        /// <summary>The value the service returned; throws the call's error if it failed.</summary>
        public bool Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (bool)m_results[0];
            }
        }
    }

    /// <summary>Handles the RegisterDSCompleted event of AutoDiscoverySoap.</summary>
    public delegate void RegisterDSCompletedEventHandler(object sender, RegisterDSCompletedEventArgs e);

    /// <summary>Result of an asynchronous RegisterDS call.</summary>
    public class RegisterDSCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] m_results;

        /// <summary>Creates the arguments from the call's results, its error and its user state.</summary>
        public RegisterDSCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            m_results = results;
        }

        /// <summary>The value the service returned; throws the call's error if it failed.</summary>
        public Agilent.IntelligentServices.Xml.DataSourceConfiguration.DataSourceConfigurationGatewayInfo Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (Agilent.IntelligentServices.Xml.DataSourceConfiguration.DataSourceConfigurationGatewayInfo)m_results[0];
            }
        }
    }

    /// <summary>Handles the GetDiscoveredDSCompleted event of AutoDiscoverySoap.</summary>
    public delegate void GetDiscoveredDSCompletedEventHandler(object sender, GetDiscoveredDSCompletedEventArgs e);

    /// <summary>Result of an asynchronous GetDiscoveredDS call.</summary>
    public class GetDiscoveredDSCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] m_results;

        /// <summary>Creates the arguments from the call's results, its error and its user state.</summary>
        public GetDiscoveredDSCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            m_results = results;
        }

        /// <summary>The value the service returned; throws the call's error if it failed.</summary>
        public DSInfo[] Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (DSInfo[])m_results[0];
            }
        }
    }

    /// <summary>Handles the LookupDSCompleted event of AutoDiscoverySoap.</summary>
    public delegate void LookupDSCompletedEventHandler(object sender, LookupDSCompletedEventArgs e);

    /// <summary>Result of an asynchronous LookupDS call.</summary>
    public class LookupDSCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] m_results;

        /// <summary>Creates the arguments from the call's results, its error and its user state.</summary>
        public LookupDSCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            m_results = results;
        }

        /// <summary>The value the service returned; throws the call's error if it failed.</summary>
        public DSInfo Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (DSInfo)m_results[0];
            }
        }
    }

    /// <summary>Handles the BroadcastNowCompleted event of AutoDiscoverySoap.</summary>
    public delegate void BroadcastNowCompletedEventHandler(object sender, BroadcastNowCompletedEventArgs e);

    /// <summary>Result of an asynchronous BroadcastNow call.</summary>
    public class BroadcastNowCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] m_results;

        /// <summary>Creates the arguments from the call's results, its error and its user state.</summary>
        public BroadcastNowCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            m_results = results;
        }

        /// <summary>The value the service returned; throws the call's error if it failed.</summary>
        public bool Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (bool)m_results[0];
            }
        }
    }

    /// <summary>Handles the TestScriptsOnDataSourceCompleted event of AutoDiscoverySoap.</summary>
    public delegate void TestScriptsOnDataSourceCompletedEventHandler(object sender, TestScriptsOnDataSourceCompletedEventArgs e);

    /// <summary>Result of an asynchronous TestScriptsOnDataSource call.</summary>
    public class TestScriptsOnDataSourceCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] m_results;

        /// <summary>Creates the arguments from the call's results, its error and its user state.</summary>
        public TestScriptsOnDataSourceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            m_results = results;
        }

        /// <summary>The value the service returned; throws the call's error if it failed.</summary>
        public TestResult Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (TestResult)m_results[0];
            }
        }
    }
}
