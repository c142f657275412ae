using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  public static class MetadataPropertyLiteEx
  {
    /// <summary>An indexer is a property whose getter takes arguments.</summary>
    public static bool IsIndexer([NotNull] this IMetadataPropertyLite property) => property.Getter?.Parameters.Length > 0;
  }
}
