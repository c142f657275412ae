<<<<<<< HEAD
// Stand-in for the vendor platform's NuGetConfigManager: the NuGet configuration that holds for the
// solution's folder.
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
=======
// Stand-in for the vendor platform's NuGetConfigManager: NuGet's settings for the solution (the
// NuGet.Config files from the solution's folder up, the user's and the machine's) and the package
// sources they name.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
>>>>>>> task-005d
using NuGet.Configuration;

namespace JetBrains.ProjectModel.NuGet.Configs
{
  [SolutionComponent]
  public class NuGetConfigManager
  {
<<<<<<< HEAD
    public NuGetConfigManager(Lifetime lifetime, ISolution solution)
    {
      EffectiveConfig = new Property<NuGetSmartConfig>(lifetime, "NuGetConfigManager.EffectiveConfig")
      {
        Value = new NuGetSmartConfig(new NuGetConfig(global::NuGet.Configuration.Settings.LoadDefaultSettings(solution.SolutionDirectory.FullPath)))
      };
    }

    public IProperty<NuGetSmartConfig> EffectiveConfig { get; }
=======
    public NuGetConfigManager(ISolution solution)
    {
      Settings = global::NuGet.Configuration.Settings.LoadDefaultSettings(solution.SolutionDirectory.FullPath);
    }

    public ISettings Settings { get; }

    /// <summary>Fires when a NuGet.Config of the solution changes.</summary>
    public ISignal<Unit> OnChangesInConfig { get; } = new Signal<Unit>();

    /// <summary>The package sources that the settings enable, in their order.</summary>
    public IReadOnlyList<PackageSource> GetEnabledPackageSources() =>
      new PackageSourceProvider(Settings).LoadPackageSources().Where(source => source.IsEnabled).ToList();
>>>>>>> task-005d
  }
}
