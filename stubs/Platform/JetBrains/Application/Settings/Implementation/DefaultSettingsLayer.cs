// Stand-in for the vendor platform's default settings layer: the values the HaveDefaultSettings
// components give, by entry and index (null for a scalar entry), which the store reads under the
// values written to it.
namespace JetBrains.Application.Settings.Implementation
{
  public static class DefaultSettingsLayer
  {
    public static readonly SettingsStorageMountPoint Instance = new SettingsStorageMountPoint("Default");
  }
}
