/*
 * Markup extension that attaches an event handler to an owner object chosen at runtime.
 * LateBoundEventHandlerWriter registers the owner for an integer token and writes markup carrying
 * that token with the event and handler names. At load time ProvideValue turns the token back into
 * the owner, works out the event's delegate type from the target object, and asks
 * HandlerDelegateFactory to build the delegate. Each failing step returns null, and unresolved
 * owners or events also log a warning.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;
using System.Windows;
using System.Windows.Markup;

namespace LanraRio.Wpf.XamlReloader.Utils.Events
{
  [MarkupExtensionReturnType(typeof(Delegate))]
  public class LateBoundEventHandlerExtension : MarkupExtension
  {
    internal const string MarkupName = "LateBoundEventHandler";

    private static readonly ILogger ourLogger = LoggerProvider.Create<LateBoundEventHandlerExtension>();

    public string Event { get; set; }
    public string Handler { get; set; }

    public int Owner { get; set; }

    public string EventOwnerType { get; set; }
    public string EventOwnerNamespace { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      // Missing names produce no delegate rather than an error.
      if (string.IsNullOrEmpty(Event) || string.IsNullOrEmpty(Handler))
        return null;

      if (serviceProvider.GetService(typeof(IProvideValueTarget)) is not IProvideValueTarget target)
        return null;

      // Owners are held weakly, so a token whose owner was collected resolves to null and the
      // handler is dropped.
      var handlerOwner = LateBoundEventHandlerOwnerRegistry.TryResolve(Owner);
      if (handlerOwner == null)
      {
        ourLogger.LogWarning(
          $"Dropping '{Event}' handler '{Handler}': owner token {Owner} did not resolve to a live instance");
        return null;
      }

      if (target.TargetObject == null)
        return null;

      var handlerType = TryResolveHandlerType(target.TargetObject);
      if (handlerType == null)
      {
        ourLogger.LogWarning($"Dropping '{Event}' handler '{Handler}': could not resolve the event on '{target.TargetObject.GetType().Name}'");
        return null;
      }

      return HandlerDelegateFactory.TryCreate(handlerType, handlerOwner, Handler);
    }

    [CanBeNull]
    private Type TryResolveHandlerType(object targetObject) => targetObject switch
    {
      EventSetter eventSetter => ResolveSetterHandlerType(eventSetter),
      DependencyObject element => ResolveElementHandlerType(element),
      _ => targetObject == null ? null : ResolveClrEventHandlerType(targetObject)
    };

    [CanBeNull]
    private Type ResolveSetterHandlerType(EventSetter eventSetter)
    {
      var ownerType = TryResolveEventOwnerType();
      // Routed events are found through a static member named after the event plus Event; for
      // example, Click is looked up as ClickEvent. If there is no owner type or no such member,
      // the setter's own Event supplies the handler type.
      var routedEvent = (ownerType?.GetStaticMemberValue(Event + "Event")) as RoutedEvent;
      return routedEvent?.HandlerType ?? eventSetter.Event?.HandlerType;
    }

    [CanBeNull]
    private Type ResolveElementHandlerType(DependencyObject element)
    {
      var ownerType = TryResolveEventOwnerType();
      var elementType = element.GetType();

      // The explicit owner type is tried before the element's own type, and a routed event is
      // preferred over a CLR event of the same name.
      var routedEvent = (ownerType?.GetStaticMemberValue(Event + "Event") as RoutedEvent)
        ?? elementType.GetStaticMemberValue(Event + "Event") as RoutedEvent;
      if (routedEvent != null)
        return routedEvent.HandlerType;

      var eventInfo = ownerType?.GetEvent(Event) ?? elementType.GetEvent(Event);
      return eventInfo?.EventHandlerType;
    }

    [CanBeNull]
    private Type ResolveClrEventHandlerType(object eventHost)
    {
      var eventInfo = eventHost.GetType().GetEvent(Event);
      return eventInfo?.EventHandlerType;
    }

    [CanBeNull]
    private Type TryResolveEventOwnerType()
    {
      // With no owner type name, callers fall back to the target object's own type.
      if (string.IsNullOrEmpty(EventOwnerType))
        return null;

      return XamlTypeResolver.TryResolve(EventOwnerType, EventOwnerNamespace);
    }
  }

  /// <summary>
  /// Maps owner objects to integer tokens and back without keeping owners alive. The
  /// ConditionalWeakTable gives the same token when an owner registers again, and the weak
  /// references turn a token back into its owner while it lives. One lock guards both maps and the
  /// counter.
  /// </summary>
  internal static class LateBoundEventHandlerOwnerRegistry
  {
    private static readonly ConditionalWeakTable<object, object> ourTokensByOwner = new();
    private static readonly Dictionary<int, WeakReference> ourOwnersByToken = new();
    private static readonly object ourLock = new();
    private static int ourNextToken;

    public static int Register(object owner)
    {
      lock (ourLock)
      {
        if (ourTokensByOwner.TryGetValue(owner, out var existing))
          return (int)existing;

        // Tokens start at 1 and grow by one for each new owner.
        var token = ++ourNextToken;
        ourTokensByOwner.Add(owner, token);
        ourOwnersByToken[token] = new WeakReference(owner);
        return token;
      }
    }

    [CanBeNull]
    public static object TryResolve(int token)
    {
      lock (ourLock)
      {
        if (!ourOwnersByToken.TryGetValue(token, out var reference))
          return null;

        var target = reference.Target;
        // A token whose owner has been collected is removed the first time it is looked up.
        if (target == null)
          ourOwnersByToken.Remove(token);

        return target;
      }
    }
  }
}
