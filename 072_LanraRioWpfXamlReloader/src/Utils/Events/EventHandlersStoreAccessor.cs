using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Telemetry;

namespace LanraRio.Wpf.XamlReloader.Utils.Events
{
  /// <summary>
  /// Reads the handlers attached to a routed event of an element from WPF's internal per-element
  /// handler store, which has no public API.
  /// </summary>
  internal static class EventHandlersStoreAccessor
  {
    private static readonly ILogger ourLogger = LoggerProvider.Create(nameof(EventHandlersStoreAccessor));

    /// <summary>
    /// Returns null when the element has no store or the internal API is not found; an element
    /// without handlers for the event gives an empty array.
    /// </summary>
    [CanBeNull]
    public static Delegate[] TryGetHandlers(IInputElement element, RoutedEvent routedEvent)
    {
      try
      {
        var store = element.GetType()
          .GetProperty("EventHandlersStore", BindingFlags.Instance | BindingFlags.NonPublic)
          ?.GetValue(element);
        if (store == null)
          return null;

        var getHandlers = store.GetType()
          .GetMethod("GetRoutedEventHandlers", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, [typeof(RoutedEvent)], null);
        if (getHandlers == null)
          return null;

        // The store answers null for an event that never had a handler.
        var handlers = getHandlers.Invoke(store, [routedEvent]) as RoutedEventHandlerInfo[];
        return handlers?.Select(info => info.Handler).ToArray() ?? [];
      }
      catch (Exception e)
      {
        ourLogger.LogWarning($"Failed to read the handlers of {routedEvent.Name} on {element.GetType().Name}", e);
        return null;
      }
    }
  }
}
