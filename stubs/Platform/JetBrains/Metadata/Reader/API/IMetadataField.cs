// Stand-in for the vendor platform's metadata reader: a field definition.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataField : IMetadataTypeMember
  {
    IMetadataType Type { get; }

    bool IsStatic { get; }

    bool IsLiteral { get; }

    bool IsInitOnly { get; }

    bool IsPublic { get; }

    /// <summary>The value of a constant field, else null.</summary>
    object ConstantValue { get; }
  }
}
