/*
 * Gathers the filters that can be applied to a profile. The event-kind and file I/O direction
 * radio groups carry no null annotation, while the thread-state group and the enum filters for
 * subsystem, thread, file name, GC type, generation and heap, allocated type, activating thread
 * and CPU core may all be null.
 */
using JetBrains.Annotations;

namespace JetBrains.DotTrace.Sdk
{
    public interface IProfileFilters
    {
        IByEventFilterRadioGroup ByEvent { get; }
        [CanBeNull] IByThreadStateRadioGroup ByThreadState { get; }
        [CanBeNull] IEnumFilter BySubsystem { get; }
        [CanBeNull] IEnumFilter ByThread { get; }
        [CanBeNull] IEnumFilter ByFileIoFileName { get; }
        [CanBeNull] IEnumFilter ByGcType { get; }
        [CanBeNull] IEnumFilter ByGcGen { get; }
        [CanBeNull] IEnumFilter ByGcHeap { get; }
        [CanBeNull] IEnumFilter ByAllocatedType { get; }
        [CanBeNull] IEnumFilter ByActivatingThread { get; }
        [CanBeNull] IEnumFilter ByCpuCore { get; }
        IByFileIoDirectionRadioGroup ByFileIoDirection { get; }
    }
}
