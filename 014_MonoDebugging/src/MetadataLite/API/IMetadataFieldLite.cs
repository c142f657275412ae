using JetBrains.Metadata.Access;
using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  public interface IMetadataFieldLite : IMetadataTypeMemberLite
  {
    [NotNull] IMetadataTypeLite Type { get; }

    bool IsLiteral { get; }

    /// <summary>The value of a constant (literal) field; null for other fields.</summary>
    [CanBeNull] object ConstantValue { get; }

    /// <summary>The value of a constant (literal) field.</summary>
    [CanBeNull] object GetLiteralValue() => ConstantValue;

    uint MetadataToken { get; }

    bool IsPublic { get; }
  }
}
