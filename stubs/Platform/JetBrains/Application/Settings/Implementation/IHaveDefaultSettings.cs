// Stand-in for the vendor platform's IHaveDefaultSettings: a part that writes its default settings
// into a layer of its own when the default settings' layers are mounted.
namespace JetBrains.Application.Settings.Implementation
{
  public interface IHaveDefaultSettings
  {
    string Name { get; }
    void InitDefaultSettings(ISettingsStorageMountPoint mountPoint);
  }
}
