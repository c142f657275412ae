// Stand-in for the vendor platform's ISubstitution: the types that a generic element's type parameters stand for.
namespace JetBrains.MelbeTra.Psi.Resolve
{
  public interface ISubstitution
  {
  }
}
