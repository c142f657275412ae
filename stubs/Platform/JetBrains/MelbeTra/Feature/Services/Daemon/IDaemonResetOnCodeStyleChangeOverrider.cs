// Stand-in for the vendor platform's IDaemonResetOnCodeStyleChangeOverrider: decides whether a
// change of the code style resets the daemon.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IDaemonResetOnCodeStyleChangeOverrider
  {
  }
}
