namespace Agilent.IntelligentServices.Xml.DataSourceConfiguration
{
    /// <summary>
    /// The gateway's answer to a data source that registers itself (AutoDiscoverySoap.RegisterDS).
    /// The proxy only reads it back from the response; it carries no member the code uses.
    /// </summary>
    [System.Serializable]
    public class DataSourceConfigurationGatewayInfo
    {
    }
}
