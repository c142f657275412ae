// Stand-in for the vendor platform's IModernDaemonStage: a daemon stage that says which files and kinds of analysis it applies to.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IModernDaemonStage : IDaemonStage
  {
    bool IsApplicable(IPsiSourceFile sourceFile, DaemonProcessKind processKind);
  }
}
