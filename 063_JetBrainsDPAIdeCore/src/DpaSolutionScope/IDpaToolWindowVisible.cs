/*
 * Exposes whether the tool window is visible as a read-only observable boolean.
 */
using JetBrains.Collections.Viewable;

namespace JetBrains.DPA.Ide.Core.DpaSolutionScope
{
    public interface IDpaToolWindowVisible
    {
        IReadonlyProperty<bool> IsToolWindowVisible { get; }
    }
}
