/*
 * Extends the radio group of filters with toggles named None, Running and Waiting for thread
 * state; each may be null.
 */
using JetBrains.Annotations;

namespace JetBrains.DotTrace.Sdk
{
    public interface IByThreadStateRadioGroup : IFilterRadioGroup
    {
        [CanBeNull] IToggleFilter None { get; }
        [CanBeNull] IToggleFilter Running { get; }
        [CanBeNull] IToggleFilter Waiting { get; }
    }
}
