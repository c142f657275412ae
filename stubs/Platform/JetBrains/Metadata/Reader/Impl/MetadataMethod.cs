// Stand-in for the vendor platform's metadata reader: a method definition read from its assembly.
using JetBrains.Metadata.Access;
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataMethod : IMetadataMethod
  {
    private readonly MetadataAssembly myAssembly;
    private readonly MethodDefinitionHandle myHandle;
    private readonly MethodDefinition myDefinition;
    private IMetadataTypeParameter[] myTypeParameters;
    private MethodSignature<IMetadataType>? mySignature;

    internal MetadataMethod(MetadataAssembly assembly, MethodDefinitionHandle handle)
    {
      myAssembly = assembly;
      myHandle = handle;
      myDefinition = assembly.Reader.GetMethodDefinition(handle);
      Name = assembly.Reader.GetString(myDefinition.Name);
    }

    public string Name { get; }
    public MetadataToken Token => new((uint)MetadataTokens.GetToken(myHandle));
    public IMetadataTypeInfo DeclaringType => myAssembly.GetTypeInfo(myDefinition.GetDeclaringType());

    public IMetadataTypeParameter[] TypeParameters => myTypeParameters ??= myDefinition.GetGenericParameters()
      .Select(h => myAssembly.Reader.GetGenericParameter(h))
      .Select(p => (IMetadataTypeParameter)new MetadataTypeParameter(myAssembly.Reader.GetString(p.Name), (uint)p.Index, null, this, p.Attributes)).ToArray();

    private MethodSignature<IMetadataType> DecodedSignature => mySignature ??=
      myDefinition.DecodeSignature(myAssembly.SignatureProvider, new GenericContext(((MetadataTypeInfo)DeclaringType).TypeParameters, TypeParameters));

    public MethodSignature Signature =>
      new(DecodedSignature.ReturnType, DecodedSignature.ParameterTypes.ToArray(), DecodedSignature.Header.IsInstance);

    public IMetadataParameter[] Parameters
    {
      get
      {
        var types = DecodedSignature.ParameterTypes;
        var names = new string[types.Length];
        var rows = new Parameter?[types.Length];
        foreach (var handle in myDefinition.GetParameters())
        {
          var parameter = myAssembly.Reader.GetParameter(handle);
          if (parameter.SequenceNumber > 0 && parameter.SequenceNumber <= names.Length)
          {
            names[parameter.SequenceNumber - 1] = myAssembly.Reader.GetString(parameter.Name);
            rows[parameter.SequenceNumber - 1] = parameter;
          }
        }

        return types.Select((type, i) => rows[i] is { } row
          ? new MetadataParameter(names[i], type, this, (row.Attributes & ParameterAttributes.Optional) != 0,
            myAssembly.GetCustomAttributes(row.GetCustomAttributes()).Any(x => x.TypeFullName == "System.ParamArrayAttribute"),
            (row.Attributes & ParameterAttributes.HasDefault) != 0, ReadConstant(row.GetDefaultValue()))
          : (IMetadataParameter)new MetadataParameter("arg" + i, type, this)).ToArray();
      }
    }

    private object ReadConstant(ConstantHandle handle)
    {
      if (handle.IsNil)
        return null;
      var constant = myAssembly.Reader.GetConstant(handle);
      return myAssembly.Reader.GetBlobReader(constant.Value).ReadConstant(constant.TypeCode);
    }

    public IMetadataReturnValue ReturnValue => new MetadataReturnValue(DecodedSignature.ReturnType);

    public bool IsStatic => (myDefinition.Attributes & MethodAttributes.Static) != 0;
    public bool IsVirtual => (myDefinition.Attributes & MethodAttributes.Virtual) != 0;
    public bool IsAbstract => (myDefinition.Attributes & MethodAttributes.Abstract) != 0;
    public bool IsPublic => (myDefinition.Attributes & MethodAttributes.MemberAccessMask) == MethodAttributes.Public;
    public bool IsPrivate => (myDefinition.Attributes & MethodAttributes.MemberAccessMask) == MethodAttributes.Private;
    public bool IsFamily => (myDefinition.Attributes & MethodAttributes.MemberAccessMask) == MethodAttributes.Family;
    public bool IsAssembly => (myDefinition.Attributes & MethodAttributes.MemberAccessMask) == MethodAttributes.Assembly;
    public bool IsSpecialName => (myDefinition.Attributes & MethodAttributes.SpecialName) != 0;
    public int CodeRva => myDefinition.RelativeVirtualAddress;

    public IMetadataCustomAttribute[] CustomAttributes => myAssembly.GetCustomAttributes(myDefinition.GetCustomAttributes());

    public bool HasCustomAttribute(string attributeFullName) => CustomAttributes.Any(x => x.TypeFullName == attributeFullName);

    public override string ToString() => DeclaringType.FullyQualifiedName + "." + Name;
  }
}
