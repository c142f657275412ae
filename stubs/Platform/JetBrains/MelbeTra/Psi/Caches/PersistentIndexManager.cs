// Stand-in for the vendor platform's PersistentIndexManager: the solution's persistent caches (not kept here) (a plain host: the IDE draws it).
using JetBrains.Application;

namespace JetBrains.MelbeTra.Psi.Caches
{
  [ShellComponent]
  public class PersistentIndexManager : IPersistentIndexManager
  {
  }
}
