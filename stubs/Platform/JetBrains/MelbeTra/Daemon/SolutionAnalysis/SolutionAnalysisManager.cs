// Stand-in for the vendor platform's SolutionAnalysisManager: the issues that the solution-wide
// analysis keeps for the files (a host: the code model's stand-in analyses nothing, so it keeps none).
using System;
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  [SolutionComponent]
  public class SolutionAnalysisManager
  {
    public static SolutionAnalysisManager GetInstance(ISolution solution) => solution.GetComponent<SolutionAnalysisManager>();

    /// <summary>The issues kept, by file.</summary>
    public Dictionary<IPsiSourceFile, List<IIssue>> IssueSet { get; } = new Dictionary<IPsiSourceFile, List<IIssue>>();

    /// <summary>Drops the results kept, so that the files are analysed again.</summary>
    public void ReanalyzeAll()
    {
      lock (IssueSet) IssueSet.Clear();
    }

    public void CollectIssuesFromSolutionAnalysis(Dictionary<IPsiSourceFile, List<IIssue>> issueSet, IPsiSourceFile file, Action<IIssue> consumer)
    {
      List<IIssue> issues;
      lock (issueSet)
        issues = issueSet.TryGetValue(file, out var kept) ? new List<IIssue>(kept) : new List<IIssue>();
      foreach (var issue in issues) consumer(issue);
    }
  }
}
