// Stand-in for the vendor platform's run of the global warnings (those that need the usages of the
// whole solution) on a file (a host: the code model's stand-in finds no usages, so no warnings).
using System;
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Daemon.UsageChecking;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  public static class GlobalWarningsDaemonEx
  {
    public static void RunGlobalWarningsDaemon(this ISolution solution, IProgressIndicator progressIndicator, IPsiSourceFile file,
      IUsageChecker usageChecker, Action<IIssue> issueConsumer)
    {
    }

    /// <summary>Whether the file takes part in the analysis of the whole solution: a file of a project.</summary>
    public static bool IsFileForGlobalAnalysis(this IPsiSourceFile file) => file.ToProjectFile() != null;
  }
}
