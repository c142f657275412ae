// Stand-in for the vendor platform's IEndpointQueryParameter: a query parameter of an endpoint and where
// it is declared.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider
{
  public interface IEndpointQueryParameter
  {
    string Name { get; }
    DocumentRange? NavigationRange { get; }
  }
}
