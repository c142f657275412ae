/*
 * Reads a built assembly's PE headers and metadata to describe its managed entry point. The entry
 * point is described by its declaring type's full name, its method name and its parameter type
 * names. A nested signature-type provider renders each type as a string while the method signature
 * is decoded. Any file that is missing, is not a managed assembly, or has no method-token entry
 * point yields null.
 */
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using JetBrains.Annotations;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Debugger.Host.EntryPoints
{
  /// <summary>
  /// The entry point of a built application, read from its assembly's metadata: the method's type,
  /// name and parameter types, as hot reload hooks it.
  /// </summary>
  public static class DebuggerEntryPointUtil
  {
    /// <summary>Null where the assembly is missing, is no .NET assembly or has no entry point.</summary>
    [CanBeNull]
    public static RdEntryPointInfo GetEntryPoint([NotNull] this VirtualFileSystemPath assemblyPath)
    {
      if (assemblyPath.IsEmpty || !File.Exists(assemblyPath.FullPath))
        return null;
      // Both the stream and the reader stay open to the method's end, since the reader fetches
      // metadata from the stream as it is asked.
      using var stream = File.OpenRead(assemblyPath.FullPath);
      using var peReader = new PEReader(stream);
      if (!peReader.HasMetadata || peReader.PEHeaders.CorHeader == null)
        return null;
      var token = peReader.PEHeaders.CorHeader.EntryPointTokenOrRelativeVirtualAddress;
      // In ECMA-335 the top byte of a token names its table, and 0x06 is the MethodDef table. So
      // zero, meaning no entry point, a file token or a native RVA all return null. For token
      // 0x06000001, the low 24 bits select method row 1.
      if ((token & 0xFF000000) != 0x06000000)
        return null;
      var metadata = peReader.GetMetadataReader();
      var method = metadata.GetMethodDefinition(MetadataTokens.MethodDefinitionHandle(token & 0xFFFFFF));
      // No generic context is passed, so generic parameters show as "!0" or "!!0". For example,
      // Main(string[] args) in App.Program gives "App.Program", "Main" and ["System.String[]"].
      var signature = method.DecodeSignature(new TypeNames(metadata), null);
      return new RdEntryPointInfo(TypeNames.Name(metadata, method.GetDeclaringType()), metadata.GetString(method.Name),
        signature.ParameterTypes.ToArray());
    }

    /// <summary>The full names of the types of a signature, as "System.String[]".</summary>
    private sealed class TypeNames : ISignatureTypeProvider<string, object>
    {
      private readonly MetadataReader myMetadata;
      public TypeNames(MetadataReader metadata) => myMetadata = metadata;

      public static string Name(MetadataReader metadata, TypeDefinitionHandle handle)
      {
        var type = metadata.GetTypeDefinition(handle);
        var name = metadata.GetString(type.Name);
        // A nested type has no namespace of its own, so the name recurses outward; Program nested
        // in Host in namespace App becomes "App.Host+Program".
        if (!type.GetDeclaringType().IsNil) return Name(metadata, type.GetDeclaringType()) + "+" + name;
        var ns = metadata.GetString(type.Namespace);
        return ns.Length == 0 ? name : ns + "." + name;
      }

      /// <summary>
      /// The enum member name gives the CLR type name, so PrimitiveTypeCode.String becomes
      /// "System.String".
      /// </summary>
      public string GetPrimitiveType(PrimitiveTypeCode typeCode) => "System." + typeCode;
      public string GetTypeFromDefinition(MetadataReader reader, TypeDefinitionHandle handle, byte rawTypeKind) => Name(reader, handle);
      public string GetTypeFromReference(MetadataReader reader, TypeReferenceHandle handle, byte rawTypeKind)
      {
        var type = reader.GetTypeReference(handle);
        var ns = reader.GetString(type.Namespace);
        // Renders only the namespace and the name; for a global type with an empty namespace, no
        // leading dot is added.
        return ns.Length == 0 ? reader.GetString(type.Name) : ns + "." + reader.GetString(type.Name);
      }
      public string GetTypeFromSpecification(MetadataReader reader, object context, TypeSpecificationHandle handle, byte rawTypeKind) =>
        reader.GetTypeSpecification(handle).DecodeSignature(this, context);
      public string GetSZArrayType(string elementType) => elementType + "[]";
      /// <summary>
      /// Rank minus one commas go between the brackets, so a rank-2 array of Int32 becomes
      /// "System.Int32[,]".
      /// </summary>
      public string GetArrayType(string elementType, ArrayShape shape) => elementType + "[" + new string(',', shape.Rank - 1) + "]";
      public string GetByReferenceType(string elementType) => elementType + "&";
      public string GetPointerType(string elementType) => elementType + "*";
      /// <summary>
      /// Arguments are comma-joined in brackets, for example
      /// "System.Collections.Generic.List`1[System.String]".
      /// </summary>
      public string GetGenericInstantiation(string genericType, ImmutableArray<string> typeArguments) => genericType + "[" + string.Join(",", typeArguments) + "]";
      public string GetGenericTypeParameter(object context, int index) => "!" + index;
      public string GetGenericMethodParameter(object context, int index) => "!!" + index;
      public string GetFunctionPointerType(MethodSignature<string> signature) => "method";
      /// <summary>
      /// Custom modifiers are dropped, and pinned types below likewise keep only their element
      /// type.
      /// </summary>
      public string GetModifiedType(string modifier, string unmodifiedType, bool isRequired) => unmodifiedType;
      public string GetPinnedType(string elementType) => elementType;
    }
  }
}
