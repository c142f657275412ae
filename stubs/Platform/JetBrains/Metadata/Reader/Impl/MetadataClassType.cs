// Stand-in for the vendor platform's metadata reader: a class type of a signature.
using System.Linq;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataClassType : IMetadataClassType
  {
    public MetadataClassType(IMetadataTypeInfo type, IMetadataType[] arguments)
    {
      Type = type;
      Arguments = arguments;
    }

    public IMetadataTypeInfo Type { get; }
    public IMetadataType[] Arguments { get; }

    public string FullName => Arguments.Length == 0
      ? Type.FullyQualifiedName
      : Type.FullyQualifiedName + "[" + string.Join(",", Arguments.Select(x => x.FullName)) + "]";

    public string PresentableName => Arguments.Length == 0
      ? MetadataTypeNames.Presentable(Type.FullyQualifiedName)
      : MetadataTypeNames.Presentable(Type.FullyQualifiedName) + "<" + string.Join(", ", Arguments.Select(x => x.PresentableName)) + ">";

    public override string ToString() => FullName;
  }
}
