// Stand-in for the memory profiler's standalone application: the lifetime of its process, which
// whoever starts the application sets.
using JetBrains.Lifetimes;

namespace JetBrains.dotMemory.Assembler
{
  public static class ProcessLifetime
  {
    public static Lifetime Value { get; set; }
  }
}
