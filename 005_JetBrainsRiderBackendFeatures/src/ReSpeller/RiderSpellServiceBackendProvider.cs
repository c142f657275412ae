/*
 * Plugs the Rider spell backend into the shared provider base class. The base class receives the
 * lifetime, shell locks and synchronization points, while the spell service it exposes comes from
 * the injected RiderSpellServiceBackend.
 */
using JetBrains.Application;
using JetBrains.Application.SynchronizationPoint;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.SpellBackend;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [ShellComponent]
  public class RiderSpellServiceBackendProvider: SpellServiceBackendProviderBase
  {
    private readonly RiderSpellServiceBackend mySpellServiceBackend;
    protected override ILogger Logger { get; } = JetBrains.Util.Logging.Logger.GetLogger<RiderSpellServiceBackendProvider>();

    public RiderSpellServiceBackendProvider(Lifetime lifetime, IShellLocks shellLocks,
      SynchronizationPoints synchronizationPoints, RiderSpellServiceBackend spellServiceBackend) :
      base(lifetime, shellLocks, synchronizationPoints)
    {
      mySpellServiceBackend = spellServiceBackend;
    }

    /// <summary>
    /// This reads the backend property on each access rather than keeping its own copy.
    /// </summary>
    public override ISpellService SpellService => mySpellServiceBackend.SpellService;
  }
}
