// Stand-in for the vendor platform's IClass: a class, as a type of the code model.
namespace JetBrains.MelbeTra.Psi
{
  public interface IClass : ITypeElement, IAccessRightsOwner
  {
    bool IsAbstract { get; }
    bool IsSealed { get; }
    bool IsStatic { get; }
  }
}
