// Stand-in for the vendor platform's LanguageSpecificDaemonStage: the base of the daemon stages of one language's files.

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public abstract class LanguageSpecificDaemonStage : IDaemonStage
  {
  }
}
