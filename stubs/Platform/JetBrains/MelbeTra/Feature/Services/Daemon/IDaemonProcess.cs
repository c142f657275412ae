// Stand-in for the vendor platform's IDaemonProcess: the code analysis of one file.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IDaemonProcess
  {
  }
}
