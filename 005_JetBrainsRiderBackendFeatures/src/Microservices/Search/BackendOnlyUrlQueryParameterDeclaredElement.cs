/*
 * Subclasses the URL query parameter declared element without adding members, giving a separate
 * type that the endpoint finder builds for each requested path and parameter name.
 */
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.DeclaredElements;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Microservices.Search
{
  public class BackendOnlyUrlQueryParameterDeclaredElement : UrlQueryParameterDeclaredElement
  {
    public BackendOnlyUrlQueryParameterDeclaredElement(IPsiServices psiServices, UrlPath path,
      string parameterName) : base(psiServices, path, parameterName)
    {
    }
  }
}
