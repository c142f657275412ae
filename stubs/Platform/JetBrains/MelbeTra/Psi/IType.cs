// Stand-in for the vendor platform's IType: a type of the code model (the stand-in infers none).
namespace JetBrains.MelbeTra.Psi
{
  public interface IType
  {
    /// <summary>The declared type that the type is of, or null.</summary>
    ITypeElement GetTypeElement();
  }
}
