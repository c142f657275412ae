// Stand-in for the vendor platform's NuGetConfigManager: the NuGet configuration that holds for the
// solution's folder.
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
      EffectiveConfig = new Property<NuGetSmartConfig>(lifetime, "NuGetConfigManager.EffectiveConfig")
      {
        Value = new NuGetSmartConfig(new NuGetConfig(global::NuGet.Configuration.Settings.LoadDefaultSettings(solution.SolutionDirectory.FullPath)))
      };
    }

    public IProperty<NuGetSmartConfig> EffectiveConfig { get; }
  }
}
