// Stand-in for the vendor platform's metadata reader: an assembly read with
// System.Reflection.Metadata; types, members and signatures are built on demand and cached.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using JetBrains.Util;
using AssemblyNameInfo = JetBrains.Metadata.Utils.AssemblyNameInfo;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed partial class MetadataAssembly : IMetadataAssembly, IMetadataAssemblyInternals
  {
    private readonly PEReader myPeReader;

    internal PEReader PeReader => myPeReader;
    private readonly ConcurrentDictionary<TypeDefinitionHandle, MetadataTypeInfo> myTypes = new();
    private readonly ConcurrentDictionary<MethodDefinitionHandle, MetadataMethod> myMethods = new();
    private Dictionary<string, TypeDefinitionHandle> myTypesByName;
    private Dictionary<string, ExportedTypeHandle> myExportedByName;
    private IMetadataAccess myMetadataAccess;

    public MetadataAssembly(MetadataLoader loader, FileSystemPath location, byte[] image)
    {
      Loader = loader;
      Location = location.ToAssemblyLocation();
      myPeReader = new PEReader(ImmutableArray.Create(image));
      Reader = myPeReader.GetMetadataReader();
      var definition = Reader.GetAssemblyDefinition();
      var name = definition.GetAssemblyName();
      AssemblyName = new AssemblyNameInfo(name.Name, name.Version, name.CultureName, name.GetPublicKeyToken());
      Mvid = Reader.GetGuid(Reader.GetModuleDefinition().Mvid);
      SignatureProvider = new SignatureTypeProvider(this);
    }

    /// <summary>The manifest's resources; those embedded (no other file or assembly holds them) have their data in the image's resources.</summary>
    public IMetadataManifestResource[] GetManifestResources() => Reader.ManifestResources.Select(handle =>
    {
      var resource = Reader.GetManifestResource(handle);
      return (IMetadataManifestResource)new ManifestResource(this, Reader.GetString(resource.Name), resource.Implementation.IsNil ? resource.Offset : -1);
    }).ToArray();

    private sealed class ManifestResource : IMetadataManifestResource, IMetadataManifestResourceDisposition
    {
      private readonly MetadataAssembly myAssembly;
      private readonly long myOffset;

      public ManifestResource(MetadataAssembly assembly, string name, long offset)
      {
        myAssembly = assembly;
        Name = name;
        myOffset = offset;
      }

      public string Name { get; }

      public IMetadataManifestResourceDisposition GetDisposition() => myOffset < 0 ? null : this;

      public System.IO.Stream CreateResourceReader()
      {
        var directory = myAssembly.myPeReader.PEHeaders.CorHeader!.ResourcesDirectory;
        var data = myAssembly.myPeReader.GetSectionData(directory.RelativeVirtualAddress).GetContent(0, directory.Size);
        var start = (int)myOffset;
        var length = BitConverter.ToInt32(data.AsSpan(start, 4));
        return new System.IO.MemoryStream(data.AsSpan(start + 4, length).ToArray(), false);
      }
    }

    internal MetadataReader Reader { get; }
    internal SignatureTypeProvider SignatureProvider { get; }

    public MetadataLoader Loader { get; }
    public AssemblyNameInfo AssemblyName { get; }
    public AssemblyLocation Location { get; }

    public AssemblyNameInfo[] ReferencedAssembliesNames => Reader.AssemblyReferences.Select(handle =>
    {
      var reference = Reader.GetAssemblyReference(handle).GetAssemblyName();
      return new AssemblyNameInfo(reference.Name, reference.Version, reference.CultureName, reference.GetPublicKeyToken());
    }).ToArray();
    public Guid Mvid { get; }

    internal bool IsCorLib => TypesByName.ContainsKey("System.Object");

    private Dictionary<string, TypeDefinitionHandle> TypesByName
    {
      get
      {
        if (myTypesByName != null) return myTypesByName;
        var byName = new Dictionary<string, TypeDefinitionHandle>();
        foreach (var handle in Reader.TypeDefinitions) byName[GetFullName(handle)] = handle;
        return myTypesByName = byName;
      }
    }

    private Dictionary<string, ExportedTypeHandle> ExportedByName
    {
      get
      {
        if (myExportedByName != null) return myExportedByName;
        var byName = new Dictionary<string, ExportedTypeHandle>();
        foreach (var handle in Reader.ExportedTypes)
        {
          var exported = Reader.GetExportedType(handle);
          if (exported.Implementation.Kind != HandleKind.AssemblyReference) continue;
          var ns = Reader.GetString(exported.Namespace);
          byName[(ns.Length > 0 ? ns + "." : "") + Reader.GetString(exported.Name)] = handle;
        }

        return myExportedByName = byName;
      }
    }

    internal string GetFullName(TypeDefinitionHandle handle)
    {
      var definition = Reader.GetTypeDefinition(handle);
      var name = Reader.GetString(definition.Name);
      var declaring = definition.GetDeclaringType();
      if (!declaring.IsNil) return GetFullName(declaring) + "+" + name;
      var ns = Reader.GetString(definition.Namespace);
      return ns.Length > 0 ? ns + "." + name : name;
    }

    internal MetadataTypeInfo GetTypeInfo(TypeDefinitionHandle handle) => myTypes.GetOrAdd(handle, h => new MetadataTypeInfo(this, h));

    internal MetadataMethod GetMethod(MethodDefinitionHandle handle) => myMethods.GetOrAdd(handle, h => new MetadataMethod(this, h));

    public IMetadataTypeInfo[] GetTypes() =>
      Reader.TypeDefinitions.Select(GetTypeInfo).Where(x => x.Name != "<Module>").ToArray<IMetadataTypeInfo>();

    public IMetadataTypeInfo GetTypeInfoFromQualifiedName(string qualifiedName, bool caseSensitive)
    {
      if (TypesByName.TryGetValue(qualifiedName, out var handle)) return GetTypeInfo(handle);
      if (!caseSensitive)
      {
        var match = TypesByName.Keys.FirstOrDefault(x => string.Equals(x, qualifiedName, StringComparison.OrdinalIgnoreCase));
        if (match != null) return GetTypeInfo(TypesByName[match]);
      }

      // A type forwarded to another assembly is looked up there.
      var topLevelName = qualifiedName.Split('+')[0];
      if (ExportedByName.TryGetValue(topLevelName, out var exportedHandle))
      {
        var exported = Reader.GetExportedType(exportedHandle);
        var target = ResolveAssemblyReference((AssemblyReferenceHandle)exported.Implementation);
        return target?.GetTypeInfoFromQualifiedName(qualifiedName, caseSensitive);
      }

      return null;
    }

    public IMetadataClassType GetTypeFromQualifiedName(string qualifiedName, bool resolveForwarders = true)
    {
      // The resolveForwarders argument is ignored in this stub: a type forwarded to another
      // assembly is always followed through GetTypeInfoFromQualifiedName, whereas the platform
      // follows forwarders only when the flag is set.
      var typeInfo = GetTypeInfoFromQualifiedName(qualifiedName, true) ?? new UnresolvedTypeInfo(qualifiedName, this);
      return new MetadataClassType(typeInfo, Array.Empty<IMetadataType>());
    }

    public IMetadataTypeInfo GetTypeInfoFromToken(MetadataToken token)
    {
      var handle = MetadataTokens.EntityHandle((int)token.Value);
      return handle.Kind switch
      {
        HandleKind.TypeDefinition => GetTypeInfo((TypeDefinitionHandle)handle),
        HandleKind.TypeReference => ResolveTypeReference((TypeReferenceHandle)handle),
        _ => null
      };
    }

    public IMetadataMethod GetMethodFromToken(MetadataToken token)
    {
      var handle = MetadataTokens.EntityHandle((int)token.Value);
      return handle.Kind == HandleKind.MethodDefinition ? GetMethod((MethodDefinitionHandle)handle) : null;
    }

    public IMetadataAccess MetadataAccess => myMetadataAccess ??= new MetadataAccess(this);

    public IMetadataAssemblyInternals Internals => this;

    public IMetadataCustomAttribute[] GetCustomAttributes(string attributeFullName) =>
      GetCustomAttributes(Reader.GetAssemblyDefinition().GetCustomAttributes())
        .Where(x => attributeFullName == null || x.TypeFullName == attributeFullName).ToArray();

    public IMetadataCustomAttribute[] GetCustomAttributes(IMetadataAccess access, MetadataToken ownerToken)
    {
      var assembly = ((MetadataAccess)access).Assembly;
      return assembly.GetCustomAttributes(assembly.Reader.GetCustomAttributes(MetadataTokens.EntityHandle((int)ownerToken.Value)));
    }

    internal IMetadataCustomAttribute[] GetCustomAttributes(CustomAttributeHandleCollection handles) =>
      handles.Select(h => (IMetadataCustomAttribute)new MetadataCustomAttribute(this, h)).ToArray();

    internal IMetadataAssembly ResolveAssemblyReference(AssemblyReferenceHandle handle)
    {
      var reference = Reader.GetAssemblyReference(handle);
      var name = reference.GetAssemblyName();
      return Loader.TryResolve(new AssemblyNameInfo(name.Name, name.Version, name.CultureName, name.GetPublicKeyToken()));
    }

    /// <summary>The definition a type reference names, in this or another assembly; an unresolved placeholder if it cannot be found.</summary>
    internal IMetadataTypeInfo ResolveTypeReference(TypeReferenceHandle handle)
    {
      var reference = Reader.GetTypeReference(handle);
      var name = Reader.GetString(reference.Name);
      var ns = Reader.GetString(reference.Namespace);
      var scope = reference.ResolutionScope;
      if (scope.Kind == HandleKind.TypeReference)
      {
        var declaring = ResolveTypeReference((TypeReferenceHandle)scope);
        var nestedName = declaring.FullyQualifiedName + "+" + name;
        return declaring.IsResolved
          ? declaring.Assembly.GetTypeInfoFromQualifiedName(nestedName, true) ?? new UnresolvedTypeInfo(nestedName, this)
          : new UnresolvedTypeInfo(nestedName, this);
      }

      var fullName = ns.Length > 0 ? ns + "." + name : name;
      IMetadataAssembly target = scope.Kind == HandleKind.AssemblyReference ? ResolveAssemblyReference((AssemblyReferenceHandle)scope) : this;
      return target?.GetTypeInfoFromQualifiedName(fullName, true) ?? new UnresolvedTypeInfo(fullName, this);
    }

    /// <summary>A corlib type by name, e.g. "System.Int32".</summary>
    internal IMetadataClassType GetCorLibType(string fullName)
    {
      var corLib = IsCorLib ? this : Loader.CorLib;
      return corLib.GetTypeFromQualifiedName(fullName, true);
    }

    public override string ToString() => AssemblyName.ToString();

    public void Dispose() => myPeReader.Dispose();
  }
}
