// Stand-in for the vendor platform's MetadataLoader: reads assemblies from their files through
// System.Reflection.Metadata and resolves the assemblies they reference from the folders it knows
// (each loaded assembly's own folder and the running framework's folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.Impl;
using JetBrains.Metadata.Utils;
using JetBrains.Util;

namespace JetBrains.Metadata.Reader.API
{
  public class MetadataLoader : IDisposable
  {
    private readonly Dictionary<string, MetadataAssembly> myByPath = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, IMetadataAssembly> myByName = new(StringComparer.OrdinalIgnoreCase);
    private readonly List<string> mySearchFolders = new();
    private readonly object myLock = new();

    public MetadataLoader(VirtualFileSystemPath[] searchFolders) : this(Array.ConvertAll(searchFolders, folder => folder.ToNativeFileSystemPath()))
    {
    }

    public MetadataLoader(params FileSystemPath[] searchFolders) : this(searchFolders, true)
    {
    }

    /// <summary>
    /// A loader that resolves references from the resolver's folders, and from the running
    /// framework's folder only where it has the runtime pack. The runtime-independent pack (the
    /// reference assemblies) is not held apart from the folders here.
    /// </summary>
    public MetadataLoader(IMetadataProvider provider, AssemblyResolverOnFolders resolver, bool hasRuntimePack, bool hasRuntimeIndependentPack)
      : this(resolver.Folders.Select(folder => folder.ToNativeFileSystemPath()).ToArray(), hasRuntimePack)
    {
    }

    private MetadataLoader(FileSystemPath[] searchFolders, bool searchRuntime)
    {
      foreach (var folder in searchFolders) AddSearchFolder(folder.FullPath);
      if (searchRuntime) AddSearchFolder(Path.GetDirectoryName(typeof(object).Assembly.Location));
    }

    private void AddSearchFolder(string folder)
    {
      if (!string.IsNullOrEmpty(folder) && !mySearchFolders.Contains(folder, StringComparer.OrdinalIgnoreCase))
        mySearchFolders.Add(folder);
    }

    public IMetadataAssembly LoadFrom(FileSystemPath path)
    {
      var fullPath = Path.GetFullPath(path.FullPath);
      lock (myLock)
      {
        if (myByPath.TryGetValue(fullPath, out var loaded)) return loaded;
        var assembly = new MetadataAssembly(this, FileSystemPath.Parse(fullPath), File.ReadAllBytes(fullPath));
        myByPath[fullPath] = assembly;
        myByName[assembly.AssemblyName.Name] = assembly;
        AddSearchFolder(Path.GetDirectoryName(fullPath));
        return assembly;
      }
    }

    /// <summary>The assembly of the location (its module, with its manifest).</summary>
    public IMetadataAssembly LoadAssemblyModule(AssemblyLocation location) => LoadFrom(location.AssemblyPhysicalPath.ToNativeFileSystemPath());

    /// <summary>Null when the file is missing or is not an assembly.</summary>
    public IMetadataAssembly TryLoadFrom(FileSystemPath path)
    {
      try
      {
        return path == null || !File.Exists(path.FullPath) ? null : LoadFrom(path);
      }
      catch (BadImageFormatException)
      {
        return null;
      }
    }

    /// <summary>Null when the file is missing or is not an assembly.</summary>
    /// <summary>The assembly of the file, or null; the predicate (which referenced assemblies to load too) is not needed here, as references load on demand.</summary>
    public IMetadataAssembly TryLoadFrom(VirtualFileSystemPath path, System.Func<AssemblyNameInfo, bool> loadReferencePredicate) => TryLoadFrom(path.ToNativeFileSystemPath());

    public IMetadataAssembly TryLoadFrom(VirtualFileSystemPath path, System.Func<AssemblyNameInfo, bool> loadReferencePredicate, bool loadReferencesLazily) => TryLoadFrom(path.ToNativeFileSystemPath());

    public IMetadataAssembly TryLoadFrom(AssemblyLocation location) => TryLoadFrom(location?.AssemblyPhysicalPath?.ToNativeFileSystemPath());

    /// <summary>
    /// A loaded assembly with the name, or (where it may search) one found in the search folders;
    /// null if none, or if the found assembly's name is not accepted.
    /// </summary>
    public IMetadataAssembly TryLoad(AssemblyNameInfo name, Func<AssemblyNameInfo, bool> accept, bool searchFolders)
    {
      IMetadataAssembly loaded;
      lock (myLock) myByName.TryGetValue(name.Name, out loaded);
      var assembly = loaded ?? (searchFolders ? TryResolve(name) : null);
      return assembly != null && accept(assembly.AssemblyName) ? assembly : null;
    }

    /// <summary>A loaded assembly with the name, or one found in the search folders; null if none.</summary>
    public IMetadataAssembly TryResolve(AssemblyNameInfo name)
    {
      lock (myLock)
      {
        if (myByName.TryGetValue(name.Name, out var known)) return known;
      }

      foreach (var folder in mySearchFolders.ToArray())
      {
        var candidate = Path.Combine(folder, name.Name + ".dll");
        if (File.Exists(candidate)) return TryLoadFrom(FileSystemPath.Parse(candidate));
      }

      lock (myLock)
      {
        myByName[name.Name] = null;
      }

      return null;
    }

    /// <summary>The assembly that defines System.Object: the one loaded, else the running framework's.</summary>
    public IMetadataAssembly CorLib =>
      myByPath.Values.FirstOrDefault(x => x.IsCorLib) ?? LoadFrom(FileSystemPath.Parse(typeof(object).Assembly.Location));

    public void Dispose()
    {
      lock (myLock)
      {
        foreach (var assembly in myByPath.Values) assembly.Dispose();
        myByPath.Clear();
        myByName.Clear();
      }
    }
  }
}
