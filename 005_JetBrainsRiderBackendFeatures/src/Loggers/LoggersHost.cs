/*
 * Links the application-wide recording setting to the protocol diagnostics model's Recording
 * property. The model starts with the stored value, and each later change from the model is
 * written back into the setting.
 */
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Backend.Features.Loggers
{
  [SolutionComponent]
  public class RecordingHost
  {
    public RecordingHost(Lifetime lifetime, ISolution solution, ISettingsStore store)
    {
        var recordingIsEnabled = store
          .BindToContextLive(lifetime, ContextRange.ApplicationWide)
          .GetValueProperty(lifetime, (RiderRecorderSettings s) => s.Recording);

        var model = JetBrains.Rider.Model.SolutionDiagnosticsModelEx.GetDiagnosticsModel(JetBrains.RdBackend.Common.Features.ProjectModelExtensions.GetProtocolSolution(solution));
        model.Recording.SetValue(recordingIsEnabled.Value);
        // After the initial copy, only model-to-setting changes are subscribed. A later change to
        // the setting made elsewhere is not pushed to the model.
        model.Recording.Advise(lifetime, b => { recordingIsEnabled.SetValue(b); });
    }
  }

  [SettingsKey(typeof(WellKnownRootKeys.HousekeepingSettings), "Rider recorder settings")]
  public class RiderRecorderSettings
  {
    /// <summary>
    /// Defaults to false when nothing is stored.
    /// </summary>
    [SettingsEntry(false, "Whether recording is enabled.")]
    public readonly bool Recording;
  }
}
