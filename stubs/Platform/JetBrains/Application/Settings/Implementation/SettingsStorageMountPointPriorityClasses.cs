// Stand-in for the vendor platform's SettingsStorageMountPointPriorityClasses: the priorities of the
// kinds of settings layers (a higher one overrides a lower one).
namespace JetBrains.Application.Settings.Implementation
{
  public static class SettingsStorageMountPointPriorityClasses
  {
    public const double TemporaryOverrideWriteOperations = 1e+08;
  }
}
