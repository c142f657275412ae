/*
 * Extends the radio group of filters with toggles named None, Read and Write for file I/O
 * direction; each may be null.
 */
using JetBrains.Annotations;

namespace JetBrains.DotTrace.Sdk
{
    public interface IByFileIoDirectionRadioGroup : IFilterRadioGroup
    {
        [CanBeNull] IToggleFilter None { get; }
        [CanBeNull] IToggleFilter Read { get; }
        [CanBeNull] IToggleFilter Write { get; }
    }
}
