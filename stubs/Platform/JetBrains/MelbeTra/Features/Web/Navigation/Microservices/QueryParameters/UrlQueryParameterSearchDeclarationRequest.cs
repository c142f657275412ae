// Stand-in for the vendor platform's UrlQueryParameterSearchDeclarationRequest: the search of the declarations of
// a query parameter of an endpoint's path.
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;

namespace JetBrains.MelbeTra.Features.Web.Navigation.Microservices.QueryParameters
{
  public class UrlQueryParameterSearchDeclarationRequest : SearchDeclarationsRequest
  {
    public UrlQueryParameterSearchDeclarationRequest(DeclaredElementTypeUsageInfo declaredElementInfo) : base(declaredElementInfo) { }
  }
}
