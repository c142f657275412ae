// Stand-in for the vendor platform's IConstructor: a constructor of a type.
namespace JetBrains.MelbeTra.Psi
{
  public interface IConstructor : ITypeMember, IClrDeclaredElement
  {
    ITypeElement ContainingType { get; }
  }
}
