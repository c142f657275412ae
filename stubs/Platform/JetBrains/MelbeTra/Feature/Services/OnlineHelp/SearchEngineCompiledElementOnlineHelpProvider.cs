// Stand-in for the vendor platform's SearchEngineCompiledElementOnlineHelpProvider: a search for a
// compiled element with the search engine that the online help settings name.
using System.Collections.Generic;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.OnlineHelp
{
  public class SearchEngineCompiledElementOnlineHelpProvider : IOnlineHelpProvider
  {
    public static readonly IReadOnlyList<string> KnownSearchEngines = new[]
    {
      "https://www.google.com/search?q={0}",
      "https://www.bing.com/search?q={0}",
      "https://duckduckgo.com/?q={0}"
    };

    private readonly IContextBoundSettingsStore mySettings;

    public SearchEngineCompiledElementOnlineHelpProvider(Lifetime lifetime, ISettingsStore settingsStore)
    {
      mySettings = settingsStore.BindToContextTransient(ContextRange.ApplicationWide);
    }

    public virtual string Name => "Search engine";
    public virtual int Priority => 50;

    /// <summary>The address of the search for the name.</summary>
    public string GetUrl(string name) => string.Format(mySettings.GetValue((OnlineHelpSettings s) => s.SearchUrl), System.Uri.EscapeDataString(name));
  }
}
