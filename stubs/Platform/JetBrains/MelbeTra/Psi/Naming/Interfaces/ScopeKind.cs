// Stand-in for the vendor platform's ScopeKind: where a name must be unique (here the one kind: among
// the declarations of the file).
namespace JetBrains.MelbeTra.Psi.Naming.Interfaces
{
  public enum ScopeKind
  {
    Common
  }
}
