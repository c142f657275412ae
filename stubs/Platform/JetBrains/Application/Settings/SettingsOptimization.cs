// Stand-in for the vendor platform's SettingsOptimization: how a whole settings key is read.
namespace JetBrains.Application.Settings
{
  public enum SettingsOptimization
  {
    OptimizeDefault,
    DoMeSlowly
  }
}
