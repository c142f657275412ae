// Stand-in for the vendor platform's Rgc: whether work queued to the main thread waits for the
// reentrancy guard (guarded) or may run inside other work (invariant).
namespace JetBrains.Threading
{
  public enum Rgc
  {
    Guarded,
    Invariant
  }
}
