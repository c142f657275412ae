// Stand-in for the vendor platform's IDaemonStageProcess: one stage of the code analysis of a file.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IDaemonStageProcess
  {
    IDaemonProcess DaemonProcess { get; }
  }
}
