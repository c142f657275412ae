// Stand-in for the vendor platform's IParameter: a parameter of a method.
namespace JetBrains.MelbeTra.Psi
{
  public interface IParameter : IDeclaredElement
  {
  }
}
