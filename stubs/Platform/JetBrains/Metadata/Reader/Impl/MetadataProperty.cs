// Stand-in for the vendor platform's metadata reader: a property definition read from its
// assembly, by handle or by token.
using JetBrains.Metadata.Access;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataProperty : IMetadataProperty
  {
    private readonly MetadataAssembly myAssembly;
    private readonly PropertyDefinitionHandle myHandle;
    private readonly PropertyDefinition myDefinition;

    internal MetadataProperty(MetadataAssembly assembly, PropertyDefinitionHandle handle, IMetadataTypeInfo declaringType)
    {
      myAssembly = assembly;
      myHandle = handle;
      myDefinition = assembly.Reader.GetPropertyDefinition(handle);
      Name = assembly.Reader.GetString(myDefinition.Name);
      DeclaringType = declaringType ?? (Getter ?? Setter)?.DeclaringType;
    }

    public MetadataProperty(MetadataToken token, IMetadataAssembly assembly)
      : this((MetadataAssembly)assembly, (PropertyDefinitionHandle)MetadataTokens.EntityHandle((int)token.Value), null)
    {
    }

    public string Name { get; }
    public MetadataToken Token => new((uint)MetadataTokens.GetToken(myHandle));
    public IMetadataTypeInfo DeclaringType { get; }

    public IMetadataType Type => Getter?.ReturnValue.Type ?? Setter?.Parameters.LastOrDefault()?.Type;

    public IMetadataMethod Getter => myDefinition.GetAccessors().Getter is { IsNil: false } getter ? myAssembly.GetMethod(getter) : null;

    public IMetadataMethod Setter => myDefinition.GetAccessors().Setter is { IsNil: false } setter ? myAssembly.GetMethod(setter) : null;

    public IMetadataCustomAttribute[] CustomAttributes => myAssembly.GetCustomAttributes(myDefinition.GetCustomAttributes());
    public bool HasCustomAttribute(string attributeFullName) => CustomAttributes.Any(x => x.TypeFullName == attributeFullName);
    public override string ToString() => Name;
  }
}
