// Stand-in for the vendor platform's SettingsCacheManager: the caches of settings' values (the stand-in's
// settings are read from their store each time, so it keeps none).
using JetBrains.Application;

namespace JetBrains.ProjectModel.Settings.Cache
{
  [ShellComponent]
  public class SettingsCacheManager
  {
  }
}
