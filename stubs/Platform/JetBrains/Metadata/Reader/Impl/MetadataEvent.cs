// Stand-in for the vendor platform's metadata reader: an event definition read from its assembly.
using JetBrains.Metadata.Access;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataEvent : IMetadataEvent
  {
    private readonly MetadataAssembly myAssembly;
    private readonly EventDefinitionHandle myHandle;
    private readonly EventDefinition myDefinition;

    internal MetadataEvent(MetadataAssembly assembly, EventDefinitionHandle handle, IMetadataTypeInfo declaringType)
    {
      myAssembly = assembly;
      myHandle = handle;
      myDefinition = assembly.Reader.GetEventDefinition(handle);
      DeclaringType = declaringType;
      Name = assembly.Reader.GetString(myDefinition.Name);
    }

    public string Name { get; }
    public MetadataToken Token => new((uint)MetadataTokens.GetToken(myHandle));
    public IMetadataTypeInfo DeclaringType { get; }
    public IMetadataType Type => Adder?.Parameters.FirstOrDefault()?.Type;
    public IMetadataMethod Adder => myDefinition.GetAccessors().Adder is { IsNil: false } adder ? myAssembly.GetMethod(adder) : null;
    public IMetadataMethod Remover => myDefinition.GetAccessors().Remover is { IsNil: false } remover ? myAssembly.GetMethod(remover) : null;
    public IMetadataCustomAttribute[] CustomAttributes => myAssembly.GetCustomAttributes(myDefinition.GetCustomAttributes());
    public bool HasCustomAttribute(string attributeFullName) => CustomAttributes.Any(x => x.TypeFullName == attributeFullName);
    public override string ToString() => Name;
  }
}
