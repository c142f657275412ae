// Stand-in for the vendor platform's SolutionAnalysisIndicatorDefault: what the solution-wide
// analysis tells its indicator as it loads, analyses and ends (a host: the code model's stand-in
// runs no analysis, so nothing calls it here).
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.Indicator
{
  public abstract class SolutionAnalysisIndicatorDefault
  {
    protected SolutionAnalysisIndicatorDefault(ILogger logger) { }

    public virtual IProgressIndicator ShowLoadingProgress() => NullProgressIndicator.Create();
    public virtual void StartAnalyzingChanges() { }
    public virtual void AnalyzingFile(IPsiSourceFile file) { }
    public virtual void AnalyzingFilesCompleted() { }
    public virtual void AnalyzingFilesInterrupted() { }
  }
}
