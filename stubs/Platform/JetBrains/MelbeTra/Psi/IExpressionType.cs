// Stand-in for the vendor platform's IExpressionType: the type of an expression's value (the stand-in code model infers none).
namespace JetBrains.MelbeTra.Psi
{
  public interface IExpressionType
  {
  }
}
