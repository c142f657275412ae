// Stand-in for the vendor platform's metadata reader: a parameter of a method.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataParameter : IMetadataParameter
  {
    private readonly object myDefaultValue;

    public MetadataParameter(string name, IMetadataType type, IMetadataMethod declaringMethod, bool isOptional = false, bool isParamArray = false,
      bool hasDefaultValue = false, object defaultValue = null)
    {
      IsOptional = isOptional;
      IsParamArray = isParamArray;
      HasDefaultValue = hasDefaultValue;
      myDefaultValue = defaultValue;
      Name = name;
      Type = type;
      DeclaringMethod = declaringMethod;
    }

    public string Name { get; }
    public IMetadataType Type { get; }
    public IMetadataMethod DeclaringMethod { get; }
    public bool IsOptional { get; }
    public bool IsParamArray { get; }
    public bool HasDefaultValue { get; }
    public object GetDefaultValue() => myDefaultValue;
    public override string ToString() => Type.PresentableName + " " + Name;
  }
}
