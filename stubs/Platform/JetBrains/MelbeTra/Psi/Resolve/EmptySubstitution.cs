// Stand-in for the vendor platform's EmptySubstitution: the substitution of no type parameter.
namespace JetBrains.MelbeTra.Psi.Resolve
{
  public sealed class EmptySubstitution : ISubstitution
  {
    public static readonly EmptySubstitution INSTANCE = new EmptySubstitution();

    private EmptySubstitution() { }
  }
}
