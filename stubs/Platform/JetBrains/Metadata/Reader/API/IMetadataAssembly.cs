// Stand-in for the vendor platform's metadata reader: an assembly read from its file.
using System;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Utils;
using JetBrains.Util;

namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataAssembly : IDisposable
  {
    AssemblyNameInfo AssemblyName { get; }

    AssemblyLocation Location { get; }

    /// <summary>The names of the assemblies it references.</summary>
    AssemblyNameInfo[] ReferencedAssembliesNames { get; }

    Guid Mvid { get; }

    /// <summary>The assembly's identity in the debuggee (its module version id).</summary>
    MetadataAssemblyId Id => new(Mvid);

    IMetadataTypeInfo[] GetTypes();

    /// <summary>The resources of its manifest.</summary>
    IMetadataManifestResource[] GetManifestResources();

    /// <summary>The type definition of this assembly with the given full name, or null.</summary>
    IMetadataTypeInfo GetTypeInfoFromQualifiedName(string qualifiedName, bool caseSensitive);

    /// <summary>A class type for the name; unresolved when this assembly does not define it.</summary>
    IMetadataClassType GetTypeFromQualifiedName(string qualifiedName, bool resolveForwarders = true);

    IMetadataTypeInfo GetTypeInfoFromToken(MetadataToken token);

    IMetadataMethod GetMethodFromToken(MetadataToken token);

    IMetadataCustomAttribute[] GetCustomAttributes(string attributeFullName);

    /// <summary>The custom attributes of the entity, read through the access (of this or another assembly's metadata).</summary>
    IMetadataCustomAttribute[] GetCustomAttributes(IMetadataAccess access, MetadataToken ownerToken);

    /// <summary>Its tables, read by token.</summary>
    IMetadataAccess MetadataAccess { get; }

    /// <summary>Lookups by raw metadata tokens.</summary>
    IMetadataAssemblyInternals Internals { get; }

    /// <summary>The loader that read this assembly, which resolves types of other assemblies.</summary>
    MetadataLoader Loader { get; }
  }
}
