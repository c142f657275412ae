/*
 * Finds, from a method token and the module's file on disk, the full name of the method's
 * declaring type by reading the PE metadata. The helper walks outward through declaring types to
 * build the name.
 */
using System;
using System.IO;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Mono.Debugging.Soft.Utils
{
  /// <summary>Reads a module's metadata from its file.</summary>
  public static class MetadataUtil
  {
    /// <summary>The full name (nested types after '+') of the type that declares the method with the token; null when the file can't tell.</summary>
    [CanBeNull]
    public static string GetOwningClassFullName(uint methodToken, [CanBeNull] FileSystemPath modulePath)
    {
      if (modulePath == null || modulePath.IsEmpty || !modulePath.ExistsFile)
        return null;
      try
      {
        using var peReader = new PEReader(File.OpenRead(modulePath.FullPath));
        var reader = peReader.GetMetadataReader();
        // The token's top byte names the table: 0x06000012 is MethodDef row 0x12, while a
        // MemberRef token (0x0A...) is another kind and yields null.
        var handle = MetadataTokens.EntityHandle((int)methodToken);
        if (handle.Kind != HandleKind.MethodDefinition)
          return null;
        return GetFullName(reader, reader.GetMethodDefinition((MethodDefinitionHandle)handle).GetDeclaringType());
      }
      catch (Exception e) when (e is BadImageFormatException or IOException or ArgumentException or InvalidOperationException)
      {
        return null;
      }
    }

    private static string GetFullName(MetadataReader reader, TypeDefinitionHandle handle)
    {
      var type = reader.GetTypeDefinition(handle);
      var name = reader.GetString(type.Name);
      var declaringType = type.GetDeclaringType();
      // Nested types carry an empty namespace in metadata, so only the outermost adds one: Inner
      // inside N.Outer gives "N.Outer+Inner".
      if (!declaringType.IsNil)
        return GetFullName(reader, declaringType) + "+" + name;
      var ns = reader.GetString(type.Namespace);
      return ns.Length == 0 ? name : ns + "." + name;
    }
  }
}
