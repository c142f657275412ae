// Stand-in for the vendor platform's IDaemonStageProcess: the work of a stage on a document, which
// commits the highlightings it finds.
using System;
using JetBrains.MelbeTra.Daemon;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IDaemonStageProcess
  {
    IDaemonProcess DaemonProcess { get; }
    void Execute(Action<DaemonStageResult> committer);
  }
}
