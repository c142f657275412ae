// Stand-in for the vendor platform's shell component behind ISettingsOptimization: the one way the
// stand-in store reads a whole key.
namespace JetBrains.Application.Settings
{
  [ShellComponent]
  public class SettingsOptimizationComponent : ISettingsOptimization
  {
  }
}
