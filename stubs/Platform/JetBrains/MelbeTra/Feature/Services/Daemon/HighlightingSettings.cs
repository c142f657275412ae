// Stand-in for the vendor platform's HighlightingSettings: the settings of the editor's highlightings.
using JetBrains.Application.Settings;
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Highlighting settings")]
  public class HighlightingSettings
  {
    [SettingsEntry(true, "Highlight usages of the element under the caret")]
    public bool HighlightUsages;

    [SettingsIndexedEntry("The severity that each inspection is configured with, by its id")]
    public IIndexedEntry<string, Severity> InspectionSeverities;

    [SettingsEntry(AnalysisScope.None, "What the solution-wide analysis analyses")]
    public AnalysisScope AnalysisEnabled;

    [SettingsEntry(JetBrains.MelbeTra.Daemon.SolutionAnalysis.SweaWarningsMode.Full, "Which issues the solution-wide analysis shows")]
    public JetBrains.MelbeTra.Daemon.SolutionAnalysis.SweaWarningsMode SweaWarningsMode;

    [SettingsEntry(false, "Whether the solution-wide analysis runs the inspections that take long")]
    public bool RunLongAnalysisInSwa;
  }
}
