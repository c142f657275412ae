using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  public interface IMetadataTypeMemberLite : IMetadataEntityLite
  {
    [NotNull] IMetadataTypeLite OwnerType { get; }

    bool IsStatic { get; }

    /// <summary>The custom attributes put on the member.</summary>
    [NotNull] IMetadataCustomAttributeLite[] CustomAttributes { get; }

    /// <summary>The type that declares the member.</summary>
    [NotNull] IMetadataTypeLite DeclaringType => OwnerType;
  }
}
