// Stand-in for the vendor platform's IUrlSegmentDeclaredElement: a web endpoint's path as an element of
// the code, whose usages can be found.
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.DeclaredElements
{
  public interface IUrlSegmentDeclaredElement : IDeclaredElement
  {
    UrlPath Path { get; }
  }
}
