// Stand-in for the vendor platform's metadata type helpers.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Utils
{
  public static class MetadataTypeUtils
  {
    /// <summary>Whether the type is System.Void (the result type of a method that gives none).</summary>
    public static bool IsVoid(this IMetadataType type) => type is IMetadataClassType { Type.FullyQualifiedName: "System.Void" };
  }
}
