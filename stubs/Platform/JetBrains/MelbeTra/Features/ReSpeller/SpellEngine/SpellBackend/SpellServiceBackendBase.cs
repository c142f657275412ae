// Stand-in for the vendor platform's SpellServiceBackendBase: a backend of the spell service, which tells when its engine changed.
using JetBrains.Collections.Viewable;
using JetBrains.Core;

namespace JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.SpellBackend
{
  public abstract class SpellServiceBackendBase
  {
    /// <summary>Fires when the words that the engine takes as correct change.</summary>
    public Signal<Unit> EngineUpdated { get; } = new();

    public abstract ISpellService SpellService { get; }
  }
}
