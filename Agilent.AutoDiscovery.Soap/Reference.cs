#pragma warning disable 1591

namespace Agilent.AutoDiscovery.Soap {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using Microsoft.Web.Services3.Messaging;
    using Microsoft.Web.Services3;
    using Microsoft.Web.Services3.Design;
    
    
    /// <remarks/>
    [Microsoft.Web.Services3.Messaging.SoapServiceAttribute("http://www.agilent.com/")]
    public class AutoDiscoverySoap : SoapClient {
        
        /// <remarks/>
        public AutoDiscoverySoap(string uri) : 
                base(new Uri(uri)) {
        }
        
        /// <remarks/>
        public event PingCompletedEventHandler PingCompleted;
        
        /// <remarks/>
        public event SetBroadcastIntervalCompletedEventHandler SetBroadcastIntervalCompleted;
        
        /// <remarks/>
        public event RegisterDSRequestCompletedEventHandler RegisterDSRequestCompleted;
        
        /// <remarks/>
        public event RegisterDSCompletedEventHandler RegisterDSCompleted;
        
        /// <remarks/>
        public event GetDiscoveredDSCompletedEventHandler GetDiscoveredDSCompleted;
        
        /// <remarks/>
        public event LookupDSCompletedEventHandler LookupDSCompleted;
        
        /// <remarks/>
        public event BroadcastNowCompletedEventHandler BroadcastNowCompleted;
        
        /// <remarks/>
        public event TestScriptsOnDataSourceCompletedEventHandler TestScriptsOnDataSourceCompleted;
        
