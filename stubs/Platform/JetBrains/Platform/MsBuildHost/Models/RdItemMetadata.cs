// Stand-in for the vendor platform's RdItemMetadata: a metadata value of an MSBuild item, as
// written (unevaluated); IsList where it holds a list.
namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed record RdItemMetadata(string Name, string UnevaluatedValue, bool IsList = false)
  {
    /// <summary>The shape that names the value Value and tells whether the metadata is a well-known one of MSBuild's.</summary>
    public RdItemMetadata(string Name, string Value, bool? Well_Known) : this(Name, Value) { }
  }
}
