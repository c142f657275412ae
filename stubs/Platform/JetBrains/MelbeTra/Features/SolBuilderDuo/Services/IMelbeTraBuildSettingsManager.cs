// Stand-in for the vendor platform's IMelbeTraBuildSettingsManager: the settings of the incremental build (a part of the platform's
// incremental build engine, which is not rebuilt here).
namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Services
{
  public interface IMelbeTraBuildSettingsManager
  {
  }
}
