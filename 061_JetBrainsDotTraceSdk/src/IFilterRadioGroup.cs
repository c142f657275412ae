/*
 * Reports the currently active toggle filter of a group, which may be null.
 */
using JetBrains.Annotations;

namespace JetBrains.DotTrace.Sdk
{
    public interface IFilterRadioGroup
    {
        [CanBeNull] IToggleFilter ActiveFilter { get; }
    }
}
