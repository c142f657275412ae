// Stand-in for the vendor platform's ITypeParameter: a type parameter of a generic type or method.
namespace JetBrains.MelbeTra.Psi
{
  public interface ITypeParameter : ITypeElement
  {
  }
}
