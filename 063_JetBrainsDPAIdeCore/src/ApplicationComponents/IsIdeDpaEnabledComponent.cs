/*
 * Mirrors the analysis' enabled flag from the application-wide settings into a viewable property.
 * The flag is read once at construction and read again after every change under the DpaSettings
 * key.
 */
using DPA.Core.Settings;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.DPA.Ide.Core.ApplicationComponents
{
  /// <summary>Whether the user has the analysis on, in the IDE's settings; the IDE turns it on and off through SetEnabled.</summary>
  [ShellComponent]
  public class IsIdeDpaEnabledComponent
  {
    private readonly IContextBoundSettingsStoreLive mySettings;
    private readonly ViewableProperty<bool> myIsEnabled;

    public IsIdeDpaEnabledComponent(Lifetime lifetime, ISettingsStore settingsStore)
    {
      mySettings = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      myIsEnabled = new ViewableProperty<bool>(mySettings.GetValue(DpaSettings.IsEnabledExpr));
      settingsStore.AdviseChange(lifetime, settingsStore.Schema.GetKey<DpaSettings>(), () => myIsEnabled.Value = mySettings.GetValue(DpaSettings.IsEnabledExpr));
    }

    public IReadonlyProperty<bool> IsEnabled => myIsEnabled;

    /// <summary>
    /// Writes only the setting. IsEnabled picks up the new value through the change handler, not
    /// directly here.
    /// </summary>
    public void SetEnabled(bool isEnabled) => mySettings.SetValue(DpaSettings.IsEnabledExpr, isEnabled);
  }
}
