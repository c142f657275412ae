// Stand-in for the vendor platform's MelbeTraBuildSettingsManager: the settings of the incremental build (a part of the platform's
// incremental build engine, which is not rebuilt here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Services
{
  [SolutionComponent]
  public class MelbeTraBuildSettingsManager : IMelbeTraBuildSettingsManager
  {
  }
}
