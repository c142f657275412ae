// Stand-in for the vendor platform's metadata reader: an array type.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataArrayType : IMetadataType
  {
    IMetadataType ElementType { get; }

    uint Rank { get; }

    /// <summary>True for a one-dimensional array with a zero lower bound.</summary>
    bool IsVector { get; }
  }
}
