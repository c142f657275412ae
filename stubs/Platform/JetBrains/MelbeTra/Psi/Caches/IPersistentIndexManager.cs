// Stand-in for the vendor platform's IPersistentIndexManager: the solution's persistent caches (not kept here).

namespace JetBrains.MelbeTra.Psi.Caches
{
  public interface IPersistentIndexManager
  {
  }
}
