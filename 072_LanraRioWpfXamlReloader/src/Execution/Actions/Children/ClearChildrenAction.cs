/*
 * Removes every child from the collection that the resolver returns for the parent found under
 * ParentKey.
 */
using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Children;

using Accessors.Collections;
using Matching;
using Utils;

/// <summary>
/// Empties a parent's collection.
/// </summary>
internal record ClearChildrenAction(
    ElementKey ParentKey,
    string?    HostPropertyName = null) : IReloadAction
{
    public void Execute(ExecutionContext context)
    {
        var parent = context.Live.GetValue<ElementKey, DependencyObject>(ParentKey);
        // Resolved with the same call as AddChildAction, so a clear followed by adds can rebuild
        // one collection.
        var accessor = ChildAccessorResolver.Resolve(parent, HostPropertyName);
        accessor.Clear();
    }
}
