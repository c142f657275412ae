// Stand-in for the vendor platform's SettingsFactoryOptions: how a settings file is opened.
namespace JetBrains.Application.Settings
{
  public enum SettingsFactoryOptions
  {
    None
  }
}
