/*
 * Picks how to reach an event by name. A routed event exposed as a static <name>Event field is
 * preferred, then a CLR event; the result is an accessor bound to the element and root.
 */
using System;
using System.Reflection;
using System.Windows;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Execution.Accessors.Handlers;

internal static class HandlerAccessorResolver {
  public static IHandlerAccessor Resolve(IInputElement element, object root, string eventName, [CanBeNull] Type ownerType) =>
    TryResolve(element, root, eventName, ownerType)
    ?? throw new InvalidOperationException($"No accessor found for event {eventName} on {ownerType?.Name}");

  [CanBeNull]
  public static IHandlerAccessor TryResolve(IInputElement element, object root, string eventName, [CanBeNull] Type ownerType) {
    var         elementType = element.GetType();
    // The owner type is searched before the element's own type, so events declared on another type
    // are found; a null owner skips straight to the element.
    var         routedEvent = FindRoutedEvent(eventName, ownerType) ?? FindRoutedEvent(eventName, elementType);
    if (routedEvent is not null)
      return new RoutedHandlerAccessor(element, root, routedEvent);

    var         clrEvent    = ownerType?.GetEvent(eventName) ?? elementType.GetEvent(eventName);
    if (clrEvent != null)
      return new ClrHandlerAccessor(element, root, clrEvent);

    return null;
  }

  [CanBeNull]
  private static RoutedEvent FindRoutedEvent(string eventName, [CanBeNull] Type ownerType) =>
    ownerType?.GetField($"{eventName}Event", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
             ?.GetValue(null) as RoutedEvent;
}
