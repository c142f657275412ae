// Stand-in for the vendor platform's metadata reader: a generic parameter of a type or method.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  /// <summary>
  /// Holds a generic parameter's values as given; its text is its name.
  /// </summary>
  public sealed class MetadataTypeParameter : IMetadataTypeParameter
  {
    public MetadataTypeParameter(string name, uint index, IMetadataTypeInfo typeOwner, IMetadataMethod methodOwner,
      System.Reflection.GenericParameterAttributes attributes = default)
    {
      Attributes = attributes;
      Name = name;
      Index = index;
      TypeOwner = typeOwner;
      MethodOwner = methodOwner;
    }

    public string Name { get; }
    public uint Index { get; }
    public IMetadataTypeInfo TypeOwner { get; }
    public IMetadataMethod MethodOwner { get; }
    public System.Reflection.GenericParameterAttributes Attributes { get; }
    public override string ToString() => Name;
  }
}
