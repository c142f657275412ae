using JetBrains.Lifetimes;

namespace Mono.Debugging.Client
{
  /// <summary>A break event the user set; it lives as long as its lifetime.</summary>
  public abstract class Breakpoint : BreakEvent
  {
    protected Breakpoint(Lifetime lifetime)
    {
      Lifetime = lifetime;
    }

    public Lifetime Lifetime { get; }
  }
}
