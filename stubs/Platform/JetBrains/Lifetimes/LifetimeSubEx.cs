// Stand-in for the vendor platform's named nested lifetimes.
namespace JetBrains.Lifetimes
{
  public static class LifetimeSubEx
  {
    public static LifetimeDefinition CreateSubLifetimeDefinition(this Lifetime lifetime, string name) => lifetime.CreateNested();

    public static Lifetime CreateSubLifetime(this Lifetime lifetime, string name) => lifetime.CreateNested().Lifetime;
  }
}
