// Stand-in for the vendor platform's ConfigFileMountPointAvailability: a settings layer read from a
// configuration file of a kind (such as an editor configuration file).
namespace JetBrains.Application.Settings.Implementation
{
  public sealed class ConfigFileMountPointAvailability : IIsAvailable
  {
    public ConfigFileMountPointAvailability(object configFileType) { ConfigFileType = configFileType; }

    public object ConfigFileType { get; }
  }
}
