// Stand-in for the vendor platform's HighlightingSettingsAccessor: the entries of the highlighting settings.
using System;
using System.Linq.Expressions;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public static class HighlightingSettingsAccessor
  {
    public static readonly Expression<Func<HighlightingSettings, bool>> HighlightUsages = key => key.HighlightUsages;
    public static readonly Expression<Func<HighlightingSettings, JetBrains.Application.Settings.IIndexedEntry<string, Severity>>> InspectionSeverities = key => key.InspectionSeverities;
    public static readonly Expression<Func<HighlightingSettings, AnalysisScope>> AnalysisEnabled = key => key.AnalysisEnabled;
    public static readonly Expression<Func<HighlightingSettings, JetBrains.MelbeTra.Daemon.SolutionAnalysis.SweaWarningsMode>> SweaWarningsMode = key => key.SweaWarningsMode;
    public static readonly Expression<Func<HighlightingSettings, bool>> RunLongAnalysisInSwa = key => key.RunLongAnalysisInSwa;
  }
}
