// Stand-in for the vendor IDE's code model: a type declared in code, with its members.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi
{
  public interface ITypeElement : IDeclaredElement
  {
    IEnumerable<IDeclaredElement> GetMembers();
  }
}
