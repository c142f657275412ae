using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace DPA.Core.Settings
{
  /// <summary>Whether the editor highlights the issues.</summary>
  public interface IHighlightingSettingsService
  {
    IViewableProperty<bool> HighlightingsEnabled { get; }
  }

  /// <summary>The highlightings' switch in the user's settings: it follows the setting, and a value set on it is stored.</summary>
  public class HighlightingSettingsService : IHighlightingSettingsService
  {
    public HighlightingSettingsService(Lifetime lifetime, ISettingsStore settingsStore)
    {
      var settings = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      HighlightingsEnabled = new ViewableProperty<bool>(settings.GetValue(DpaSettings.IsHighlightingsEnabledExpr));
      settingsStore.AdviseChange(lifetime, settingsStore.Schema.GetKey<DpaSettings>(),
        () => HighlightingsEnabled.Value = settings.GetValue(DpaSettings.IsHighlightingsEnabledExpr));
      HighlightingsEnabled.Advise(lifetime, value =>
      {
        if (settings.GetValue(DpaSettings.IsHighlightingsEnabledExpr) != value) settings.SetValue(DpaSettings.IsHighlightingsEnabledExpr, value);
      });
    }

    public IViewableProperty<bool> HighlightingsEnabled { get; }
  }
}
