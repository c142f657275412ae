// Stand-in for the vendor platform's SpellServiceBackendProviderBase: hands the spell service of a backend to the checkers.
using JetBrains.Application.SynchronizationPoint;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.SpellBackend
{
  public abstract class SpellServiceBackendProviderBase
  {
    protected SpellServiceBackendProviderBase(Lifetime lifetime, IShellLocks shellLocks, SynchronizationPoints synchronizationPoints)
    {
      Lifetime = lifetime;
      ShellLocks = shellLocks;
    }

    protected Lifetime Lifetime { get; }
    protected IShellLocks ShellLocks { get; }
    protected abstract ILogger Logger { get; }
    public abstract ISpellService SpellService { get; }
  }
}
