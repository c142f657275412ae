// Stand-in for the vendor platform's settings factory: opens live settings files.
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.Settings
{
  [ShellComponent]
  public class SettingsFactory : ISettingsFactory
  {
    public SettingsFileLive OpenLiveSettingsFile(FileSystemPath path, Lifetime lifetime, SettingsFactoryOptions options = SettingsFactoryOptions.None) =>
      new SettingsFileLive(path, lifetime);
  }
}
