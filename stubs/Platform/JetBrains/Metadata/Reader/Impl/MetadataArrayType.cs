// Stand-in for the vendor platform's metadata reader: an array type of a signature.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataArrayType : IMetadataArrayType
  {
    public MetadataArrayType(IMetadataType elementType, uint rank, bool isVector)
    {
      ElementType = elementType;
      Rank = rank;
      IsVector = isVector;
    }

    public IMetadataType ElementType { get; }
    public uint Rank { get; }
    public bool IsVector { get; }
    public string FullName => ElementType.FullName + "[" + new string(',', (int)Rank - 1) + "]";
    public string PresentableName => ElementType.PresentableName + "[" + new string(',', (int)Rank - 1) + "]";
    public override string ToString() => FullName;
  }
}
