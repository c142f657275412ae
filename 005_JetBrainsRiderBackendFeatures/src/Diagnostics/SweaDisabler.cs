/*
 * In the performance-testing zone, writes AnalysisScope.None to the AnalysisEnabled highlighting
 * setting in the solution's personal settings layer when the solution component is created, which
 * turns that analysis off for the solution.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Settings.Store;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Rider.Backend.Env;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread), ZoneMarker(typeof(IPerfTestingZone))]
  public class SweaDisabler
  {
    public SweaDisabler(SolutionSettings solutionSettings)
    {
      solutionSettings.BindForWritingToSolutionPersonal()
        .SetValue(HighlightingSettingsAccessor.AnalysisEnabled, AnalysisScope.None);
    }
  }
}
