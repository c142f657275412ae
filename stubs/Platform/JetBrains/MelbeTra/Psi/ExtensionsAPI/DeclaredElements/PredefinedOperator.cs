// Stand-in for the vendor platform's PredefinedOperator: an operator that the language itself defines (the operators of strings, numbers...).
namespace JetBrains.MelbeTra.Psi.ExtensionsAPI.DeclaredElements
{
  public abstract class PredefinedOperator
  {
    public abstract string ShortName { get; }
  }
}
