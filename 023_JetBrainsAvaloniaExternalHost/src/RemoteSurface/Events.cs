/*
 * Declares a bubbling routed event named DeferredFocus whose owner type is Events.
 */
using Avalonia.Interactivity;

namespace JetBrains.AvaloniaExternal.Host.RemoteSurface;

public class Events
{
  public static readonly RoutedEvent<RoutedEventArgs> DeferredFocusEvent =
    RoutedEvent.Register<RoutedEventArgs>("DeferredFocus", RoutingStrategies.Bubble, typeof(Events));
}
