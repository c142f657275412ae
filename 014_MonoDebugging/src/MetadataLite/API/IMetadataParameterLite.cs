/*
 * A parameter as seen through the lite metadata API; its type is never null.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  public interface IMetadataParameterLite : IMetadataEntityLite
  {
    [NotNull] IMetadataTypeLite Type { get; }
  }
}
