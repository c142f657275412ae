// Stand-in for the vendor platform's ILocalFunction: a function declared inside a method's body.
namespace JetBrains.MelbeTra.Psi.CSharp.DeclaredElements
{
  public interface ILocalFunction : IDeclaredElement
  {
  }
}
