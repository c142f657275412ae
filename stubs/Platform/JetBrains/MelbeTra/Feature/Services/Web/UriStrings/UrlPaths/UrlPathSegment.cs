// Stand-in for the vendor platform's UrlPathSegment: one segment of a web endpoint's path.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths
{
  public abstract class UrlPathSegment
  {
    /// <summary>One segment of the given ones: none is empty, one is itself, more are a composite.</summary>
    public static UrlPathSegment FromSegments(IList<UrlPathSegment> segments) =>
      segments.Count == 0 ? EmptyUrlPathSegment.Instance : segments.Count == 1 ? segments[0] : new CompositeUrlPathSegment(segments);

    /// <summary>Whether this segment (of a route) matches the segment of a requested path.</summary>
    public abstract bool Matches(UrlPathSegment other, UrlPathMatchingMode mode);
  }
}
