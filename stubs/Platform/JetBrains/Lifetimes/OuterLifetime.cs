// Stand-in for the vendor platform's OuterLifetime: a lifetime handed to code that may watch it
// but not end it.
namespace JetBrains.Lifetimes
{
  public readonly struct OuterLifetime
  {
    public OuterLifetime(Lifetime lifetime) { Lifetime = lifetime; }
    public Lifetime Lifetime { get; }
    public bool IsAlive => Lifetime.IsAlive;
    public static implicit operator OuterLifetime(Lifetime lifetime) => new OuterLifetime(lifetime);
  }
}
