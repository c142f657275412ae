// Stand-in for the vendor platform's IParameter: a parameter of a function of the code.
namespace JetBrains.MelbeTra.Psi
{
  public interface IParameter : IDeclaredElement
  {
  }
}
