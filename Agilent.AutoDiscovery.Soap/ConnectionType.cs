namespace Agilent.AutoDiscovery.Soap
{
    /// <summary>
    /// What the Value of a Connection holds: the names a data source is known by (DSInfo).
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.agilent.com/")]
    public enum ConnectionType
    {
        /// <summary>An IP address.</summary>
        IPAddress,
        /// <summary>A DNS name.</summary>
        DNSName,
        /// <summary>A host name.</summary>
        HostName
    }
}
