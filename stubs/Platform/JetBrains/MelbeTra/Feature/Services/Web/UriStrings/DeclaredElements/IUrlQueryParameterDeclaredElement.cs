// Stand-in for the vendor platform's IUrlQueryParameterDeclaredElement: a query parameter of a web
// endpoint's path as an element of the code (its ShortName is the parameter's name).
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.DeclaredElements
{
  public interface IUrlQueryParameterDeclaredElement : IDeclaredElement
  {
    UrlPath Path { get; }
  }
}
