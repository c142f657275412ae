/*
 * Offers the detected .NET Core runtimes as choices for the .NET Core CLI executable path setting.
 * Each runtime's executable path goes through PathUniqueficatorUtil.FixPaths, and the result for
 * that path becomes the option's display text. The options are wrapped in a
 * PathBasedToolsetOptionProvider bound to DotNetCliExePath. Changing the selection fires the build
 * tool factory's Reload signal.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.platforms;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Options.Toolsets;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.ToolsetAndBuild
{
  [ShellComponent]
  public class DotNetCoreCliOptionProviderFactory : IToolsetOptionProviderFactory
  {
    readonly BuildToolOptionProviderFactory myBuildToolOptionProviderFactory;

    public DotNetCoreCliOptionProviderFactory(BuildToolOptionProviderFactory buildToolOptionProviderFactory)
    {
      myBuildToolOptionProviderFactory = buildToolOptionProviderFactory;
    }

    public ToolsetOptionProviderBase Create(Lifetime lifetime, IContextBoundSettingsStore optionsSettingsSmartContext,
      [CanBeNull] ISolution solution)
    {
      var runtimes = DotNetCoreRuntimesDetector.DetectDotNetCoreRuntimes();
      var pathList = runtimes.ToList(it => new Pair<VirtualFileSystemPath, string>(it.ExePath, it.ExePath.FileAccessPath));
      // All paths go in as one group under one key, and the key selector returns that same key, so
      // they are made distinct against each other.
      var fixedPaths = PathUniqueficatorUtil.FixPaths(
        new Dictionary<string, List<Pair<VirtualFileSystemPath, string>>> { { "", pathList } }, _ => "", false);
      var toolsetList = runtimes.Select(t => ToolsetOptionValueWithPath.Create(fixedPaths[t.ExePath],
          t.ExePath.ToNativeFileSystemPath(), null)).ToList();
      var provider = new PathBasedToolsetOptionProvider(lifetime, optionsSettingsSmartContext, toolsetList,
        s => s.DotNetCliExePath, ".NET Core CLI executable path:");
      // The handler is tied to the page lifetime, so the Reload firing stops when that lifetime
      // ends.
      provider.Current.Change.Advise(lifetime, () =>
      {
        myBuildToolOptionProviderFactory.Reload.Fire();
      });
      return provider;
    }

    public int Priority => 20;
  }
}
