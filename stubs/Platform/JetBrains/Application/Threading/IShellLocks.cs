// Stand-in for the vendor platform's IShellLocks: the shell's main thread and its locks.
namespace JetBrains.Application.Threading
{
  public interface IShellLocks : IThreading
  {
    bool IsOnMainThread();
    void AssertMainThread();
    ReentrancyGuard ReentrancyGuard { get; }
  }
}
