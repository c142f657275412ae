// Stand-in for the vendor platform's IMethod: a method, as a declared element of a type with its attributes.
namespace JetBrains.MelbeTra.Psi
{
  public interface IMethod : ITypeMember, IAttributesOwner
  {
  }
}
