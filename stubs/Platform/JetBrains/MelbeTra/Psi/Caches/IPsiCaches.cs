// Stand-in for the vendor platform's IPsiCaches: the code model's caches of the solution's files,
// brought up to date and waited for.
namespace JetBrains.MelbeTra.Psi.Caches
{
  public interface IPsiCaches
  {
    void Update();
    /// <summary>Waits until the caches are ready: whether they are.</summary>
    bool WaitForCaches(string reason);
  }
}
