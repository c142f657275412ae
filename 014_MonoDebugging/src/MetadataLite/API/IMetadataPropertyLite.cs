using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  public interface IMetadataPropertyLite : IMetadataTypeMemberLite
  {
    [NotNull] IMetadataTypeLite Type { get; }

    [CanBeNull] IMetadataMethodLite Getter { get; }

    [CanBeNull] IMetadataMethodLite Setter { get; }
  }
}
