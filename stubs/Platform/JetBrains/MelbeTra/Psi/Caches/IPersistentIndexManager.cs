// Stand-in for the vendor platform's IPersistentIndexManager: the persistent caches of the solution's files.

namespace JetBrains.MelbeTra.Psi.Caches
{
  public interface IPersistentIndexManager
  {
  }
}
