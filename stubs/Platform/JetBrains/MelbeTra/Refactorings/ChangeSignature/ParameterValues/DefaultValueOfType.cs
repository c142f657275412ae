// Stand-in for the vendor platform's argument value: the default of the parameter's type.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Refactorings.ChangeSignature.ParameterValues
{
  public class DefaultValueOfType : ParameterValue
  {
    public DefaultValueOfType(IType type) { Type = type; }

    public IType Type { get; }
  }
}
