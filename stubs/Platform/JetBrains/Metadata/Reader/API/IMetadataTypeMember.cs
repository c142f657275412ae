// Stand-in for the vendor platform's metadata reader: a member of a type (nested types included).
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataTypeMember : IMetadataEntity
  {
    string Name { get; }

    /// <summary>The declaring type, or null for a top-level type.</summary>
    IMetadataTypeInfo DeclaringType { get; }
  }
}
