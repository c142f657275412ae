// Stand-in for the vendor platform's SettingsToHide: the settings that the option pages do not show.
namespace JetBrains.MelbeTra.Feature.Services.OptionPages
{
  public class SettingsToHide
  {
  }
}
