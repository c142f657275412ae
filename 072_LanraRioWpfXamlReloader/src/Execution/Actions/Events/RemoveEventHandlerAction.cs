/*
 * Detaches event handlers from a live element during a reload: it looks up the target by key,
 * resolves a handler accessor against the nearest XAML root or the element itself, then removes
 * one named handler or, when no name is given, calls RemoveAllRootHandlers.
 */
using System;
using System.Windows;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Utils;
using LanraRio.Wpf.XamlReloader.Utils.Tree;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Events;

internal record RemoveEventHandlerAction(
    ElementKey TargetKey,
    XamlTypeRef? OwnerType,
    string EventName,
    string? HandlerName
) : IReloadAction
{
    public void Execute(ExecutionContext context)
    {
        var target = context.Live.GetValue(TargetKey);

        // Elements that are not IInputElement throw instead of being skipped, so the reload stops
        // at this action.
        if (target is not IInputElement inputTarget)
        {
            throw new InvalidOperationException($"Element does not support event handlers: {TargetKey}");
        }
        
        // Falling back to the target keeps resolution working when no enclosing XAML root is
        // found.
        var xamlRoot = target.FindClosestXamlRoot() ?? inputTarget;
#pragma warning disable CS0618 // Type or member is obsolete
        var handlerAccessor = Execution.Accessors.Handlers.HandlerAccessorResolver.Resolve(inputTarget, xamlRoot, EventName, OwnerType?.Resolve());
#pragma warning restore CS0618 // Type or member is obsolete

        // A null HandlerName removes every root handler rather than one by name.
        if (HandlerName is not null)
        {
            handlerAccessor.RemoveHandler(HandlerName);
        }
        else
        {
            handlerAccessor.RemoveAllRootHandlers();
        }
    }
}
