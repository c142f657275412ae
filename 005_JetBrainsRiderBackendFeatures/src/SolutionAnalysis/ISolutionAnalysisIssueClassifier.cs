/*
 * Tells whether a solution analysis issue came from Roslyn.
 */
using JetBrains.MelbeTra.Daemon.SolutionAnalysis;

namespace JetBrains.Rider.Backend.Features.SolutionAnalysis;

public interface ISolutionAnalysisIssueClassifier {
  bool IsIssueFromRoslyn(IssuePointer ptr);
}
