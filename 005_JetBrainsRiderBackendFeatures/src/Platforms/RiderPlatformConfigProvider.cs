/*
 * Supplies Rider platform data. On non-Windows hosts the root web config folder comes from the
 * detected Mono runtime, and on Windows the base lookup is used. A separate platforms provider
 * scans each build tool's TargetFrameworkRootPath values for compile platforms.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Platform;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Autodetect.Advanced;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.ProjectModel.Platforms;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Platforms
{
  [ShellComponent]
  public class RiderPlatformConfigProvider : DefaultPlatformConfigProvider
  {
    private readonly RiderApplicationRuntime myRiderApplicationRuntime;

    public RiderPlatformConfigProvider(Lifetime lifetime, ILogger logger, IShellLocks locks,
      IPlatformManager platformManager, RiderApplicationRuntime riderApplicationRuntime)
      : base(lifetime, logger, locks, platformManager)
    {
      myRiderApplicationRuntime = riderApplicationRuntime;
      // Only the non-Windows lookup depends on the runtime, so a runtime change calls Invalidate
      // only there.
      if (!PlatformUtil.IsRunningUnderWindows)
        myRiderApplicationRuntime.Changed.Advise(lifetime, () => Invalidate());
    }

    private VirtualFileSystemPath CalculateMonoWebConfigFolderPath([NotNull] TargetFrameworkId targetFrameworkId)
    {
      // A remote solution context gets an empty path for that context, because the lookup below
      // builds local paths.
      if (!InteractionContext.SolutionContext.IsLocal())
        return VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext);

      var monoRuntimeOrNull = myRiderApplicationRuntime.GetMonoRuntime();
      if (monoRuntimeOrNull == null)
        return VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.Local);

      // Example: a runtime rooted at /opt/mono gives /opt/mono/etc/mono. If that folder is
      // missing, the fixed /etc/mono path is used without checking whether it exists.
      VirtualFileSystemPath configFolder = monoRuntimeOrNull.RootPath / "etc" / "mono";
      if (!configFolder.ExistsDirectory)
        configFolder = "/etc/mono".ParseVirtualPathSafe(InteractionContext.Local);

      // Versions above 4.0, such as 4.7.2, use the 4.5 folder. Versions below 4.0, such as 3.5,
      // use the 2.0 folder. Exactly 4.0 uses the 4.0 folder.
      if (targetFrameworkId.Version > new Version(4, 0))
        return configFolder.Combine("4.5");

      if (targetFrameworkId.Version < new Version(4, 0))
        return configFolder.Combine("2.0");

      if (targetFrameworkId.Version == new Version(4, 0))
        return configFolder.Combine("4.0");

      return VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.Local);
    }

    public override VirtualFileSystemPath GetRootWebConfigPath(TargetFrameworkId targetFrameworkId)
    {
      // The base GetOrCreate is given the Mono calculation for this target framework.
      if (!PlatformUtil.IsRunningUnderWindows)
        return GetOrCreate(targetFrameworkId, CalculateMonoWebConfigFolderPath);
      return base.GetRootWebConfigPath(targetFrameworkId);
    }
  }

  [PlatformsProvider]
  public class TargetFrameworkRootPlatformsProvider : BuildToolPlatformsProviderBase
  {
    private readonly IBuildToolWellKnownPropertiesStore myStore;

    public TargetFrameworkRootPlatformsProvider(Lifetime lifetime, ISettingsStore settingsStore,
      BuildToolContainer buildToolContainer, IBuildToolWellKnownPropertiesStore store)
      : base(lifetime, settingsStore, buildToolContainer)
    {
      myStore = store;
    }

    public override int Priority
    {
      get { return 40; }
    }

    public override bool ImmutableAssembliesInFileSystem
    {
      get { return true; }
    }

    protected override bool GetFromBuildTool(IBuildTool buildTool, System.Collections.Generic.List<CompilePlatform> result)
    {
      // If there is no properties container or no TargetFrameworkRootPath value, the tool
      // contributes nothing and the method reports false.
      var container = myStore.Get(buildTool);
      if (container == null)
        return false;

      var values = container.GetValues("TargetFrameworkRootPath");
      if (values.IsEmpty())
        return false;

      // Each value is parsed as a path in the solution context, and the platforms found in it are
      // appended to result.
      foreach (var value in values)
        PlatformUtils.FindPlatformsInDirectory(value.ParseVirtualPathSafe(InteractionContext.SolutionContext), result);

      // Returns true if result holds any platform after the scan, including entries that were
      // already present before this call.
      return result.Any();
    }
  }
}
