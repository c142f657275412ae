// Stand-in for the vendor platform's IDaemonStage: a stage of the analysis of files.
using System.Collections.Generic;
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IDaemonStage
  {
    IEnumerable<IDaemonStageProcess> CreateProcess(IDaemonProcess process, IContextBoundSettingsStore settings, DaemonProcessKind processKind);
  }
}
