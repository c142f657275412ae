using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  public interface IMetadataTypeMemberLite : IMetadataEntityLite
  {
    [NotNull] IMetadataTypeLite OwnerType { get; }

    bool IsStatic { get; }
  }
}
