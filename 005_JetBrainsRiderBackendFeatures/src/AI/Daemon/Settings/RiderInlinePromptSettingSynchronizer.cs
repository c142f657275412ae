/*
 * Binds the application-wide settings live for the component's lifetime. Each change of the
 * model's IsInlineCompletionEnabled is then written into the Enabled setting. In this code, values
 * flow only from the model to the setting.
 */
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.AI.Daemon.Settings;

[ShellComponent]
public class RiderInlinePromptSettingSynchronizer
{
  public RiderInlinePromptSettingSynchronizer(Lifetime lifetime, AIInlinePromptModel promptModel,
    ISettingsStore settingsStore)
  {
    var boundStore = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
    var isInlinePromptEnabled =
      boundStore.GetValueProperty(lifetime, RiderInlinePromptSettingExtensions.Enabled);
    promptModel.IsInlineCompletionEnabled.Advise(lifetime, isEnabled =>
    {
      isInlinePromptEnabled.SetValue(isEnabled);
    });
  }
}
