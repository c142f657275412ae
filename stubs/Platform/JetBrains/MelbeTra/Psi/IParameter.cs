// Stand-in for the vendor platform's IParameter: a parameter of a function of the code.
namespace JetBrains.MelbeTra.Psi
{
  public interface IParameter : IDeclaredElement
  {
    IType Type { get; }

    /// <summary>How the parameter passes its argument (the stand-in code model reads no modifiers: by value).</summary>
    ParameterKind Kind => ParameterKind.VALUE;

    /// <summary>Whether the parameter takes the rest of the arguments (the stand-in code model reads no modifiers: no).</summary>
    bool IsParameterArray => false;
  }
}
