// Stand-in for the vendor's detector of the memory-unit test library: the library runs tests under
// the memory profiler, which is not here, so it is never available.
using JetBrains.Application;
using JetBrains.DataFlow;

namespace JetBrains.dotMemoryUnit.Interop.Ide
{
  [ShellComponent]
  public class DotMemoryUnitDetector : IDotMemoryUnitDetector
  {
    public IProperty<bool> DotMemoryUnitAvailable { get; } = new Property<bool>("DotMemoryUnitAvailable", false);
  }
}
