// Stand-in for the vendor platform's ShellClientSessionManager: the shell's sessions of the IDE's
// remote clients.
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.IDE.PerClientComponents
{
  public abstract class ShellClientSessionManager : ClientSessionManagerBase
  {
    protected ShellClientSessionManager(Lifetime lifetime, ILogger logger) : base(logger) { }
  }
}
