// Stand-in for the vendor platform's UrlSegmentDeclarationSearch: the navigation's search of the declarations
// of the element of a data context.
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.DeclaredElements;
using JetBrains.MelbeTra.Psi.DataContext;

namespace JetBrains.MelbeTra.Features.Web.Navigation.Microservices.UrlSegments
{
  public class UrlSegmentDeclarationSearch : IContextSearchProvider
  {
    /// <summary>The search of the declarations of the context's element, when it is an endpoint's path, else null.</summary>
    [CanBeNull]
    public SearchDeclarationsRequest CreateRequest(IDataContext dataContext)
    {
      var element = dataContext.GetData(PsiDataConstants.DECLARED_ELEMENTS)?.OfType<IUrlSegmentDeclaredElement>().FirstOrDefault();
      if (element == null) return null;
      var info = new DeclaredElementTypeUsageInfo(element);
      return CreateSearchRequest(dataContext, info, info);
    }

    protected virtual SearchDeclarationsRequest CreateSearchRequest(IDataContext dataContext, DeclaredElementTypeUsageInfo element,
      DeclaredElementTypeUsageInfo initialTarget) => new UrlSegmentSearchDeclarationRequest(initialTarget);
  }
}
