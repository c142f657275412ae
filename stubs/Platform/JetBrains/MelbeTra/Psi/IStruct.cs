// Stand-in for the vendor platform's IStruct: a struct (a VB structure), as a type of the code model.
namespace JetBrains.MelbeTra.Psi
{
  public interface IStruct : ITypeElement
  {
    bool IsAbstract { get; }
  }
}
