// Stand-in for the vendor platform's ExactUrlPathSegment: a path segment of a fixed text (compared
// without case, as URLs' paths are routed).
using System;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths
{
  public sealed class ExactUrlPathSegment : UrlPathSegment
  {
    public ExactUrlPathSegment(string value) { Value = value; }
    public string Value { get; }

    public override bool Matches(UrlPathSegment other, UrlPathMatchingMode mode) => other switch
    {
      ExactUrlPathSegment exact => string.Equals(Value, exact.Value, StringComparison.OrdinalIgnoreCase),
      VariableUrlPathSegment or UnknownUrlPathSegment => mode == UrlPathMatchingMode.Relaxed,
      _ => false
    };

    public override bool Equals(object obj) => obj is ExactUrlPathSegment other && string.Equals(Value, other.Value, StringComparison.OrdinalIgnoreCase);
    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
    public override string ToString() => Value;
  }
}
