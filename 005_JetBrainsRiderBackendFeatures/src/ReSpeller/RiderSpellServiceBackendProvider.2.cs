/*
 * Provides the shell's spell service through the base provider, which receives the lifetime, the
 * shell locks and the synchronization points. The service it returns is the WordSpellCachedService
 * built by RiderSpellServiceBackend, so both components expose the same instance.
 */
using JetBrains.Application;
using JetBrains.Application.SynchronizationPoint;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.SpellBackend;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [ShellComponent]
  public class RiderSpellServiceBackendProvider: SpellServiceBackendProviderBase
  {
    private readonly RiderSpellServiceBackend mySpellServiceBackend;
    /// <summary>
    /// Overrides the base logger so that messages are attributed to this provider type.
    /// </summary>
    protected override ILogger Logger { get; } = JetBrains.Util.Logging.Logger.GetLogger<RiderSpellServiceBackendProvider>();

    public RiderSpellServiceBackendProvider(Lifetime lifetime,
      IShellLocks shellLocks,
      SynchronizationPoints synchronizationPoints,
      RiderSpellServiceBackend spellServiceBackend): base(lifetime, shellLocks, synchronizationPoints)
    {
      mySpellServiceBackend = spellServiceBackend;
    }

    public override ISpellService SpellService => mySpellServiceBackend.SpellService;
  }
}
