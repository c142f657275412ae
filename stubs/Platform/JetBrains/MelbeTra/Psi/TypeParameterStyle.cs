// Stand-in for the vendor platform's TypeParameterStyle: how a presented element shows its type parameters.
namespace JetBrains.MelbeTra.Psi
{
  public enum TypeParameterStyle
  {
    NONE,
    FULL
  }
}
