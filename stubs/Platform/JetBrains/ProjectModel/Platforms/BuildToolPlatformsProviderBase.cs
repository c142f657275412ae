// Stand-in for the vendor platform's BuildToolPlatformsProviderBase: a platforms provider that asks
// each build tool found on this machine (the SDKs' MSBuild and Mono's) for its compile platforms.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Platform;
using JetBrains.Application.platforms;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Platforms
{
  public abstract class BuildToolPlatformsProviderBase : IPlatformsProvider
  {
    private readonly BuildToolContainer myBuildToolContainer;

    protected BuildToolPlatformsProviderBase(Lifetime lifetime, ISettingsStore settingsStore, BuildToolContainer buildToolContainer)
    {
      myBuildToolContainer = buildToolContainer;
    }

    public abstract int Priority { get; }
    public abstract bool ImmutableAssembliesInFileSystem { get; }

    protected abstract bool GetFromBuildTool(IBuildTool buildTool, List<CompilePlatform> result);

    public IReadOnlyList<CompilePlatform> GetPlatforms()
    {
      var toolsets = DotNetCoreInstallationsDetector.DetectInstallations(InteractionContext.Local)
        .SelectMany(cli => cli.Sdks.Select(sdk => new DotNetCoreToolset(cli, sdk)));
      var monoRoots = MonoRuntimeDetector.DetectWellKnownMonoRuntimes().Select(mono => mono.RootPath);
      var environment = BuildToolEnvironment.Create(VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.Local), new VirtualFileSystemPath[0], toolsets, monoRoots);
      var result = new List<CompilePlatform>();
      foreach (var buildTool in myBuildToolContainer.Discover(environment))
        GetFromBuildTool(buildTool, result);
      return result;
    }
  }
}
