// Stand-in for the vendor platform's UnknownUrlPathSegment: a path segment whose text is not known.

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths
{
  public sealed class UnknownUrlPathSegment : UrlPathSegment
  {
    public static readonly UnknownUrlPathSegment Instance = new UnknownUrlPathSegment();

    public override bool Matches(UrlPathSegment other, UrlPathMatchingMode mode) => mode == UrlPathMatchingMode.Relaxed;
    public override string ToString() => "?";
  }
}
