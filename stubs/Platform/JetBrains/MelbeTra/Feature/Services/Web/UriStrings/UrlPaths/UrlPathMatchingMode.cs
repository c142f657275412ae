// Stand-in for the vendor platform's UrlPathMatchingMode: whether a segment of unknown text matches
// every segment (relaxed) or none (strict).

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths
{
  public enum UrlPathMatchingMode
  {
    Strict,
    Relaxed
  }
}
