// Stand-in for the vendor platform's ISettingsFactory: opens a settings file of its own, outside the
// settings layers, for as long as a lifetime lasts.
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.Settings
{
  public interface ISettingsFactory
  {
    SettingsFileLive OpenLiveSettingsFile(FileSystemPath path, Lifetime lifetime, SettingsFactoryOptions options = SettingsFactoryOptions.None);
  }
}
