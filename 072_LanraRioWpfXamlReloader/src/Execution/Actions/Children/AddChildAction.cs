/*
 * Inserts a node already stored in the live tree into its parent's children at Index, looking up
 * both by key and getting the child collection from the resolver for the parent and
 * HostPropertyName.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Children;

using Accessors.Collections;
using Matching;
using Utils;

/// <summary>
/// Slots a previously loaded node into the parents collection at a given index.
/// </summary>
internal record AddChildAction(
    ElementKey ChildKey,
    ElementKey ParentKey,
    int         Index,
    [CanBeNull] string? HostPropertyName = null) : IReloadAction
{
    public void Execute(ExecutionContext context)
    {
        var parent = context.Live.GetValue<ElementKey, DependencyObject>(ParentKey);
        // The child is read from the live tree, so the action that stores it there must run first.
        var child  = context.Live.GetValue<ElementKey, DependencyObject>(ChildKey);

        var accessor = ChildAccessorResolver.Resolve(parent, HostPropertyName);
        accessor.Add(child, Index);
    }
}
