// Stand-in for the vendor platform's value that callers pass for a new parameter of a changed signature.
namespace JetBrains.MelbeTra.Refactorings.ChangeSignature.ParameterValues
{
  public abstract class ParameterValue
  {
  }
}
