// Stand-in for the vendor platform's UrlPath: a web endpoint's path, segment by segment, and how a
// requested path matches it.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths
{
  public sealed class UrlPath
  {
    private readonly List<UrlPathSegment> mySegments;

    public UrlPath() : this(new List<UrlPathSegment>()) { }
    private UrlPath(List<UrlPathSegment> segments) { mySegments = segments; }

    public IReadOnlyList<UrlPathSegment> PathSegments => mySegments;

    public UrlPath WithSegments(IEnumerable<UrlPathSegment> segments) => new UrlPath(mySegments.Concat(segments).ToList());
    public UrlPath AddSegment(UrlPathSegment segment) => WithSegments(new[] { segment });

    /// <summary>Whether this path (of a route) matches the requested path, segment by segment.</summary>
    public bool Matches(UrlPath other, UrlPathMatchingMode mode = UrlPathMatchingMode.Strict) =>
      mySegments.Count == other.mySegments.Count && HasPrefix(other, mode);

    /// <summary>Whether the requested path matches the start of this path.</summary>
    public bool HasPrefix(UrlPath prefix, UrlPathMatchingMode mode = UrlPathMatchingMode.Strict) =>
      prefix.mySegments.Count <= mySegments.Count &&
      prefix.mySegments.Select((segment, i) => mySegments[i].Matches(segment, mode)).All(x => x);

    public override bool Equals(object obj) => obj is UrlPath other && mySegments.SequenceEqual(other.mySegments);
    public override int GetHashCode() => mySegments.Aggregate(17, (hash, s) => hash * 31 + s.GetHashCode());
    public override string ToString() => string.Join("/", mySegments);
  }
}
