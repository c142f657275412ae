// Stand-in for the vendor platform's ITypeMember: a member of a type.

namespace JetBrains.MelbeTra.Psi
{
  public interface ITypeMember : IDeclaredElement
  {
  }
}
