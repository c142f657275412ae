// Stand-in for the vendor platform's CompositeUrlPathSegment: one path segment made of several, such as
// "v{version}".
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths
{
  public sealed class CompositeUrlPathSegment : UrlPathSegment
  {
    public CompositeUrlPathSegment(IList<UrlPathSegment> segments) { Segments = segments.ToList(); }
    public IReadOnlyList<UrlPathSegment> Segments { get; }

    /// <summary>Matches the text of a request's exact segment when its parts match in order: exact parts
    /// as text, variables as any text between them (or relaxed, when the other side is not exact).</summary>
    public override bool Matches(UrlPathSegment other, UrlPathMatchingMode mode)
    {
      if (other is not ExactUrlPathSegment exact) return mode == UrlPathMatchingMode.Relaxed && other is not EmptyUrlPathSegment;
      return MatchFrom(exact.Value, 0, 0);
    }

    private bool MatchFrom(string text, int position, int index)
    {
      if (index == Segments.Count) return position == text.Length;
      switch (Segments[index])
      {
        case ExactUrlPathSegment part:
          return string.Compare(text, position, part.Value, 0, part.Value.Length, StringComparison.OrdinalIgnoreCase) == 0
                 && position + part.Value.Length <= text.Length && MatchFrom(text, position + part.Value.Length, index + 1);
        case EmptyUrlPathSegment:
          return MatchFrom(text, position, index + 1);
        default:
          for (var end = text.Length; end > position; end--)
            if (MatchFrom(text, end, index + 1)) return true;
          return false;
      }
    }

    public override bool Equals(object obj) => obj is CompositeUrlPathSegment other && Segments.SequenceEqual(other.Segments);
    public override int GetHashCode() => Segments.Count;
    public override string ToString() => string.Concat(Segments);
  }
}
