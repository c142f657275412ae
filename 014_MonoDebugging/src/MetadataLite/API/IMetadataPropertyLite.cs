using JetBrains.Metadata.Access;
using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  public interface IMetadataPropertyLite : IMetadataTypeMemberLite
  {
    [NotNull] IMetadataTypeLite Type { get; }

    [CanBeNull] IMetadataMethodLite Getter { get; }

    [CanBeNull] IMetadataMethodLite Setter { get; }

    /// <summary>The property's type with the generic arguments of its owner type put in.</summary>
    [NotNull] IMetadataTypeLite SubstitutedType => Type;

    uint MetadataToken { get; }
  }
}
