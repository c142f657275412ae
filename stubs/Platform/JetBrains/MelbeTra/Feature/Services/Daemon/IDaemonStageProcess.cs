// Stand-in for the vendor platform's IDaemonStageProcess: what a stage does for one file.
using System;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IDaemonStageProcess
  {
    IDaemonProcess DaemonProcess { get; }
    void Execute(Action<DaemonStageResult> committer);
  }
}
