// Stand-in for the vendor platform's ITypeOwner: an element with a type (a variable, a field, ...).
namespace JetBrains.MelbeTra.Psi
{
  public interface ITypeOwner : IDeclaredElement
  {
    IType Type { get; }
  }
}
