// Stand-in for the vendor platform's IDaemonAutoDisableStrategy: turns the daemon off for a file,
// with the reason, or leaves it on (null).
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IDaemonAutoDisableStrategy
  {
    DaemonDisableResult? GetDaemonDisableResult(IProjectFile file);
    DaemonDisableResult? GetDaemonDisableResult(IPsiSourceFile file);
  }
}
