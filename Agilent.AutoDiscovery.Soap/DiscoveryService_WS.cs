namespace Agilent.AutoDiscovery.Soap {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using Microsoft.Web.Services3;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WseWsdl3", "3.0.5305.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/")]
    [Serializable()]
    public partial class DSInfo {
        
        private string nameField;
        
        private string dNSNameField;

        private string hostNameField;
        
        private System.DateTime lastContactTimeField;
        
        private Connection[] connectionsField;
        
        private bool isConnectedField;
        
        private int gwContactIntervalInMinutes;

        private bool stickToSingleGateway = false;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string DNSName {
            get {
                return this.dNSNameField;
            }
            set {
                this.dNSNameField = value;
            }
        }
        
        /// <remarks/>
        public string HostName {
            get {
                return this.hostNameField;
            }
            set {
                this.hostNameField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime LastContactTime {
            get {
                return this.lastContactTimeField;
            }
            set {
                this.lastContactTimeField = value;
            }
        }
        
        /// <remarks/>
        public Connection[] Connections {
            get {
                return this.connectionsField;
            }
            set {
                this.connectionsField = value;
            }
        }
        
        /// <remarks/>
        public bool IsConnected {
            get {
                return this.isConnectedField;
            }
            set {
                this.isConnectedField = value;
            }
        }

        /// <remarks/>
        public int GatewayContactInterval {
            get {
                return this.gwContactIntervalInMinutes;
            }
            set {
                this.gwContactIntervalInMinutes = value;
            }
        }

        /// <remarks/>
        public bool StickToSingleGateway {
            get {
                return this.stickToSingleGateway;
            }
            set {
                this.stickToSingleGateway = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WseWsdl3", "3.0.5305.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/")]
    [Serializable()]
    public partial class Connection {
        
        private string valueField;
        
        private int portField;
        
        private Agilent.AutoDiscovery.Soap.ConnectionType typeField;
        
        private bool succeededField;
        
        /// <remarks/>
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <remarks/>
        public int Port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }
        
        /// <remarks/>
        public Agilent.AutoDiscovery.Soap.ConnectionType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public bool Succeeded {
            get {
                return this.succeededField;
            }
            set {
                this.succeededField = value;
            }
        }
    }
}
