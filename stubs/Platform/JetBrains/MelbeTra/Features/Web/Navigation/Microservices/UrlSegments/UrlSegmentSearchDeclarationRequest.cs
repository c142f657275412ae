// Stand-in for the vendor platform's UrlSegmentSearchDeclarationRequest: the search of the declarations of
// an endpoint's path.
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;

namespace JetBrains.MelbeTra.Features.Web.Navigation.Microservices.UrlSegments
{
  public class UrlSegmentSearchDeclarationRequest : SearchDeclarationsRequest
  {
    public UrlSegmentSearchDeclarationRequest(DeclaredElementTypeUsageInfo declaredElementInfo) : base(declaredElementInfo) { }
  }
}
