// Stand-in for the vendor platform's RoslynDaemonProcessFactory: makes the stage process that asks
// the analyzer worker about a file; the product gives its own kind of process.
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.Roslyn.Host.Integration.Analyzers.Daemon
{
  public abstract class RoslynDaemonProcessFactory
  {
    public abstract IDaemonStageProcess GetDaemonStageProcess(IDaemonProcess process, IContextBoundSettingsStore settings, DaemonProcessKind processKind, RoslynDaemonStage roslynDaemonStage);
  }
}
