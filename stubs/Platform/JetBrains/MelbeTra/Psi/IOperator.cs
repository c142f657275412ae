// Stand-in for the vendor platform's IOperator: an operator of a type, user-defined or predefined by the language.
namespace JetBrains.MelbeTra.Psi
{
  public interface IOperator : IParametersOwner
  {
    bool IsPredefined { get; }
  }
}
