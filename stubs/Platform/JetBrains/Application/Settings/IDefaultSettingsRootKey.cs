// Stand-in for the vendor platform's IDefaultSettingsRootKey: names the settings key under which a
// part's default settings stand.
namespace JetBrains.Application.Settings
{
  public interface IDefaultSettingsRootKey<TKey>
  {
  }
}
