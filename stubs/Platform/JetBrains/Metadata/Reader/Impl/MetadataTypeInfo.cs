// Stand-in for the vendor platform's metadata reader: a type definition read from its assembly.
using JetBrains.Metadata.Access;
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataTypeInfo : IMetadataTypeInfo
  {
    private readonly MetadataAssembly myAssembly;
    private readonly TypeDefinitionHandle myHandle;
    private readonly TypeDefinition myDefinition;
    private IMetadataTypeParameter[] myTypeParameters;
    private Lazy<IMetadataClassType> myBase;
    private Lazy<IMetadataClassType[]> myInterfaces;

    internal MetadataTypeInfo(MetadataAssembly assembly, TypeDefinitionHandle handle)
    {
      myAssembly = assembly;
      myHandle = handle;
      myDefinition = assembly.Reader.GetTypeDefinition(handle);
      Name = assembly.Reader.GetString(myDefinition.Name);
      NamespaceName = assembly.Reader.GetString(myDefinition.Namespace);
      FullyQualifiedName = assembly.GetFullName(handle);
      myBase = new Lazy<IMetadataClassType>(() => myDefinition.BaseType.IsNil ? null : DecodeClassType(myDefinition.BaseType));
      myInterfaces = new Lazy<IMetadataClassType[]>(() => myDefinition.GetInterfaceImplementations()
        .Select(h => DecodeClassType(myAssembly.Reader.GetInterfaceImplementation(h).Interface)).Where(x => x != null).ToArray());
    }

    internal GenericContext GenericContext => new(TypeParameters, null);

    private IMetadataClassType DecodeClassType(EntityHandle handle)
    {
      var provider = myAssembly.SignatureProvider;
      return handle.Kind switch
      {
        HandleKind.TypeDefinition => (IMetadataClassType)provider.GetTypeFromDefinition(myAssembly.Reader, (TypeDefinitionHandle)handle, 0),
        HandleKind.TypeReference => (IMetadataClassType)provider.GetTypeFromReference(myAssembly.Reader, (TypeReferenceHandle)handle, 0),
        HandleKind.TypeSpecification => provider.GetTypeFromSpecification(myAssembly.Reader, GenericContext, (TypeSpecificationHandle)handle, 0) as IMetadataClassType,
        _ => null
      };
    }

    public string Name { get; }
    public string NamespaceName { get; }
    public string FullyQualifiedName { get; }
    public IMetadataAssembly Assembly => myAssembly;
    public MetadataToken Token => new((uint)MetadataTokens.GetToken(myHandle));
    public IMetadataTypeInfo DeclaringType =>
      myDefinition.GetDeclaringType().IsNil ? null : myAssembly.GetTypeInfo(myDefinition.GetDeclaringType());

    public IMetadataClassType Base => myBase.Value;
    public IMetadataClassType[] Interfaces => myInterfaces.Value;

    public IMetadataTypeParameter[] TypeParameters => myTypeParameters ??= myDefinition.GetGenericParameters()
      .Select(h => myAssembly.Reader.GetGenericParameter(h))
      .Select(p => (IMetadataTypeParameter)new MetadataTypeParameter(myAssembly.Reader.GetString(p.Name), (uint)p.Index, this, null, p.Attributes)).ToArray();

    public bool IsInterface => (myDefinition.Attributes & TypeAttributes.Interface) != 0;
    public bool IsAbstract => (myDefinition.Attributes & TypeAttributes.Abstract) != 0;
    public bool IsSealed => (myDefinition.Attributes & TypeAttributes.Sealed) != 0;
    public bool IsResolved => true;

    public IMetadataMethod[] GetMethods() => myDefinition.GetMethods().Select(h => (IMetadataMethod)myAssembly.GetMethod(h)).ToArray();

    public IMetadataField[] GetFields() => myDefinition.GetFields().Select(h => (IMetadataField)new MetadataField(myAssembly, h, this)).ToArray();

    public IMetadataProperty[] GetProperties() =>
      myDefinition.GetProperties().Select(h => (IMetadataProperty)new MetadataProperty(myAssembly, h, this)).ToArray();

    public IMetadataEvent[] GetEvents() => myDefinition.GetEvents().Select(h => (IMetadataEvent)new MetadataEvent(myAssembly, h, this)).ToArray();

    public IMetadataTypeInfo[] GetNestedTypes() => myDefinition.GetNestedTypes().Select(h => (IMetadataTypeInfo)myAssembly.GetTypeInfo(h)).ToArray();

    public IMetadataCustomAttribute[] CustomAttributes => myAssembly.GetCustomAttributes(myDefinition.GetCustomAttributes());

    public bool HasCustomAttribute(string attributeFullName) => CustomAttributes.Any(x => x.TypeFullName == attributeFullName);

    public override string ToString() => FullyQualifiedName;
  }
}
