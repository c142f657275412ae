// Stand-in for the vendor platform's OuterLifetime: a lifetime handed in from outside, which the
// receiver may only watch, not terminate.
namespace JetBrains.Lifetimes
{
  public readonly struct OuterLifetime
  {
    private readonly Lifetime myLifetime;

    private OuterLifetime(Lifetime lifetime) => myLifetime = lifetime;

    public bool IsAlive => myLifetime.IsAlive;

    public static explicit operator OuterLifetime(Lifetime lifetime) => new OuterLifetime(lifetime);
    public static implicit operator Lifetime(OuterLifetime lifetime) => lifetime.myLifetime;
  }
}
