/*
 * Lists the files to copy to a remote environment for the sidecar: its assembly dependency
 * closure, its deps.json file, and runtimeconfig.json variants chosen by the target platform. All
 * source files are resolved from the folder holding this class's own assembly. Assemblies keep
 * their subfolder layout under the remote bin folder, and the config files land directly in it.
 * Running from sources yields the same list. Post-processing does nothing and no version is
 * reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Interaction.Deploy;
using JetBrains.Application.Parts;
using JetBrains.HabitatDetector;
using JetBrains.Ijent;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Features.Util;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Ijent;

[ZoneMarker(typeof(IIjentZone))]
[ShellComponent(Instantiation.DemandAnyThread)]
public class IjentSideCarDeploymentResource : IRemoteEnvironmentDeploymentResource
{
  /// <summary>
  /// This is the base file name for the sidecar; every deployed config file name and both
  /// dependency-walk roots derive from it.
  /// </summary>
  private const string ASSEMBLY_NAME = "JetBrains.Ijent.Sidecar";


  public string Id => "ijent-sidecar";
  public string Name => "Ijent Sidecar";

  [CanBeNull]
  public string Version => null;

  public IEnumerable<EntryForDeploy> GetEntries(Lifetime lifetime, JetRuntimeId runtimeId, RiderRemoteEnvironmentFolders commonFolders)
  {
    // Source files are taken from the folder that contains this class's assembly.
    var agentBinDir = typeof(IjentSideCarDeploymentResource).Assembly.GetPath().Parent;
    // Assembly entries come first, followed by deps.json and the runtime configs.
    return GetAssemblies(lifetime, agentBinDir, commonFolders).Concat(GetAdditionalFiles(agentBinDir, runtimeId, commonFolders));
  }

  public IEnumerable<EntryForDeploy> GetEntriesWhenRunningFromSources(
    Lifetime lifetime,
    JetRuntimeId runtimeId,
    RiderRemoteEnvironmentFolders commonFolders)
  {
    return GetEntries(lifetime, runtimeId, commonFolders);
  }

  public void PostProcessDeployedFiles(VirtualFileSystemPath baseFolder)
  {
  }

  private static IEnumerable<EntryForDeploy> GetAdditionalFiles(
    [NotNull] FileSystemPath binDir,
    JetRuntimeId runtimeId,
    [NotNull] RiderRemoteEnvironmentFolders commonFolders)
  {
    var result = new List<EntryForDeploy>
    {
      new(binDir / $"{ASSEMBLY_NAME}.deps.json", commonFolders.BinDir)
    };
    result.AddRange(GetRuntimeConfigs(runtimeId, binDir, commonFolders));
    return result;
  }

  private static IEnumerable<EntryForDeploy> GetRuntimeConfigs(
    [NotNull] JetRuntimeId runtimeId,
    [NotNull] FileSystemPath binDir,
    [NotNull] RiderRemoteEnvironmentFolders commonFolders)
  {
    // The unsuffixed config is always included, so on Windows the list holds four entries:
    // Sidecar.runtimeconfig.json plus the .windows, .ni.windows and .windows.launcher variants.
    var result = new List<EntryForDeploy>
    {
      CreateRuntimeConfigEntry("", binDir, commonFolders)
    };
    if (runtimeId.Platform == JetPlatform.Windows)
    {
      result.Add(CreateRuntimeConfigEntry(".windows", binDir, commonFolders));
      result.Add(CreateRuntimeConfigEntry(".ni.windows", binDir, commonFolders));
      result.Add(CreateRuntimeConfigEntry(".windows.launcher", binDir, commonFolders));
    }
    else
    {
      // Any non-Windows platform gets two variants, .netcore and .ni.netcore, making three entries
      // in total.
      result.Add(CreateRuntimeConfigEntry(".netcore", binDir, commonFolders));
      result.Add(CreateRuntimeConfigEntry(".ni.netcore", binDir, commonFolders));
    }

    return result;
  }
  private static EntryForDeploy CreateRuntimeConfigEntry(
    [NotNull] string suffix,
    [NotNull] FileSystemPath binDir,
    [NotNull] RiderRemoteEnvironmentFolders commonFolders)
  {
    return new EntryForDeploy(
      binDir / $"{ASSEMBLY_NAME}{suffix}.runtimeconfig.json", commonFolders.BinDir);
  }

  private static IEnumerable<EntryForDeploy> GetAssemblies(Lifetime lifetime,
    [NotNull] FileSystemPath binDir,
    [NotNull] RiderRemoteEnvironmentFolders commonFolders)
  {
    // This walks this assembly's dependencies, starting from the root names returned by GetRoots.
    var onlyActuallyRequiredAssemblies = AssembliesUtil.GetAllAssemblyDependenciesWithPaths(lifetime,
      typeof(IjentSideCarDeploymentResource).Assembly, JetFunc<VirtualFileSystemPath>.False, GetRoots());

    return onlyActuallyRequiredAssemblies
      .Where(x => x.path != null)
      .Select(x => CreateEntryFromAssembly(x.path, binDir, commonFolders));
  }


  [NotNull]
  private static string[] GetRoots()
  {
    // Both the .exe and .dll names reduce to the same name without extension, so the array holds
    // two equal roots.
    return new[]
      {
        $"{ASSEMBLY_NAME}.exe",
        $"{ASSEMBLY_NAME}.dll"
      }
      .Select(x => FileSystemPath.Parse(x, FileSystemPathInternStrategy.Neighbour).NameWithoutExtension)
      .ToArray();
  }

  [NotNull]
  private static EntryForDeploy CreateEntryFromAssembly(
    [NotNull] VirtualFileSystemPath assemblyPath,
    [NotNull] FileSystemPath binDir,
    [NotNull] RiderRemoteEnvironmentFolders commonFolders)
  {
    FileSystemPath fullFileSystemPath = assemblyPath.ToNativeFileSystemPath();
    // The subfolder layout is kept: an assembly in binDir/x targets BinDir/x, and one directly in
    // binDir maps to BinDir itself.
    RelativePath fromBinFolderPath =
      commonFolders.BinDir.Combine(fullFileSystemPath.Parent.MakeRelativeTo(binDir));
    return new EntryForDeploy(fullFileSystemPath, fromBinFolderPath.ToString());
  }
}
