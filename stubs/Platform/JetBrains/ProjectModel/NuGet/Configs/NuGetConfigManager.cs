// Stand-in for the vendor platform's NuGetConfigManager: NuGet's settings for the solution (the
// NuGet.Config files from the solution's folder up, the user's and the machine's), the effective
// configuration read from them and the package sources they name.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using NuGet.Configuration;

namespace JetBrains.ProjectModel.NuGet.Configs
{
  [SolutionComponent]
  public class NuGetConfigManager
  {
    public NuGetConfigManager(Lifetime lifetime, ISolution solution)
    {
      Settings = global::NuGet.Configuration.Settings.LoadDefaultSettings(solution.SolutionDirectory.FullPath);
      EffectiveConfig = new Property<NuGetSmartConfig>(lifetime, "NuGetConfigManager.EffectiveConfig") { Value = new NuGetSmartConfig(new NuGetConfig(Settings)) };
    }

    public ISettings Settings { get; }

    public IProperty<NuGetSmartConfig> EffectiveConfig { get; }

    /// <summary>Fires when a NuGet.Config of the solution changes.</summary>
    public ISignal<Unit> OnChangesInConfig { get; } = new Signal<Unit>();

    /// <summary>The package sources that the settings enable, in their order.</summary>
    public IReadOnlyList<PackageSource> GetEnabledPackageSources() =>
      new PackageSourceProvider(Settings).LoadPackageSources().Where(source => source.IsEnabled).ToList();
  }
}
