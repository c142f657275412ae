/*
 * Registers an extra default in the context-bound settings store it is given, so that VB typing
 * assist inserts end constructs on Enter unless that is changed.
 */
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.VB.TypingAssist;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.RdBackend.Common.Features.Settings.IdeaSettingsInterop;

namespace JetBrains.Rider.Backend.Features.Settings.IdeaSettingsInterop
{
  /// <summary>
  /// This component loads only when the VB language zone is present.
  /// </summary>
  [ShellComponent(Instantiation.DemandAnyThreadSafe), ZoneMarker(typeof(ILanguageVBZone))]
  public class RiderVBExtraOverriddenDefaultSettings : IExtraOverridenDefaultSetting
  {
    public void SetExtraValues(IContextBoundSettingsStore contextBoundSettingsStore)
    {
        contextBoundSettingsStore.SetValue((VBTypingAssistSettings s) => s.InsertEndConstructsOnEnter, true);
    }
  }
}
