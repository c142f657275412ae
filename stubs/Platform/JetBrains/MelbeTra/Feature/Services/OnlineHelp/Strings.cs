// Stand-in for the vendor platform's texts of the online help's options page (the features'
// resources), each key with its own name as value. It stands in the online help's namespace, which
// its page imports, so that the backend's own Strings, imported beside the features' resources
// elsewhere, stays the only one there.

namespace JetBrains.MelbeTra.Feature.Services.OnlineHelp
{
  public static class Strings
  {
    public static string OnlineHelpSettingsDescription => nameof(OnlineHelpSettingsDescription);
    public static string SearchEngineSectionDescription => nameof(SearchEngineSectionDescription);
    public static string SearchUrl => nameof(SearchUrl);
    public static string OnlineHelpSettingsComment => nameof(OnlineHelpSettingsComment);
  }
}
