/*
 * Collects the transitive references of a set of root assemblies with a work list and a set of
 * names already taken. Two methods load metadata through a resolver over the folder of a given
 * assembly. They skip assemblies that fail to load and those the framework predicate accepts. The
 * third method reads reference tables straight from a build's dll and exe files with a PE reader.
 * In every result each accepted name appears once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using JetBrains.Util;
using JetBrains.Util.Extension;

namespace JetBrains.Rider.Backend.Features.Util
{
  public static class AssembliesUtil
  {
    public static List<string> GetAllAssemblyDependencies(
      Lifetime lifetime, Assembly thisAssembly, Func<VirtualFileSystemPath, bool> isFrameworkAssembly,
      params string[] rootAssemblies) =>
      GetAllAssemblyDependenciesWithPaths(lifetime, thisAssembly, isFrameworkAssembly, rootAssemblies).Select(x => x.name).ToList();

    /// <summary>
    /// The same walk, with the file each assembly was read from.
    /// </summary>
    public static List<(string name, VirtualFileSystemPath path)> GetAllAssemblyDependenciesWithPaths(
      Lifetime lifetime, Assembly thisAssembly, Func<VirtualFileSystemPath, bool> isFrameworkAssembly,
      params string[] rootAssemblies)
    {
      // References resolve against the folder that holds thisAssembly, so a dependency stored
      // elsewhere fails to load and is skipped.
      var referencingAssembly = thisAssembly.GetPath().Parent;
      var referenceResolver = new AssemblyResolverOnFolders(MetadataProviderFactory.DefaultProvider,
        referencingAssembly.ToVirtualFileSystemPath());

      using var loader = new MetadataLoader(MetadataProviderFactory.DefaultProvider,
        referenceResolver, hasRuntimePack: false, hasRuntimeIndependentPack: true);

      var processedAssemblies = new HashSet<string>();
      var result = new List<(string name, VirtualFileSystemPath path)>();
      var assembliesToProcess = rootAssemblies.Select(AssemblyNameInfo.Parse).ToList();

      while (!assembliesToProcess.IsEmpty())
      {
        lifetime.ThrowIfNotAlive();

        var assemblyNameInfo = assembliesToProcess.Pop();

        // Names are compared by simple name, case-sensitively, so two versions of one assembly are
        // taken only once.
        if (processedAssemblies.Contains(assemblyNameInfo.Name))
          continue;

        var assembly = loader.TryLoad(assemblyNameInfo, JetFunc<AssemblyNameInfo>.True, true);
        // An assembly that fails to load is not recorded as processed, so each later reference to
        // it triggers another load attempt.
        if (assembly == null)
          continue;

        var psi = assembly.Location?.AssemblyPhysicalPath;
        // Framework assemblies are neither returned nor followed. An assembly with no physical
        // path skips this test and is kept with a null path.
        if (psi != null && isFrameworkAssembly(psi))
          continue;

        processedAssemblies.Add(assemblyNameInfo.Name);
        result.Add((assemblyNameInfo.Name, psi));
        // The name is marked before its references are queued, so a cycle that leads back to it
        // stops at the check above.
        assembliesToProcess.AddRange(assembly.ReferencedAssembliesNames);
      }

      return result;
    }

    /// <summary>
    /// The same walk over a build's output files: the simple names of the root assemblies and of
    /// the assemblies among the files that they reference; references that no file holds (the
    /// framework's) are not followed, and a root that no file holds is logged.
    /// </summary>
    public static List<string> GetAssemblyDependenciesOnBuild(
      Lifetime lifetime, IEnumerable<JetBrains.Util.Storage.ImmutableFileItem> binaries, ILogger logger,
      params string[] rootAssemblies)
    {
      // Files are keyed by file name without extension, ignoring case. If Foo.dll and Foo.exe are
      // both present, only the one that comes first in binaries is read.
      var files = binaries
        .Where(item => item.RelativePath.ExtensionNoDot is "dll" or "exe")
        .GroupBy(item => System.IO.Path.GetFileNameWithoutExtension(item.RelativePath.Name), StringComparer.OrdinalIgnoreCase)
        .ToDictionary(group => group.Key, group => group.First(), StringComparer.OrdinalIgnoreCase);

      var result = new List<string>();
      var processedAssemblies = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      var assembliesToProcess = new List<string>(rootAssemblies);
      while (!assembliesToProcess.IsEmpty())
      {
        lifetime.ThrowIfNotAlive();
        var name = assembliesToProcess.Pop();
        // A name that is already in the set is skipped here. Unlike the walk above, this
        // comparison ignores case.
        if (!processedAssemblies.Add(name))
          continue;
        if (!files.TryGetValue(name, out var file))
        {
          if (rootAssemblies.Contains(name))
            logger.Warn($"The build's files hold no assembly {name}");
          continue;
        }

        result.Add(name);
        // The PE reader parses the in-memory bytes of the file, and it is disposed at the end of
        // each loop pass.
        using var reader = new System.Reflection.PortableExecutable.PEReader(System.Collections.Immutable.ImmutableArray.Create(file.Content));
        var metadata = System.Reflection.Metadata.PEReaderExtensions.GetMetadataReader(reader);
        // Reference names are simple names without version, so they match the keys of files.
        assembliesToProcess.AddRange(metadata.AssemblyReferences.Select(handle => metadata.GetString(metadata.GetAssemblyReference(handle).Name)));
      }

      return result;
    }
  }
}
