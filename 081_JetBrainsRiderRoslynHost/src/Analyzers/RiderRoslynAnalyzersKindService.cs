/*
 * Picks which analyzers run for a daemon pass. When the pass is for the visible document and hot
 * reload is active, the settings flag alone chooses between RoslynAnalyzers and RudeEdits; every
 * other pass is left to the base service, which receives the same settings object.
 */
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Roslyn.Host.Integration.Analyzers;
using JetBrains.Roslyn.Host.Integration.Monitor;
using JetBrains.Roslyn.Host.Integration.Settings;
using JetBrains.Roslyn.Host.Models;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.Rider.Roslyn.Host.Analyzers
{
  [SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
  public class RiderRoslynAnalyzersKindService : RoslynAnalyzersKindService
  {
    private readonly RoslynHotReloadStatus myHotReloadStatus;
    private readonly RoslynEnabledInSettings myEnabledInSettings;

    public RiderRoslynAnalyzersKindService(RoslynEnabledInSettings enabledInSettings, RoslynHotReloadStatus hotReloadStatus) : base(enabledInSettings)
    {
      myHotReloadStatus = hotReloadStatus;
      myEnabledInSettings = enabledInSettings;
    }

    public override AnalyzersKind? GetAnalyzersKind(DaemonProcessKind processKind)
    {
      var rudeEditsAllowed = processKind == DaemonProcessKind.VISIBLE_DOCUMENT &&
                             myHotReloadStatus.HotReloadIsActive.Value;

      var enabledInSettings = myEnabledInSettings.EnabledInSettings.Value;
      
      // Example: a visible document, active hot reload and Roslyn disabled in settings gives
      // RudeEdits here instead of whatever the base would return.
      if (rudeEditsAllowed)
      {
        return enabledInSettings ? AnalyzersKind.RoslynAnalyzers : AnalyzersKind.RudeEdits;
      }

      return base.GetAnalyzersKind(processKind);
    }
  }
}
