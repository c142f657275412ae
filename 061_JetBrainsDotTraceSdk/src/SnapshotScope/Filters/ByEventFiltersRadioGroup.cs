/*
 * Holds one toggle filter for each event kind (time, memory allocations, GC, JIT and file I/O),
 * and each can be set only from within the assembly.
 */
namespace JetBrains.DotTrace.Sdk.SnapshotScope.Filters;

public class ByEventFiltersRadioGroup : IByEventFilterRadioGroup
{
  public IToggleFilter Time { get; internal set; }
  public IToggleFilter MemoryAllocations { get; internal set; }
  public IToggleFilter GarbageCollector { get; internal set; }
  public IToggleFilter Jit { get; internal set; }
  public IToggleFilter FileIo { get; internal set; }
  public IToggleFilter ActiveFilter { get; }
}
