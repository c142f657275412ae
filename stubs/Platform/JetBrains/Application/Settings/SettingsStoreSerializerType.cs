// Stand-in for the vendor platform's SettingsStoreSerializerType: how a settings entry's value is
// written to a settings file.
namespace JetBrains.Application.Settings
{
  public enum SettingsStoreSerializerType
  {
    Default,
    Xml
  }
}
