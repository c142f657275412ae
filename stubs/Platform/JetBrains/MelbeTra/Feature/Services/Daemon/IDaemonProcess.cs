// Stand-in for the vendor platform's IDaemonProcess: the analysis of one document.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IDaemonProcess
  {
    IDocument Document { get; }
    IPsiSourceFile SourceFile { get; }
    ISolution Solution { get; }
    bool InterruptFlag => false;
    JetBrains.Application.Settings.IContextBoundSettingsStore ContextBoundSettingsStore => Solution.GetSettingsStore();
    /// <summary>The processes of the stages that have run for this document (this host's daemon runs none before another).</summary>
    System.Collections.Generic.IEnumerable<T> GetCompletedStageProcesses<T>() where T : IDaemonStageProcess => System.Linq.Enumerable.Empty<T>();
  }
}
