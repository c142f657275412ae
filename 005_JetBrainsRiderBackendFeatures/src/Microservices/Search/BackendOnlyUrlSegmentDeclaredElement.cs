/*
 * Subclasses the URL segment declared element without adding members; the endpoint finder creates
 * one for each requested path and passes it to reference search.
 */
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.DeclaredElements;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Microservices.Search
{
  public class BackendOnlyUrlSegmentDeclaredElement : UrlSegmentDeclaredElement
  {
    public BackendOnlyUrlSegmentDeclaredElement(IPsiServices psiServices, UrlPath path) : base(psiServices, path)
    {
    }
  }
}
