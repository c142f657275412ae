/*
 * Extends the radio group of filters with one toggle filter per event kind, each of which may be
 * null.
 */
using JetBrains.Annotations;

namespace JetBrains.DotTrace.Sdk
{
    public interface IByEventFilterRadioGroup : IFilterRadioGroup
    {
        [CanBeNull] IToggleFilter Time { get; }
        [CanBeNull] IToggleFilter MemoryAllocations { get; }
        [CanBeNull] IToggleFilter GarbageCollector { get; }
        [CanBeNull] IToggleFilter Jit { get; }
        [CanBeNull] IToggleFilter FileIo { get; }
    }
}
