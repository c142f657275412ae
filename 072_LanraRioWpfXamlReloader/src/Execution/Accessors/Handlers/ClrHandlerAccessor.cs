/*
 * Attaches and detaches a handler method of the root object on a plain CLR event of an element
 * through reflection, building the delegate from the handler's name.
 */
using System.Reflection;
using System.Windows;
using LanraRio.Wpf.XamlReloader.Utils.Events;

namespace LanraRio.Wpf.XamlReloader.Execution.Accessors.Handlers;

internal readonly struct ClrHandlerAccessor : IHandlerAccessor {
  private readonly IInputElement    myElement;
  private readonly object           myRoot;
  private readonly EventInfo        myEventInfo;

  public ClrHandlerAccessor(IInputElement element, object root, EventInfo eventInfo) {
    myElement    = element;
    myRoot       = root;
    myEventInfo  = eventInfo;
  }

  public void RemoveHandler(string handlerName) {
    // Without a handler type there is no delegate type to build, so the call returns without
    // changing anything.
    if (myEventInfo.EventHandlerType == null)
      return;

    var       handler   = HandlerDelegateFactory.Create(myEventInfo.EventHandlerType, myRoot, handlerName);
    myEventInfo.RemoveEventHandler(myElement, handler);
  }

  public void RemoveAllRootHandlers() {}

  public void AddHandler(string handlerName) {
    // The same check guards adding, so events lacking a handler type are skipped on both paths.
    if (myEventInfo.EventHandlerType == null)
      return;

    var       handler   = HandlerDelegateFactory.Create(myEventInfo.EventHandlerType, myRoot, handlerName);
    myEventInfo.AddEventHandler(myElement, handler);
  }
}