        /// <remarks/>
        [Microsoft.Web.Services3.Messaging.SoapMethodAttribute("Ping", ResponseAction="PingResponse")]
        [return: System.Xml.Serialization.XmlElementAttribute("boolean", Namespace="http://www.agilent.com/")]
        public bool Ping() {
            SoapEnvelope response = base.SendRequestResponse("Ping", new SoapEnvelope());
            return ((bool)(response.GetBodyObject(typeof(bool), this.SoapServiceAttribute.TargetNamespace)));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPing(System.AsyncCallback callback, object asyncState) {
            return base.BeginSendRequestResponse("Ping", new SoapEnvelope(), callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndPing(System.IAsyncResult asyncResult) {
            SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
            return ((bool)(response.GetBodyObject(typeof(bool), this.SoapServiceAttribute.TargetNamespace)));
        }

        private AsyncCallback PingAsyncCallback;
        /// <remarks/>
        public void PingAsync() {
            this.PingAsync(null);
        }

        public void PingAsync(object userState) {
            if ((this.PingAsyncCallback == null)) {
                this.PingAsyncCallback = new AsyncCallback(this.OnPingOperationCompleted);
            }
            base.BeginSendRequestResponse("Ping", new SoapEnvelope(), this.PingAsyncCallback, userState);
        }

        private void OnPingOperationCompleted(IAsyncResult asyncResult) {
            if ((this.PingCompleted != null)) {
                if ((asyncResult.IsCompleted == true)) {
                    object[] results;
                    Exception exceptionResult;
                    results = new object[1];
                    exceptionResult = null;
                    try {
                        SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
                        results[0] = ((bool)(response.GetBodyObject(typeof(bool), this.SoapServiceAttribute.TargetNamespace)));
                    }
                    catch (Exception e) {
                        exceptionResult = e;
                    }
                    this.PingCompleted(this, new PingCompletedEventArgs(results, exceptionResult, false, asyncResult.AsyncState));
                }
            }
        }

        
        /// <remarks/>
        [Microsoft.Web.Services3.Messaging.SoapMethodAttribute("SetBroadcastInterval", ResponseAction="SetBroadcastIntervalResponse")]
        public void SetBroadcastInterval(ref int @int) {
            SoapEnvelope response = base.SendRequestResponse("SetBroadcastInterval", @int);
            @int = ((int)(response.GetBodyObject(typeof(int), this.SoapServiceAttribute.TargetNamespace)));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetBroadcastInterval(int @int, System.AsyncCallback callback, object asyncState) {
            return base.BeginSendRequestResponse("SetBroadcastInterval", @int, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetBroadcastInterval(System.IAsyncResult asyncResult, out int @int) {
            SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
            @int = ((int)(response.GetBodyObject(typeof(int), this.SoapServiceAttribute.TargetNamespace)));
        }

        private AsyncCallback SetBroadcastIntervalAsyncCallback;
        /// <remarks/>
        public void SetBroadcastIntervalAsync(int @int) {
            this.SetBroadcastIntervalAsync(@int, null);
        }

        /// <remarks/>
        public void SetBroadcastIntervalAsync(int @int, object userState) {
            if ((this.SetBroadcastIntervalAsyncCallback == null)) {
                this.SetBroadcastIntervalAsyncCallback = new AsyncCallback(this.OnSetBroadcastIntervalOperationCompleted);
            }
            base.BeginSendRequestResponse("SetBroadcastInterval", @int, this.SetBroadcastIntervalAsyncCallback, userState);
        }

        private void OnSetBroadcastIntervalOperationCompleted(IAsyncResult asyncResult) {
            if ((this.SetBroadcastIntervalCompleted != null)) {
                if ((asyncResult.IsCompleted == true)) {
                    object[] results;
                    Exception exceptionResult;
                    results = new object[1];
                    exceptionResult = null;
                    try {
                        SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
                        results[0] = ((int)(response.GetBodyObject(typeof(int), this.SoapServiceAttribute.TargetNamespace)));
                    }
                    catch (Exception e) {
                        exceptionResult = e;
                    }
                    this.SetBroadcastIntervalCompleted(this, new SetBroadcastIntervalCompletedEventArgs(results, exceptionResult, false, asyncResult.AsyncState));
                }
            }
        }

        /// <remarks/>
        [Microsoft.Web.Services3.Messaging.SoapMethodAttribute("RegisterDSRequest", ResponseAction="RegisterDSRequestResponse")]
        [return: System.Xml.Serialization.XmlElementAttribute("boolean", Namespace="http://www.agilent.com/")]
        public bool RegisterDSRequest(DSInfo DSInfo) {
            SoapEnvelope response = base.SendRequestResponse("RegisterDSRequest", DSInfo);
            return ((bool)(response.GetBodyObject(typeof(bool), this.SoapServiceAttribute.TargetNamespace)));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRegisterDSRequest(DSInfo DSInfo, System.AsyncCallback callback, object asyncState) {
            return base.BeginSendRequestResponse("RegisterDSRequest", DSInfo, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndRegisterDSRequest(System.IAsyncResult asyncResult) {
            SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
            return ((bool)(response.GetBodyObject(typeof(bool), this.SoapServiceAttribute.TargetNamespace)));
        }

        private AsyncCallback RegisterDSRequestAsyncCallback;
        /// <remarks/>
        public void RegisterDSRequestAsync(DSInfo DSInfo) {
            this.RegisterDSRequestAsync(DSInfo, null);
        }

        /// <remarks/>
        public void RegisterDSRequestAsync(DSInfo DSInfo, object userState) {
            if ((this.RegisterDSRequestAsyncCallback == null)) {
                this.RegisterDSRequestAsyncCallback = new AsyncCallback(this.OnRegisterDSRequestOperationCompleted);
            }
            base.BeginSendRequestResponse("RegisterDSRequest", DSInfo, this.RegisterDSRequestAsyncCallback, userState);
        }

        private void OnRegisterDSRequestOperationCompleted(IAsyncResult asyncResult) {
            if ((this.RegisterDSRequestCompleted != null)) {
                if ((asyncResult.IsCompleted == true)) {
                    object[] results;
                    Exception exceptionResult;
                    results = new object[1];
                    exceptionResult = null;
                    try {
                        SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
                        results[0] = ((bool)(response.GetBodyObject(typeof(bool), this.SoapServiceAttribute.TargetNamespace)));
                    }
                    catch (Exception e) {
                        exceptionResult = e;
                    }
                    this.RegisterDSRequestCompleted(this, new RegisterDSRequestCompletedEventArgs(results, exceptionResult, false, asyncResult.AsyncState));
                }
            }
        }

        /// <remarks/>
        [Microsoft.Web.Services3.Messaging.SoapMethodAttribute("RegisterDS", ResponseAction="RegisterDSResponse")]
        [return: System.Xml.Serialization.XmlElementAttribute("DataSourceConfigurationGatewayInfo", Namespace="http://www.agilent.com/", IsNullable=true)]
        public Agilent.IntelligentServices.Xml.DataSourceConfiguration.DataSourceConfigurationGatewayInfo RegisterDS(DSInfo DSInfo) {
            SoapEnvelope response = base.SendRequestResponse("RegisterDS", DSInfo);
            return ((Agilent.IntelligentServices.Xml.DataSourceConfiguration.DataSourceConfigurationGatewayInfo)(response.GetBodyObject(typeof(Agilent.IntelligentServices.Xml.DataSourceConfiguration.DataSourceConfigurationGatewayInfo), this.SoapServiceAttribute.TargetNamespace)));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRegisterDS(DSInfo DSInfo, System.AsyncCallback callback, object asyncState) {
            return base.BeginSendRequestResponse("RegisterDS", DSInfo, callback, asyncState);
        }
        
        /// <remarks/>
        public Agilent.IntelligentServices.Xml.DataSourceConfiguration.DataSourceConfigurationGatewayInfo EndRegisterDS(System.IAsyncResult asyncResult) {
            SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
            return ((Agilent.IntelligentServices.Xml.DataSourceConfiguration.DataSourceConfigurationGatewayInfo)(response.GetBodyObject(typeof(Agilent.IntelligentServices.Xml.DataSourceConfiguration.DataSourceConfigurationGatewayInfo), this.SoapServiceAttribute.TargetNamespace)));
        }

        private AsyncCallback RegisterDSAsyncCallback;
        /// <remarks/>
        public void RegisterDSAsync(DSInfo DSInfo) {
            this.RegisterDSAsync(DSInfo, null);
        }

        /// <remarks/>
        public void RegisterDSAsync(DSInfo DSInfo, object userState) {
            if ((this.RegisterDSAsyncCallback == null)) {
                this.RegisterDSAsyncCallback = new AsyncCallback(this.OnRegisterDSOperationCompleted);
            }
            base.BeginSendRequestResponse("RegisterDS", DSInfo, this.RegisterDSAsyncCallback, userState);
        }

        private void OnRegisterDSOperationCompleted(IAsyncResult asyncResult) {
            if ((this.RegisterDSCompleted != null)) {
                if ((asyncResult.IsCompleted == true)) {
                    object[] results;
                    Exception exceptionResult;
                    results = new object[1];
                    exceptionResult = null;
                    try {
                        SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
                        results[0] = ((Agilent.IntelligentServices.Xml.DataSourceConfiguration.DataSourceConfigurationGatewayInfo)(response.GetBodyObject(typeof(Agilent.IntelligentServices.Xml.DataSourceConfiguration.DataSourceConfigurationGatewayInfo), this.SoapServiceAttribute.TargetNamespace)));
                    }
                    catch (Exception e) {
                        exceptionResult = e;
                    }
                    this.RegisterDSCompleted(this, new RegisterDSCompletedEventArgs(results, exceptionResult, false, asyncResult.AsyncState));
                }
            }
        }

        /// <remarks/>
        [Microsoft.Web.Services3.Messaging.SoapMethodAttribute("GetDiscoveredDS", ResponseAction="GetDiscoveredDSResponse")]
        [return: System.Xml.Serialization.XmlArrayAttribute("ArrayOfDSInfo", Namespace="http://www.agilent.com/", IsNullable=true)]
        public DSInfo[] GetDiscoveredDS() {
            SoapEnvelope response = base.SendRequestResponse("GetDiscoveredDS", new SoapEnvelope());
            return ((DSInfo[])(response.GetBodyObject(typeof(DSInfo[]), this.SoapServiceAttribute.TargetNamespace)));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDiscoveredDS(System.AsyncCallback callback, object asyncState) {
            return base.BeginSendRequestResponse("GetDiscoveredDS", new SoapEnvelope(), callback, asyncState);
        }
        
        /// <remarks/>
        public DSInfo[] EndGetDiscoveredDS(System.IAsyncResult asyncResult) {
            SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
            return ((DSInfo[])(response.GetBodyObject(typeof(DSInfo[]), this.SoapServiceAttribute.TargetNamespace)));
        }

        private AsyncCallback GetDiscoveredDSAsyncCallback;
        /// <remarks/>
        public void GetDiscoveredDSAsync() {
            this.GetDiscoveredDSAsync(null);
        }

        /// <remarks/>
        public void GetDiscoveredDSAsync(object userState) {
            if ((this.GetDiscoveredDSAsyncCallback == null)) {
                this.GetDiscoveredDSAsyncCallback = new AsyncCallback(this.OnGetDiscoveredDSOperationCompleted);
            }
            base.BeginSendRequestResponse("GetDiscoveredDS", new SoapEnvelope(), this.GetDiscoveredDSAsyncCallback, userState);
        }

        private void OnGetDiscoveredDSOperationCompleted(IAsyncResult asyncResult) {
            if ((this.GetDiscoveredDSCompleted != null)) {
                if ((asyncResult.IsCompleted == true)) {
                    object[] results;
                    Exception exceptionResult;
                    results = new object[1];
                    exceptionResult = null;
                    try {
                        SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
                        results[0] = ((DSInfo[])(response.GetBodyObject(typeof(DSInfo[]), this.SoapServiceAttribute.TargetNamespace)));
                    }
                    catch (Exception e) {
                        exceptionResult = e;
                    }
                    this.GetDiscoveredDSCompleted(this, new GetDiscoveredDSCompletedEventArgs(results, exceptionResult, false, asyncResult.AsyncState));
                }
            }
        }

        /// <remarks/>
        [Microsoft.Web.Services3.Messaging.SoapMethodAttribute("LookupDS", ResponseAction="LookupDSResponse")]
        [return: System.Xml.Serialization.XmlElementAttribute("DSInfo", Namespace="http://www.agilent.com/", IsNullable=true)]
        public DSInfo LookupDS(string @string) {
            SoapEnvelope response = base.SendRequestResponse("LookupDS", @string);
            return ((DSInfo)(response.GetBodyObject(typeof(DSInfo), this.SoapServiceAttribute.TargetNamespace)));
        }

        /// <remarks/>
        public System.IAsyncResult BeginLookupDS(string @string, System.AsyncCallback callback, object asyncState) {
            return base.BeginSendRequestResponse("LookupDS", @string, callback, asyncState);
        }
        
        /// <remarks/>
        public DSInfo EndLookupDS(System.IAsyncResult asyncResult) {
            SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
            return ((DSInfo)(response.GetBodyObject(typeof(DSInfo), this.SoapServiceAttribute.TargetNamespace)));
        }

        private AsyncCallback LookupDSAsyncCallback;
        /// <remarks/>
        public void LookupDSAsync(string @string) {
            this.LookupDSAsync(@string, null);
        }

        /// <remarks/>
        public void LookupDSAsync(string @string, object userState) {
            if ((this.LookupDSAsyncCallback == null)) {
                this.LookupDSAsyncCallback = new AsyncCallback(this.OnLookupDSOperationCompleted);
            }
            base.BeginSendRequestResponse("LookupDS", @string, this.LookupDSAsyncCallback, userState);
        }

        private void OnLookupDSOperationCompleted(IAsyncResult asyncResult) {
            if ((this.LookupDSCompleted != null)) {
                if ((asyncResult.IsCompleted == true)) {
                    object[] results;
                    Exception exceptionResult;
                    results = new object[1];
                    exceptionResult = null;
                    try {
                        SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
                        results[0] = ((DSInfo)(response.GetBodyObject(typeof(DSInfo), this.SoapServiceAttribute.TargetNamespace)));
                    }
                    catch (Exception e) {
                        exceptionResult = e;
                    }
                    this.LookupDSCompleted(this, new LookupDSCompletedEventArgs(results, exceptionResult, false, asyncResult.AsyncState));
                }
            }
        }

        /// <remarks/>
        [Microsoft.Web.Services3.Messaging.SoapMethodAttribute("BroadcastNow", ResponseAction="BroadcastNowResponse")]
        [return: System.Xml.Serialization.XmlElementAttribute("boolean", Namespace="http://www.agilent.com/")]
        public bool BroadcastNow() {
            SoapEnvelope response = base.SendRequestResponse("BroadcastNow", new SoapEnvelope());
            return ((bool)(response.GetBodyObject(typeof(bool), this.SoapServiceAttribute.TargetNamespace)));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBroadcastNow(System.AsyncCallback callback, object asyncState) {
            return base.BeginSendRequestResponse("BroadcastNow", new SoapEnvelope(), callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndBroadcastNow(System.IAsyncResult asyncResult) {
            SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
            return ((bool)(response.GetBodyObject(typeof(bool), this.SoapServiceAttribute.TargetNamespace)));
        }

        private AsyncCallback BroadcastNowAsyncCallback;
        /// <remarks/>
        public void BroadcastNowAsync() {
            this.BroadcastNowAsync(null);
        }

        /// <remarks/>
        public void BroadcastNowAsync(object userState) {
            if ((this.BroadcastNowAsyncCallback == null)) {
                this.BroadcastNowAsyncCallback = new AsyncCallback(this.OnBroadcastNowOperationCompleted);
            }
            base.BeginSendRequestResponse("BroadcastNow", new SoapEnvelope(), this.BroadcastNowAsyncCallback, userState);
        }

        private void OnBroadcastNowOperationCompleted(IAsyncResult asyncResult) {
            if ((this.BroadcastNowCompleted != null)) {
                if ((asyncResult.IsCompleted == true)) {
                    object[] results;
                    Exception exceptionResult;
                    results = new object[1];
                    exceptionResult = null;
                    try {
                        SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
                        results[0] = ((bool)(response.GetBodyObject(typeof(bool), this.SoapServiceAttribute.TargetNamespace)));
                    }
                    catch (Exception e) {
                        exceptionResult = e;
                    }
                    this.BroadcastNowCompleted(this, new BroadcastNowCompletedEventArgs(results, exceptionResult, false, asyncResult.AsyncState));
                }
            }
        }
        
        /// <remarks/>
        [Microsoft.Web.Services3.Messaging.SoapMethodAttribute("TestScriptsOnDataSource", ResponseAction="TestScriptsOnDataSourceResponse")]
        [return: System.Xml.Serialization.XmlElementAttribute("TestResult", Namespace="http://www.agilent.com/", IsNullable=true)]
        public TestResult TestScriptsOnDataSource(DataSourceSettings DataSourceSettings) {
            SoapEnvelope response = base.SendRequestResponse("TestScriptsOnDataSource", DataSourceSettings);
            return ((TestResult)(response.GetBodyObject(typeof(TestResult), this.SoapServiceAttribute.TargetNamespace)));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTestScriptsOnDataSource(DataSourceSettings DataSourceSettings, System.AsyncCallback callback, object asyncState) {
            return base.BeginSendRequestResponse("TestScriptsOnDataSource", DataSourceSettings, callback, asyncState);
        }
        
        /// <remarks/>
        public TestResult EndTestScriptsOnDataSource(System.IAsyncResult asyncResult) {
            SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
            return ((TestResult)(response.GetBodyObject(typeof(TestResult), this.SoapServiceAttribute.TargetNamespace)));
        }

        private AsyncCallback TestScriptsOnDataSourceAsyncCallback;
        /// <remarks/>
        public void TestScriptsOnDataSourceAsync(DataSourceSettings DataSourceSettings) {
            this.TestScriptsOnDataSourceAsync(DataSourceSettings, null);
        }

        /// <remarks/>
        public void TestScriptsOnDataSourceAsync(DataSourceSettings DataSourceSettings, object userState) {
            if ((this.TestScriptsOnDataSourceAsyncCallback == null)) {
                this.TestScriptsOnDataSourceAsyncCallback = new AsyncCallback(this.OnTestScriptsOnDataSourceOperationCompleted);
            }
            base.BeginSendRequestResponse("TestScriptsOnDataSource", DataSourceSettings, this.TestScriptsOnDataSourceAsyncCallback, userState);
        }

        private void OnTestScriptsOnDataSourceOperationCompleted(IAsyncResult asyncResult) {
            if ((this.TestScriptsOnDataSourceCompleted != null)) {
                if ((asyncResult.IsCompleted == true)) {
                    object[] results;
                    Exception exceptionResult;
                    results = new object[1];
                    exceptionResult = null;
                    try {
                        SoapEnvelope response = base.EndSendRequestResponse(asyncResult);
                        results[0] = ((TestResult)(response.GetBodyObject(typeof(TestResult), this.SoapServiceAttribute.TargetNamespace)));
                    }
                    catch (Exception e) {
                        exceptionResult = e;
                    }
                    this.TestScriptsOnDataSourceCompleted(this, new TestScriptsOnDataSourceCompletedEventArgs(results, exceptionResult, false, asyncResult.AsyncState));
                }
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WseWsdl3", "3.0.5305.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/")]
    [System.SerializableAttribute()]
    public class DataSourceSettings {
        
        private string dataSourceIdentifierField;
        
        private int portNumberField;
        
        /// <remarks/>
        public string DataSourceIdentifier {
            get {
                return this.dataSourceIdentifierField;
            }
            set {
                this.dataSourceIdentifierField = value;
            }
        }
        
        /// <remarks/>
        public int PortNumber {
            get {
                return this.portNumberField;
            }
            set {
                this.portNumberField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WseWsdl3", "3.0.5305.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/")]
    [System.SerializableAttribute()]
    public class TestResult {
        
        private bool testPassedField;
        
        private string detailsField;
        
        private string exceptionMessageField;
        
        private bool exceptionSeenField;
        
        /// <remarks/>
        public bool TestPassed {
            get {
                return this.testPassedField;
            }
            set {
                this.testPassedField = value;
            }
        }
        
        /// <remarks/>
        public string Details {
            get {
                return this.detailsField;
            }
            set {
                this.detailsField = value;
            }
        }
        
        /// <remarks/>
        public string ExceptionMessage {
            get {
                return this.exceptionMessageField;
            }
            set {
                this.exceptionMessageField = value;
            }
        }
        
        /// <remarks/>
        public bool ExceptionSeen {
            get {
                return this.exceptionSeenField;
            }
            set {
                this.exceptionSeenField = value;
            }
        }
    }
}

#pragma warning restore 1591
