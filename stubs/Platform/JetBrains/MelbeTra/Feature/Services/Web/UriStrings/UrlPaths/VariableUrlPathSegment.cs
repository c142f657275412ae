// Stand-in for the vendor platform's VariableUrlPathSegment: a path segment that a route's variable fills.

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths
{
  public sealed class VariableUrlPathSegment : UrlPathSegment
  {
    public VariableUrlPathSegment(string variableName) { VariableName = variableName; }
    public string VariableName { get; }

    /// <summary>A route's variable takes any one segment of a request.</summary>
    public override bool Matches(UrlPathSegment other, UrlPathMatchingMode mode) => other is not EmptyUrlPathSegment;

    public override bool Equals(object obj) => obj is VariableUrlPathSegment other && VariableName == other.VariableName;
    public override int GetHashCode() => VariableName.GetHashCode();
    public override string ToString() => "{" + VariableName + "}";
  }
}
