// Stand-in for the vendor's IDotMemoryUnitDetector: whether the memory-unit test library can run
// (it needs the memory profiler).
using JetBrains.DataFlow;

namespace JetBrains.dotMemoryUnit.Interop.Ide
{
  public interface IDotMemoryUnitDetector
  {
    IProperty<bool> DotMemoryUnitAvailable { get; }
  }
}
