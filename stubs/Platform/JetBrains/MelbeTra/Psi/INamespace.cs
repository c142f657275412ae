// Stand-in for the vendor platform's INamespace: a namespace of the code, by its qualified name.
namespace JetBrains.MelbeTra.Psi
{
  public interface INamespace : IClrDeclaredElement
  {
    string QualifiedName { get; }
  }
}
