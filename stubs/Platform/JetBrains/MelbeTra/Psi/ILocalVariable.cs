// Stand-in for the vendor platform's ILocalVariable: a local variable of a method's body.
namespace JetBrains.MelbeTra.Psi
{
  public interface ILocalVariable : IDeclaredElement
  {
  }
}
