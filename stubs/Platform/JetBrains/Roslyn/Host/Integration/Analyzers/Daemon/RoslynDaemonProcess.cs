// Stand-in for the vendor platform's RoslynDaemonProcess: the code-analysis stage process of a file
// that the analyzer worker analyses.
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.Roslyn.Host.Integration.Analyzers.Daemon
{
  public class RoslynDaemonProcess : IDaemonStageProcess
  {
    public RoslynDaemonProcess(IDaemonProcess process, DaemonProcessKind processKind, IContextBoundSettingsStore settings, RoslynDaemonStage stage)
    {
      DaemonProcess = process;
      ProcessKind = processKind;
      Settings = settings;
      Stage = stage;
    }

    public IDaemonProcess DaemonProcess { get; }
    public DaemonProcessKind ProcessKind { get; }
    public IContextBoundSettingsStore Settings { get; }
    public RoslynDaemonStage Stage { get; }

    /// <summary>The analyzer worker that would analyse the file ships with the IDE and is not here: nothing is committed.</summary>
    public void Execute(System.Action<DaemonStageResult> committer) { }
  }
}
