// Stand-in for the vendor platform's SettingsEntry: an entry of a settings key class.
namespace JetBrains.Application.Settings
{
  public abstract class SettingsEntry
  {
  }
}
