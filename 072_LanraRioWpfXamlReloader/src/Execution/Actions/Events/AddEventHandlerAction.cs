/*
 * Attaches a named handler to an event on a live element during a reload. The element is found by
 * its key and must be an IInputElement. HandlerAccessorResolver then picks the accessor from the
 * event name and the optional owner type.
 */
using System;
using System.Windows;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Handlers;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Utils;
using LanraRio.Wpf.XamlReloader.Utils.Tree;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Events;

internal record AddEventHandlerAction(ElementKey TargetKey, XamlTypeRef? OwnerType, string EventName, string HandlerName) : IReloadAction
{
    public void Execute(ExecutionContext context)
    {
        var target = context.Live.GetValue(TargetKey);
        if (target is not IInputElement source)
        {
            throw new InvalidOperationException($"Element does not support event handlers: {TargetKey}");
        }

        // If the nearest XAML root is itself an IInputElement, it is passed along with the source;
        // otherwise the source is used for both.
        var inputElement = target.FindClosestXamlRoot() as IInputElement ?? source;

        HandlerAccessorResolver
            .Resolve(source, inputElement, EventName, OwnerType?.Resolve())
            .AddHandler(HandlerName);
    }
}
