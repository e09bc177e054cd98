// Stand-in for System.Management (WMI client API of the .NET Framework). Mono's System.Management throws
// NotImplementedException for every call, and WMI itself is a Windows host service; these classes keep the
// framework's names and answer from the host description file read by HostDescription (see wmi-host.xml).
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    /// <summary>Credentials of a connection; checked only for remote machines.</summary>
    public class ConnectionOptions
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    /// <summary>Options of a class lookup (none are read).</summary>
    public class ObjectGetOptions
    {
    }

    /// <summary>Options of a method call (none are read).</summary>
    public class InvokeMethodOptions
    {
    }

    /// <summary>WMI error: unknown property, method or malformed query.</summary>
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    /// <summary>A WMI path "\\server\namespace[:class]"; without "\\server" the local machine.</summary>
    public class ManagementPath
    {
        private string m_path;

        public ManagementPath(string path)
        {
            m_path = path ?? string.Empty;
        }

        public string Path { get { return m_path; } }

        public string Server
        {
            get
            {
                string p = m_path.Replace('/', '\\');
                if (!p.StartsWith(@"\\")) return ".";
                int end = p.IndexOf('\\', 2);
                return end < 0 ? p.Substring(2) : p.Substring(2, end - 2);
            }
        }

        public string NamespacePath
        {
            get
            {
                string p = m_path.Replace('/', '\\');
                if (p.StartsWith(@"\\"))
                {
                    int end = p.IndexOf('\\', 2);
                    p = end < 0 ? string.Empty : p.Substring(end + 1);
                }
                int colon = p.IndexOf(':');
                return colon < 0 ? p : p.Substring(0, colon);
            }
        }

        public string ClassName
        {
            get
            {
                int colon = m_path.IndexOf(':');
                return colon < 0 ? string.Empty : m_path.Substring(colon + 1);
            }
        }

        public override string ToString()
        {
            return m_path;
        }
    }

    /// <summary>A namespace on a machine; Connect checks that the machine is described and, when remote,
    /// that the credentials are the host's.</summary>
    public class ManagementScope
    {
        public ManagementScope(string path, ConnectionOptions options) : this(new ManagementPath(path), options) { }

        public ManagementScope(ManagementPath path, ConnectionOptions options)
        {
            Path = path;
            Options = options ?? new ConnectionOptions();
        }

        public ManagementPath Path { get; set; }
        public ConnectionOptions Options { get; set; }
        public bool IsConnected { get; private set; }

        public void Connect()
        {
            HostDescription.Connect(Path.Server, Options);
            IsConnected = true;
        }
    }

    /// <summary>A WQL query text.</summary>
    public class ObjectQuery
    {
        public ObjectQuery(string query)
        {
            QueryString = query;
        }

        public string QueryString { get; set; }
    }

    /// <summary>Runs a WQL query against the scope's machine and namespace.</summary>
    public class ManagementObjectSearcher
    {
        private ManagementScope m_scope;
        private ObjectQuery m_query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            m_scope = scope;
            m_query = query;
        }

        public ManagementObjectCollection Get()
        {
            if (!m_scope.IsConnected) m_scope.Connect();
            return new ManagementObjectCollection(HostDescription.Query(m_scope.Path.Server, m_scope.Path.NamespacePath, m_query.QueryString));
        }
    }

    /// <summary>The instances a query returned.</summary>
    public class ManagementObjectCollection : ICollection, IEnumerable, IDisposable
    {
        private List<ManagementBaseObject> m_items;

        internal ManagementObjectCollection(List<ManagementBaseObject> items)
        {
            m_items = items;
        }

        public int Count { get { return m_items.Count; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }

        public void CopyTo(Array array, int index)
        {
            ((ICollection)m_items).CopyTo(array, index);
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(m_items.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose() { }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private List<ManagementBaseObject>.Enumerator m_inner;

            internal ManagementObjectEnumerator(List<ManagementBaseObject>.Enumerator inner)
            {
                m_inner = inner;
            }

            public ManagementBaseObject Current { get { return m_inner.Current; } }
            object IEnumerator.Current { get { return m_inner.Current; } }
            public bool MoveNext() { return m_inner.MoveNext(); }
            public void Reset() { throw new NotSupportedException(); }
            public void Dispose() { }
        }
    }

    /// <summary>An instance or parameter set: named properties; an unknown name is "Not found".</summary>
    public class ManagementBaseObject
    {
        private Dictionary<string, object> m_values;

        internal ManagementBaseObject(Dictionary<string, object> values)
        {
            m_values = values;
        }

        public object this[string propertyName]
        {
            get { return GetPropertyValue(propertyName); }
            set
            {
                if (propertyName == null || !m_values.ContainsKey(propertyName)) throw new ManagementException("Not found");
                m_values[propertyName] = value;
            }
        }

        public PropertyDataCollection Properties { get { return new PropertyDataCollection(this); } }

        public object GetPropertyValue(string propertyName)
        {
            object value;
            if (propertyName == null || !m_values.TryGetValue(propertyName, out value)) throw new ManagementException("Not found");
            return value;
        }
    }

    /// <summary>A class instance.</summary>
    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(Dictionary<string, object> values) : base(values) { }
    }

    /// <summary>A class; only StdRegProv has methods here (EnumKey, EnumValues, GetStringValue, GetDWORDValue on
    /// the registry).</summary>
    public class ManagementClass : ManagementObject
    {
        private ManagementScope m_scope;
        private ManagementPath m_path;

        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
            : base(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase))
        {
            m_scope = scope;
            m_path = path;
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            return new ManagementBaseObject(HostDescription.StdRegProvParameters(m_path.ClassName, methodName));
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            if (!m_scope.IsConnected) m_scope.Connect();
            return new ManagementBaseObject(HostDescription.InvokeStdRegProv(m_path.ClassName, methodName, inParameters));
        }
    }

    /// <summary>The properties of an object by name.</summary>
    public class PropertyDataCollection
    {
        private ManagementBaseObject m_owner;

        internal PropertyDataCollection(ManagementBaseObject owner)
        {
            m_owner = owner;
        }

        public PropertyData this[string propertyName]
        {
            get { return new PropertyData(propertyName, m_owner.GetPropertyValue(propertyName)); }
        }
    }

    /// <summary>One property: name and value.</summary>
    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }
}
