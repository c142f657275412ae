// Stand-in for the vendor platform's HighlightingProlongedLifetime: the lifetime that the caret's
// context highlightings live in, until the caret moves on.
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Daemon.CaretDependentFeatures
{
  public sealed class HighlightingProlongedLifetime
  {
    public HighlightingProlongedLifetime(Lifetime lifetime) { Lifetime = lifetime; }

    public Lifetime Lifetime { get; }
  }
}
