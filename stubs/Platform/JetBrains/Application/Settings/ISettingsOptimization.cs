// Stand-in for the vendor platform's ISettingsOptimization: how the shell reads a whole settings
// key; the stand-in store reads each entry of it at once (SettingsStoreKeyEx).
namespace JetBrains.Application.Settings
{
  public interface ISettingsOptimization
  {
  }
}
