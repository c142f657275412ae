// Stand-in for the vendor platform's metadata reader: a field definition read from its assembly.
using JetBrains.Metadata.Access;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataField : IMetadataField
  {
    private readonly MetadataAssembly myAssembly;
    private readonly FieldDefinitionHandle myHandle;
    private readonly FieldDefinition myDefinition;
    private readonly MetadataTypeInfo myDeclaringType;

    internal MetadataField(MetadataAssembly assembly, FieldDefinitionHandle handle, MetadataTypeInfo declaringType)
    {
      myAssembly = assembly;
      myHandle = handle;
      myDefinition = assembly.Reader.GetFieldDefinition(handle);
      myDeclaringType = declaringType;
      Name = assembly.Reader.GetString(myDefinition.Name);
    }

    public string Name { get; }
    public MetadataToken Token => new((uint)MetadataTokens.GetToken(myHandle));
    public IMetadataTypeInfo DeclaringType => myDeclaringType;
    public IMetadataType Type => myDefinition.DecodeSignature(myAssembly.SignatureProvider, myDeclaringType.GenericContext);
    public bool IsStatic => (myDefinition.Attributes & FieldAttributes.Static) != 0;
    public bool IsLiteral => (myDefinition.Attributes & FieldAttributes.Literal) != 0;
    public bool IsInitOnly => (myDefinition.Attributes & FieldAttributes.InitOnly) != 0;
    public bool IsPublic => (myDefinition.Attributes & FieldAttributes.FieldAccessMask) == FieldAttributes.Public;

    public object ConstantValue
    {
      get
      {
        var handle = myDefinition.GetDefaultValue();
        if (handle.IsNil) return null;
        var constant = myAssembly.Reader.GetConstant(handle);
        var reader = myAssembly.Reader.GetBlobReader(constant.Value);
        return constant.TypeCode == ConstantTypeCode.String ? reader.ReadUTF16(reader.Length) : reader.ReadConstant(constant.TypeCode);
      }
    }

    public IMetadataCustomAttribute[] CustomAttributes => myAssembly.GetCustomAttributes(myDefinition.GetCustomAttributes());
    public bool HasCustomAttribute(string attributeFullName) => CustomAttributes.Any(x => x.TypeFullName == attributeFullName);
    public override string ToString() => Name;
  }
}
