// Stand-in for the vendor platform's metadata reader: a custom attribute read from its assembly,
// by handle or by token; its arguments are decoded on first use.
using JetBrains.Metadata.Access;
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataCustomAttribute : IMetadataCustomAttribute
  {
    private readonly MetadataAssembly myAssembly;
    private readonly CustomAttributeHandle myHandle;
    private readonly CustomAttribute myAttribute;
    private CustomAttributeValue<IMetadataType>? myValue;

    internal MetadataCustomAttribute(MetadataAssembly assembly, CustomAttributeHandle handle)
    {
      myAssembly = assembly;
      myHandle = handle;
      myAttribute = assembly.Reader.GetCustomAttribute(handle);
    }

    public MetadataCustomAttribute(MetadataToken token, IMetadataAssembly assembly)
      : this((MetadataAssembly)assembly, (CustomAttributeHandle)MetadataTokens.EntityHandle((int)token.Value))
    {
    }

    public MetadataToken Token => new((uint)MetadataTokens.GetToken(myHandle));

    public IMetadataMethod UsedConstructor
    {
      get
      {
        var ctor = myAttribute.Constructor;
        if (ctor.Kind == HandleKind.MethodDefinition) return myAssembly.GetMethod((MethodDefinitionHandle)ctor);
        var reference = myAssembly.Reader.GetMemberReference((MemberReferenceHandle)ctor);
        if (reference.Parent.Kind != HandleKind.TypeReference) return null;
        var type = myAssembly.ResolveTypeReference((TypeReferenceHandle)reference.Parent);
        var argumentCount = reference.DecodeMethodSignature(myAssembly.SignatureProvider, default).ParameterTypes.Length;
        return type.GetMethods().FirstOrDefault(x => x.Name == ".ctor" && x.Parameters.Length == argumentCount);
      }
    }

    public string TypeFullName
    {
      get
      {
        var ctor = myAttribute.Constructor;
        if (ctor.Kind == HandleKind.MethodDefinition)
          return myAssembly.GetMethod((MethodDefinitionHandle)ctor).DeclaringType.FullyQualifiedName;
        var parent = myAssembly.Reader.GetMemberReference((MemberReferenceHandle)ctor).Parent;
        return parent.Kind == HandleKind.TypeReference
          ? myAssembly.ResolveTypeReference((TypeReferenceHandle)parent).FullyQualifiedName
          : parent.Kind == HandleKind.TypeDefinition ? myAssembly.GetFullName((TypeDefinitionHandle)parent) : string.Empty;
      }
    }

    private CustomAttributeValue<IMetadataType> Value => myValue ??= myAttribute.DecodeValue(myAssembly.SignatureProvider);

    private static MetadataAttributeValue ToValue(IMetadataType type, object value) =>
      new(type, value is ImmutableArray<CustomAttributeTypedArgument<IMetadataType>> array
        ? array.Select(x => ToValue(x.Type, x.Value)).ToArray()
        : value);

    public MetadataAttributeValue[] ConstructorArguments => Value.FixedArguments.Select(x => ToValue(x.Type, x.Value)).ToArray();

    public MetadataAttributeNamedArgument[] NamedArguments => Value.NamedArguments
      .Select(x => new MetadataAttributeNamedArgument(x.Name, x.Kind == CustomAttributeNamedArgumentKind.Field, ToValue(x.Type, x.Value))).ToArray();

    public override string ToString() => TypeFullName;
  }
}
