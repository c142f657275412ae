/*
 * Writes three fixed values into the given context-bound settings store: the brace-matching
 * highlight position, usage highlighting switched on, and keyword-to-template replacement in code
 * completion switched off. Each SetValue overwrites whatever that store held for the key.
 */
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.RdBackend.Common.Features.Settings.IdeaSettingsInterop;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.MatchingBrace;

namespace JetBrains.RiderFlow.BackendHost
{
  [ShellComponent]
  public class UnityExtraOverriddenDefaultSettings : IExtraOverridenDefaultSetting
  {
    public void SetExtraValues(IContextBoundSettingsStore contextBoundSettingsStore)
    {
      contextBoundSettingsStore.SetValue((MatchingBraceHighlightingSettings s) => s.Position,
        BraceMatchingPosition.AfterLeftBrace_BeforeRightBrace);
      contextBoundSettingsStore.SetValue((HighlightingSettings s) => s.HighlightUsages, true);
      contextBoundSettingsStore.SetValue((CodeCompletionSettingsKey s) => s.ReplaceKeywordsWithTemplates, false);
    }
  }
}
