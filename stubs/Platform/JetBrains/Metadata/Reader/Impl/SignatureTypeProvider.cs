// Stand-in for the vendor platform's metadata reader: turns the signatures and custom attribute
// blobs that System.Reflection.Metadata decodes into metadata types.
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection.Metadata;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  /// <summary>
  /// Called back by System.Reflection.Metadata's decoders as they read a signature or attribute
  /// blob; primitives come from the core library by name, and a type specification is decoded again
  /// through this provider.
  /// </summary>
  internal sealed class SignatureTypeProvider : ISignatureTypeProvider<IMetadataType, GenericContext>, ICustomAttributeTypeProvider<IMetadataType>
  {
    private readonly MetadataAssembly myAssembly;

    public SignatureTypeProvider(MetadataAssembly assembly) => myAssembly = assembly;

    public IMetadataType GetPrimitiveType(PrimitiveTypeCode typeCode) => myAssembly.GetCorLibType(typeCode switch
    {
      PrimitiveTypeCode.Void => "System.Void", PrimitiveTypeCode.Boolean => "System.Boolean",
      PrimitiveTypeCode.Char => "System.Char", PrimitiveTypeCode.SByte => "System.SByte",
      PrimitiveTypeCode.Byte => "System.Byte", PrimitiveTypeCode.Int16 => "System.Int16",
      PrimitiveTypeCode.UInt16 => "System.UInt16", PrimitiveTypeCode.Int32 => "System.Int32",
      PrimitiveTypeCode.UInt32 => "System.UInt32", PrimitiveTypeCode.Int64 => "System.Int64",
      PrimitiveTypeCode.UInt64 => "System.UInt64", PrimitiveTypeCode.Single => "System.Single",
      PrimitiveTypeCode.Double => "System.Double", PrimitiveTypeCode.String => "System.String",
      PrimitiveTypeCode.IntPtr => "System.IntPtr", PrimitiveTypeCode.UIntPtr => "System.UIntPtr",
      PrimitiveTypeCode.TypedReference => "System.TypedReference",
      _ => "System.Object"
    });

    public IMetadataType GetTypeFromDefinition(MetadataReader reader, TypeDefinitionHandle handle, byte rawTypeKind) =>
      new MetadataClassType(myAssembly.GetTypeInfo(handle), Array.Empty<IMetadataType>());

    public IMetadataType GetTypeFromReference(MetadataReader reader, TypeReferenceHandle handle, byte rawTypeKind) =>
      new MetadataClassType(myAssembly.ResolveTypeReference(handle), Array.Empty<IMetadataType>());

    public IMetadataType GetTypeFromSpecification(MetadataReader reader, GenericContext genericContext, TypeSpecificationHandle handle, byte rawTypeKind) =>
      reader.GetTypeSpecification(handle).DecodeSignature(this, genericContext);

    public IMetadataType GetSZArrayType(IMetadataType elementType) => new MetadataArrayType(elementType, 1, true);

    public IMetadataType GetArrayType(IMetadataType elementType, ArrayShape shape) => new MetadataArrayType(elementType, (uint)shape.Rank, false);

    public IMetadataType GetByReferenceType(IMetadataType elementType) => new MetadataReferenceType(elementType);

    public IMetadataType GetPointerType(IMetadataType elementType) => new MetadataPointerType(elementType);

    public IMetadataType GetGenericInstantiation(IMetadataType genericType, ImmutableArray<IMetadataType> typeArguments) =>
      new MetadataClassType(((IMetadataClassType)genericType).Type, typeArguments.ToArray());

    /// <summary>
    /// An index past the context's parameters gives an ownerless parameter named by it, e.g. index
    /// 2 of one gives !2.
    /// </summary>
    public IMetadataType GetGenericTypeParameter(GenericContext genericContext, int index) =>
      index < genericContext.TypeParameters.Length
        ? new MetadataTypeParameterReferenceType(genericContext.TypeParameters[index])
        : new MetadataTypeParameterReferenceType(new MetadataTypeParameter("!" + index, (uint)index, null, null));

    public IMetadataType GetGenericMethodParameter(GenericContext genericContext, int index) =>
      index < genericContext.MethodParameters.Length
        ? new MetadataTypeParameterReferenceType(genericContext.MethodParameters[index])
        : new MetadataTypeParameterReferenceType(new MetadataTypeParameter("!!" + index, (uint)index, null, null));

    public IMetadataType GetFunctionPointerType(MethodSignature<IMetadataType> signature) => GetPrimitiveType(PrimitiveTypeCode.IntPtr);

    /// <summary>
    /// Custom modifiers, like pinning below, are dropped.
    /// </summary>
    public IMetadataType GetModifiedType(IMetadataType modifier, IMetadataType unmodifiedType, bool isRequired) => unmodifiedType;

    public IMetadataType GetPinnedType(IMetadataType elementType) => elementType;

    public IMetadataType GetSystemType() => myAssembly.GetCorLibType("System.Type");

    public bool IsSystemType(IMetadataType type) => type.FullName == "System.Type";

    public IMetadataType GetTypeFromSerializedName(string name)
    {
      // Only the text before the first comma is kept, e.g. "System.String, mscorlib" gives
      // System.String.
      var typeName = name.Split(',')[0].Trim();
      return myAssembly.GetTypeFromQualifiedName(typeName, true) is { Type.IsResolved: true } local
        ? local
        : myAssembly.GetCorLibType(typeName);
    }

    public PrimitiveTypeCode GetUnderlyingEnumType(IMetadataType type)
    {
      var valueField = (type as IMetadataClassType)?.Type.GetFields().FirstOrDefault(x => !x.IsStatic);
      return valueField?.Type.FullName switch
      {
        "System.Byte" => PrimitiveTypeCode.Byte, "System.SByte" => PrimitiveTypeCode.SByte,
        "System.Int16" => PrimitiveTypeCode.Int16, "System.UInt16" => PrimitiveTypeCode.UInt16,
        "System.UInt32" => PrimitiveTypeCode.UInt32, "System.Int64" => PrimitiveTypeCode.Int64,
        "System.UInt64" => PrimitiveTypeCode.UInt64, "System.Char" => PrimitiveTypeCode.Char,
        "System.Boolean" => PrimitiveTypeCode.Boolean,
        _ => PrimitiveTypeCode.Int32
      };
    }
  }
}
