using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Roslyn.Host.Integration.Analyzers.Daemon;

namespace JetBrains.Rider.Roslyn.Host.Daemon
{
  /// <summary>
  /// The stage process of the IDE's code analysis that asks the analyzer worker about a file.
  /// </summary>
  public class RiderRoslynDaemonProcess : RoslynDaemonProcess
  {
    public RiderRoslynDaemonProcess(IDaemonProcess process, DaemonProcessKind processKind, IContextBoundSettingsStore settings, RoslynDaemonStage roslynDaemonStage)
      : base(process, processKind, settings, roslynDaemonStage)
    {
    }
  }
}
