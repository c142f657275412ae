// Stand-in for the vendor platform's ILifetime: a lifetime passed by its interface (a Lifetime).
namespace JetBrains.Lifetimes
{
  public interface ILifetime
  {
  }
}
