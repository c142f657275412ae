/*
 * Builds the list of files to deploy to a remote environment for the MSBuild side. Starting from
 * the MSBuild task, event logger and auto-detect task assemblies, it gathers their dependency
 * closure with paths. Each resolved assembly becomes an entry whose target folder keeps its
 * location relative to this assembly's own bin folder, placed under the remote bin folder. Running
 * from sources yields the same entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Interaction.Deploy;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost;
using JetBrains.Rider.Backend.Features.Util;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.MsBuild;

[ShellComponent(InstantiationEx.LegacyDefault)]
public class MsBuildRemoteEnvironmentDeploymentResource : IRemoteEnvironmentDeploymentResource
{
  public string Id => "rider.msbuild";
  public string Name => "Rider MSBuild Parts";
  public string? Version => null;

  /// <summary>
  /// Dependencies whose path could not be resolved are dropped before mapping, so each entry has a
  /// real source file.
  /// </summary>
  [NotNull, ItemNotNull]
  public IEnumerable<EntryForDeploy> GetEntries(Lifetime lifetime,
    JetRuntimeId runtimeId, 
    [NotNull] RiderRemoteEnvironmentFolders commonFolders)
  {
    var thisAssembly = typeof(MsBuildRemoteEnvironmentDeploymentResource).Assembly;
    var binDir = thisAssembly.GetPath().Parent;
    return AssembliesUtil
      .GetAllAssemblyDependenciesWithPaths(lifetime, thisAssembly, JetFunc<VirtualFileSystemPath>.False, GetRoots())
      .Where(x=>x.path != null)
      .Select(x =>CreateEntryFromAssembly(x.path!, binDir, commonFolders));
  }

  [NotNull, ItemNotNull]
  public IEnumerable<EntryForDeploy> GetEntriesWhenRunningFromSources(Lifetime lifetime,
    JetRuntimeId runtimeId,
    [NotNull] RiderRemoteEnvironmentFolders commonFolders)
  {
    // Same entries either way, because the dependency walk works from this assembly's actual
    // location.
    return GetEntries(lifetime, runtimeId, commonFolders);
  }

  public void PostProcessDeployedFiles(VirtualFileSystemPath baseFolder)
  {
  }

  /// <summary>
  /// Only the file name without extension is kept, since the dependency search takes names and not
  /// paths.
  /// </summary>
  [NotNull]
  private static string[] GetRoots() => new[] {
    MsBuildAssemblies.MsBuildTaskV17, 
    MsBuildAssemblies.MsBuildTaskV15,
    MsBuildAssemblies.MsBuildTaskV4,
    MsBuildAssemblies.MsBuildEventLogger,
    MsBuildAssemblies.MsBuildAutoDetectTask
  }.Select(x => FileSystemPath.Parse(x, FileSystemPathInternStrategy.Default).NameWithoutExtension).ToArray()!;

  /// <summary>
  /// The target is a folder, not a file. For example, a dependency at &lt;bin&gt;/x64/A.dll gets
  /// the target &lt;remote bin&gt;/x64.
  /// </summary>
  [NotNull]
  private static EntryForDeploy CreateEntryFromAssembly([NotNull] VirtualFileSystemPath assemblyPath,
    [NotNull] FileSystemPath binDir,
    [NotNull] RiderRemoteEnvironmentFolders commonFolders)
  {
    var nativePath = assemblyPath.ToNativeFileSystemPath()!;
    var strippedPath = commonFolders.BinDir
      .Combine(nativePath.Parent.MakeRelativeTo(binDir));
    return new EntryForDeploy(nativePath, strippedPath.ToString());
  }
}
