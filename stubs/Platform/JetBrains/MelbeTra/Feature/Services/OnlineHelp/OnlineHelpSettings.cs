// Stand-in for the vendor platform's OnlineHelpSettings: the search engine's URL of the online help
// ({0} takes the searched name).
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.OnlineHelp
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Online help settings")]
  public class OnlineHelpSettings
  {
    [SettingsEntry("https://www.google.com/search?q={0}", "The URL of the search engine")]
    public string SearchUrl;
  }
}
