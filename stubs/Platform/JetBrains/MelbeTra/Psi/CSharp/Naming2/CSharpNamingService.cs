// Stand-in for the vendor platform's CSharpNamingService: the C# rules of names (here where a name of
// an element must be unique).
using JetBrains.MelbeTra.Psi.Naming.Interfaces;
using JetBrains.Application;

namespace JetBrains.MelbeTra.Psi.CSharp.Naming2
{
  [ShellComponent]
  public class CSharpNamingService
  {
    public ScopeKind GetScopeKind(IDeclaredElement element) => ScopeKind.Common;
  }
}
