using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  public interface IMetadataFieldLite : IMetadataTypeMemberLite
  {
    [NotNull] IMetadataTypeLite Type { get; }

    bool IsLiteral { get; }

    uint MetadataToken { get; }

    bool IsPublic { get; }
  }
}
