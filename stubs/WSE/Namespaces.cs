// Stand-in for Microsoft.Web.Services3 (WSE 3.0): the namespaces its callers import.
// Microsoft.Web.Services3 and .Messaging hold the types in SoapEnvelope.cs and SoapClient.cs.
namespace Microsoft.Web.Services3.Design
{
    /// <summary>
    /// Keeps the Design namespace in the assembly: the callers import it but use none of its types
    /// (a namespace with no type in it does not exist for a using directive).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
