// Stand-in for the vendor platform's IDaemonStage: a stage of the analysis, which makes the
// processes that analyse a document.
using System.Collections.Generic;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Daemon;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IDaemonStage
  {
    /// <summary>The stage's processes for a document (none for a stage that only orders others).</summary>
    IEnumerable<IDaemonStageProcess> CreateProcess(IDaemonProcess process, IContextBoundSettingsStore settings, DaemonProcessKind processKind) =>
      System.Linq.Enumerable.Empty<IDaemonStageProcess>();
  }
}
