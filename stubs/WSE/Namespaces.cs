// Stand-in for Microsoft.Web.Services3 (WSE 3.0): the namespaces its callers import.
namespace Microsoft.Web.Services3 { }
namespace Microsoft.Web.Services3.Design { }
namespace Microsoft.Web.Services3.Messaging { }
