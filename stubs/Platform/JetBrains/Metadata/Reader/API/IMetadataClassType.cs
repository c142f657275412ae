// Stand-in for the vendor platform's metadata reader: a class, struct or interface type with its
// generic arguments.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataClassType : IMetadataType
  {
    IMetadataTypeInfo Type { get; }

    /// <summary>Generic arguments, the declaring types' ones first; empty for a non-generic type.</summary>
    IMetadataType[] Arguments { get; }

  }
}
