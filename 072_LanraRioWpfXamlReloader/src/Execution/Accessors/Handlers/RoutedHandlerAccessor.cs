/*
 * Adds and removes routed-event handlers on an element for methods of the root object, reading the
 * element's handler store to find which delegates belong to the root.
 */
using System;
using System.Windows;
using LanraRio.Wpf.XamlReloader.Utils.Events;

namespace LanraRio.Wpf.XamlReloader.Execution.Accessors.Handlers;

internal readonly struct RoutedHandlerAccessor : IHandlerAccessor {
  private readonly IInputElement  myElement;
  private readonly object         myRoot;
  private readonly RoutedEvent    myRoutedEvent;

  public RoutedHandlerAccessor(IInputElement element, object root, RoutedEvent routedEvent) {
    myElement      = element;
    myRoot         = root;
    myRoutedEvent  = routedEvent;
  }

  public void RemoveHandler(string handlerName) {
    // A missing store gives an empty array, so removal on an element with no handlers does
    // nothing.
    var         handlers    = EventHandlersStoreAccessor.TryGetHandlers(myElement, myRoutedEvent) ?? Array.Empty<Delegate>();

    foreach (var handler in handlers)
      if (Equals(handler.Target, myRoot) && handler.Method.Name == handlerName)
        myElement.RemoveHandler(myRoutedEvent, handler);
  }

  public void RemoveAllRootHandlers() {
    var         handlers    = EventHandlersStoreAccessor.TryGetHandlers(myElement, myRoutedEvent) ?? Array.Empty<Delegate>();

    foreach (var handler in handlers)
      if (Equals(handler.Target, myRoot))
        myElement.RemoveHandler(myRoutedEvent, handler);
  }

  public void AddHandler(string handlerName) {
    var       handler   = HandlerDelegateFactory.Create(myRoutedEvent.HandlerType, myRoot, handlerName);
    myElement.AddHandler(myRoutedEvent, handler);
  }
}
