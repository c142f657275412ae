// Stand-in for the vendor platform's ISignOperator: an operator written with a sign (+, ==, ...).
namespace JetBrains.MelbeTra.Psi
{
  public interface ISignOperator : IOperator
  {
  }
}
