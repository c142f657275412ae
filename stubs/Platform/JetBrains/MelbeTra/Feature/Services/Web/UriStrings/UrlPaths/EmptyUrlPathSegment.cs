// Stand-in for the vendor platform's EmptyUrlPathSegment: a path segment of no text.

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths
{
  public sealed class EmptyUrlPathSegment : UrlPathSegment
  {
    public static readonly EmptyUrlPathSegment Instance = new EmptyUrlPathSegment();

    public override bool Matches(UrlPathSegment other, UrlPathMatchingMode mode) => other is EmptyUrlPathSegment;
    public override string ToString() => "";
  }
}
