// Stand-in for the vendor platform's parameter of a changed signature: the parameter it was, if any, and what it becomes.
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Refactorings.ChangeSignature.ParameterValues;

namespace JetBrains.MelbeTra.Refactorings.ChangeSignature
{
  public class ClrChangeSignatureParameter
  {
    private readonly IParameter myParameter;

    public ClrChangeSignatureParameter(IParameter parameter, int originalIndex)
    {
      myParameter = parameter;
      OriginalParameterIndex = originalIndex;
      ParameterName = OriginalParameterName = parameter?.ShortName;
      ParameterType = parameter?.Type;
      TypeName = ParameterType?.GetPresentableName(parameter.PresentationLanguage);
    }

    public string OriginalParameterName { get; }
    /// <summary>The parameter's index in the owner's signature; -1 for a new parameter.</summary>
    public int OriginalParameterIndex { get; }
    public string ParameterName { get; set; }
    public string TypeName { get; set; }
    public IType ParameterType { get; }
    /// <summary>What the callers pass for a new parameter.</summary>
    public ParameterValue NewArgumentValue { get; set; }

    public string GetParameterModifierString() => myParameter?.Kind switch
    {
      ParameterKind.REFERENCE => "ref",
      ParameterKind.OUTPUT => "out",
      ParameterKind.IN => "in",
      ParameterKind.REFERENCE_READONLY => "ref readonly",
      _ => myParameter?.IsParameterArray == true ? "params" : ""
    };
  }
}
