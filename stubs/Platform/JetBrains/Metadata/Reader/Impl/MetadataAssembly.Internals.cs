// Stand-in for the vendor platform's metadata reader: an assembly's members looked up by the
// tokens its IL uses, and its method bodies.
using JetBrains.Metadata.Access;
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed partial class MetadataAssembly
  {
    API.MethodSpecification IMetadataAssemblyInternals.GetMethodFromToken(MetadataToken token) =>
      ((IMetadataAssemblyInternals)this).GetMethodFromToken(token, (IMetadataMethod)null);

    API.MethodSpecification IMetadataAssemblyInternals.GetMethodFromToken(MetadataToken token, IMetadataMethod context)
    {
      var handle = MetadataTokens.EntityHandle((int)token.Value);
      var genericContext = ContextOf(context);
      switch (handle.Kind)
      {
        case HandleKind.MethodDefinition:
          return new API.MethodSpecification(GetMethod((MethodDefinitionHandle)handle));
        case HandleKind.MethodSpecification:
        {
          var specification = Reader.GetMethodSpecification((MethodSpecificationHandle)handle);
          var method = ((IMetadataAssemblyInternals)this).GetMethodFromToken(new MetadataToken((uint)MetadataTokens.GetToken(specification.Method)), context);
          var arguments = specification.DecodeSignature(SignatureProvider, genericContext).ToArray();
          return method == null ? null : new API.MethodSpecification(method.Method, method.OwnerType, arguments);
        }
        case HandleKind.MemberReference:
        {
          var reference = Reader.GetMemberReference((MemberReferenceHandle)handle);
          if (reference.GetKind() != MemberReferenceKind.Method || DecodeParent(reference.Parent, genericContext) is not IMetadataClassType owner || !owner.Type.IsResolved)
            return null;
          var name = Reader.GetString(reference.Name);
          var parameterContext = new GenericContext(owner.Type.TypeParameters, null);
          var signature = reference.DecodeMethodSignature(SignatureProvider, parameterContext);
          var method = owner.Type.GetMethods().FirstOrDefault(candidate => candidate.Name == name && SameSignature(candidate, signature));
          return method == null ? null : new API.MethodSpecification(method, owner);
        }
        default:
          return null;
      }
    }

    API.MethodSpecification IMetadataAssemblyInternals.GetMethodFromToken(MetadataToken token, TypeDecodeContext context) =>
      ((IMetadataAssemblyInternals)this).GetMethodFromToken(token, context?.Method);

    FieldSpecification IMetadataAssemblyInternals.GetFieldFromToken(MetadataToken token, IMetadataMethod context)
    {
      var handle = MetadataTokens.EntityHandle((int)token.Value);
      switch (handle.Kind)
      {
        case HandleKind.FieldDefinition:
        {
          var definition = Reader.GetFieldDefinition((FieldDefinitionHandle)handle);
          var declaring = GetTypeInfo(definition.GetDeclaringType());
          return new FieldSpecification(new MetadataField(this, (FieldDefinitionHandle)handle, declaring), null);
        }
        case HandleKind.MemberReference:
        {
          var reference = Reader.GetMemberReference((MemberReferenceHandle)handle);
          if (reference.GetKind() != MemberReferenceKind.Field || DecodeParent(reference.Parent, ContextOf(context)) is not IMetadataClassType owner || !owner.Type.IsResolved)
            return null;
          var name = Reader.GetString(reference.Name);
          var field = owner.Type.GetFields().FirstOrDefault(candidate => candidate.Name == name);
          return field == null ? null : new FieldSpecification(field, owner);
        }
        default:
          return null;
      }
    }

    IMetadataType IMetadataAssemblyInternals.GetTypeFromToken(MetadataToken token, IMetadataMethod context)
    {
      var handle = MetadataTokens.EntityHandle((int)token.Value);
      return handle.Kind switch
      {
        HandleKind.TypeDefinition => SignatureProvider.GetTypeFromDefinition(Reader, (TypeDefinitionHandle)handle, 0),
        HandleKind.TypeReference => SignatureProvider.GetTypeFromReference(Reader, (TypeReferenceHandle)handle, 0),
        HandleKind.TypeSpecification => SignatureProvider.GetTypeFromSpecification(Reader, ContextOf(context), (TypeSpecificationHandle)handle, 0),
        _ => null
      };
    }

    IMethodBody IMetadataAssemblyInternals.GetMethodBody(IMetadataMethod method)
    {
      if (method is not MetadataMethod metadataMethod || method.CodeRva == 0)
        return null;
      var block = PeReader.GetMethodBody(method.CodeRva);
      var locals = block.LocalSignature.IsNil
        ? Array.Empty<IMetadataType>()
        : Reader.GetStandaloneSignature(block.LocalSignature).DecodeLocalSignature(SignatureProvider, ContextOf(metadataMethod)).ToArray();
      return new MethodBody(this, block, locals);
    }

    private GenericContext ContextOf(IMetadataMethod method) =>
      method == null ? default : new GenericContext(method.DeclaringType?.TypeParameters, method.TypeParameters);

    private IMetadataType DecodeParent(EntityHandle parent, GenericContext genericContext) => parent.Kind switch
    {
      HandleKind.TypeDefinition => SignatureProvider.GetTypeFromDefinition(Reader, (TypeDefinitionHandle)parent, 0),
      HandleKind.TypeReference => SignatureProvider.GetTypeFromReference(Reader, (TypeReferenceHandle)parent, 0),
      HandleKind.TypeSpecification => SignatureProvider.GetTypeFromSpecification(Reader, genericContext, (TypeSpecificationHandle)parent, 0),
      _ => null
    };

    /// <summary>Whether the method definition has the signature, generic parameters compared by position.</summary>
    private static bool SameSignature(IMetadataMethod candidate, MethodSignature<IMetadataType> signature)
    {
      var candidateSignature = candidate.Signature;
      return candidateSignature.HasThis == signature.Header.IsInstance
             && candidate.TypeParameters.Length == signature.GenericParameterCount
             && candidateSignature.ParameterTypes.Length == signature.ParameterTypes.Length
             && ShapeOf(candidateSignature.ReturnType) == ShapeOf(signature.ReturnType)
             && candidateSignature.ParameterTypes.Select(ShapeOf).SequenceEqual(signature.ParameterTypes.Select(ShapeOf));
    }

    private static string ShapeOf(IMetadataType type) => type switch
    {
      IMetadataTypeParameterReferenceType parameter =>
        (parameter.TypeParameter.MethodOwner != null || parameter.TypeParameter.Name.StartsWith("!!") ? "!!" : "!") + parameter.TypeParameter.Index,
      IMetadataClassType classType => classType.Type.FullyQualifiedName + (classType.Arguments.Length == 0 ? "" : "<" + string.Join(",", classType.Arguments.Select(ShapeOf)) + ">"),
      IMetadataArrayType arrayType => ShapeOf(arrayType.ElementType) + "[" + arrayType.Rank + "]",
      IMetadataReferenceType referenceType => ShapeOf(referenceType.Type) + "&",
      IMetadataPointerType pointerType => ShapeOf(pointerType.Type) + "*",
      _ => type.FullName
    };
  }
}
