// Stand-in for the vendor platform's ParameterKind: how a parameter passes its argument.
namespace JetBrains.MelbeTra.Psi
{
  public enum ParameterKind
  {
    VALUE,
    REFERENCE,
    OUTPUT,
    IN,
    REFERENCE_READONLY
  }
}
