// Stand-in for the vendor platform's IMethod: a method of a type.
namespace JetBrains.MelbeTra.Psi
{
  public interface IMethod : ITypeMember
  {
  }
}
