// Stand-in for the vendor platform's SolutionAnalysisWarningsModeConfirmation: asks the user before
// the analysis' warnings mode changes (a host: this backend shows no dialog, so it never asks).
using System;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.UI
{
  [SolutionComponent]
  public class SolutionAnalysisWarningsModeConfirmation
  {
    public bool ShouldShowUserConfirmation() => false;

    public void ShowUserConfirmation(Lifetime lifetime, Action accepted, Action declined) => declined();
  }
}
