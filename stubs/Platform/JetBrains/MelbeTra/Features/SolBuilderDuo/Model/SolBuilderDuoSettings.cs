// Stand-in for the vendor platform's SolBuilderDuoSettings: which builder builds the solution.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Model
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Solution builder")]
  public class SolBuilderDuoSettings
  {
    [SettingsEntry(UseMsbuildSolutionBuilderFlag.UseOwnBuilder, "How the solution is built")] public UseMsbuildSolutionBuilderFlag UseMsbuildSolutionBuilder { get; set; }
  }
}
