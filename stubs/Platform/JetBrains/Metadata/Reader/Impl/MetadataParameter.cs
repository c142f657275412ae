// Stand-in for the vendor platform's metadata reader: a parameter of a method.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataParameter : IMetadataParameter
  {
    public MetadataParameter(string name, IMetadataType type, IMetadataMethod declaringMethod)
    {
      Name = name;
      Type = type;
      DeclaringMethod = declaringMethod;
    }

    public string Name { get; }
    public IMetadataType Type { get; }
    public IMetadataMethod DeclaringMethod { get; }
    public override string ToString() => Type.PresentableName + " " + Name;
  }
}
