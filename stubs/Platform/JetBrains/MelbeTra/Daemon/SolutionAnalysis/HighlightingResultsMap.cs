// Stand-in for the vendor platform's HighlightingResultsMap: the results of the solution-wide
// analysis, its errors and warnings by file and the files left to analyse (a host: the code
// model's stand-in analyses nothing, so the maps stay empty unless a caller fills them).
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.Psi.Pointers;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  [SolutionComponent]
  public class HighlightingResultsMap
  {
    public IssueMap Errors { get; } = new IssueMap();
    public IssueMap Warnings { get; } = new IssueMap();

    public ISignal<SourceFilePtr?> FilesToBeReanalyzedChanged { get; } = new Signal<SourceFilePtr?>();
    public ISignal<SourceFilePtr?> IgnoreChanged { get; } = new Signal<SourceFilePtr?>();

    /// <summary>Whether changes of the results wait to be handed on.</summary>
    public IProperty<bool> GroupingEventIsWaiting { get; } = new Property<bool>("HighlightingResultsMap.GroupingEventIsWaiting", false);

    public int FilesToBeReanalyzedCount { get; private set; }
    public int TotalFilesToBeAnalyzed { get; private set; }

    /// <summary>The results of a file, by the analysis' stages: the issues of both kinds.</summary>
    public FileResults this[SourceFilePtr file] =>
      new FileResults(new Dictionary<string, StageResult> { ["Issues"] = new StageResult(Errors.GetIssues(file, true).Concat(Warnings.GetIssues(file, true)).ToArray()) });

    public void RunOperationWithLock(Action action)
    {
      lock (this) action();
    }

    public void OnIgnoreChanged(SourceFilePtr file) => IgnoreChanged.Fire(file);

    public sealed class FileResults
    {
      public FileResults(Dictionary<string, StageResult> stageResults) { StageResults = stageResults; }
      public Dictionary<string, StageResult> StageResults { get; }
    }

    public sealed class StageResult
    {
      public StageResult(IssuePointer[] issues) { Issues = issues; }
      public IssuePointer[] Issues { get; }
    }
  }
}
