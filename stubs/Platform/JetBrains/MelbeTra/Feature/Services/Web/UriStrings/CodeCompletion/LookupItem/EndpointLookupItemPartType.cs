// Stand-in for the vendor platform's EndpointLookupItemPartType: whether a part of a completed URL is a
// name or a route's variable.

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion.LookupItem
{
  public enum EndpointLookupItemPartType
  {
    Name,
    UrlPath
  }
}
