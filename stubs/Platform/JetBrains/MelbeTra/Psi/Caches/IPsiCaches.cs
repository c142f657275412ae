// Stand-in for the vendor platform's IPsiCaches: the code model's caches of the solution's files,
// brought up to date and waited for.
namespace JetBrains.MelbeTra.Psi.Caches
{
  public interface IPsiCaches
  {
    void Update();
    void WaitForCaches(string reason);
  }
}
