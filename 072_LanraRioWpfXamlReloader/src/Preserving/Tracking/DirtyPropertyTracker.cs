/*
 * Records, for each element, which dependency properties changed after it loaded. Rules are
 * registered once per property: event rules hook class-wide routed event handlers, and observer
 * rules attach value-changed handlers lazily when a matching element first raises SizeChanged.
 * Both paths end in MarkDirty, which adds the property to a set stored in an attached property on
 * the element. It does this unless tracking is suspended, or the element is not loaded, or the
 * value is bound, animated or already marked. GetDirtyState reads that set back, so it gives
 * Unknown only for properties no rule covers.
 */
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Preserving.Savers;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Utils.Bindings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Preserving.Tracking;

public static class DirtyPropertyTracker
{
  private static readonly ILogger ourLogger = LoggerProvider.Create(typeof(DirtyPropertyTracker));
  private static readonly object ourTrackedPropertiesLock = new();
  /// <summary>
  /// Properties that already have a registered rule; it is read and written only under
  /// ourTrackedPropertiesLock.
  /// </summary>
  private static readonly HashSet<DependencyProperty> ourTrackedProperties = [];
  /// <summary>
  /// Holds each element's set of dirty properties, created on first mark by GetOrCreateDirtySet.
  /// </summary>
  private static readonly DependencyProperty ourDirtyPropertiesProperty = DependencyProperty.RegisterAttached(
    "DirtyProperties", typeof(HashSet<DependencyProperty>), typeof(DirtyPropertyTracker), new PropertyMetadata(null));
  /// <summary>
  /// Holds each element's set of properties already hooked by observer rules, so repeated
  /// SizeChanged events never attach a second handler.
  /// </summary>
  private static readonly DependencyProperty ourSubscribedPropertiesProperty = DependencyProperty.RegisterAttached(
    "SubscribedProperties", typeof(HashSet<DependencyProperty>), typeof(DirtyPropertyTracker), new PropertyMetadata(null));

  /// <summary>
  /// When greater than zero, MarkDirty ignores every change, and nested Suspend scopes stack.
  /// </summary>
  private static int ourSuspendCount;

  internal static void RegisterRules(IEnumerable<IDirtyPropertyRule> rules)
  {
    foreach (var rule in rules)
    {
      lock (ourTrackedPropertiesLock)
      {
        // The first rule for a property wins, so a later rule for the same property is dropped
        // even if its element type or triggers differ.
        if (!ourTrackedProperties.Add(rule.Property))
          // other rules for this property already added
          continue;

        switch (rule)
        {
          case EventDirtyRule eventRule:
            RegisterEventRule(eventRule);
            break;
          case ObserverDirtyRule observerRule:
            RegisterObserverRule(observerRule);
            break;
        }
      }
    }
  }

  private static void RegisterEventRule(EventDirtyRule rule)
  {
    // track events
    var dispatcher = new MarkDirtyDispatcher(rule.Property, rule.CheckOriginalSource);

    foreach (var routedEvent in rule.Triggers)
    {
      // Handle takes the base RoutedEventArgs, so it binds to each event's own handler type when
      // that type's arguments derive from RoutedEventArgs.
      var handlerDelegate = Delegate.CreateDelegate(
        routedEvent.HandlerType,
        dispatcher,
        typeof(MarkDirtyDispatcher).GetMethod("Handle"));

      // handledEventsToo lets events already marked handled by the control still mark the property
      // dirty, and the class handler covers ElementType and every subtype.
      EventManager.RegisterClassHandler(rule.ElementType, routedEvent, handlerDelegate, handledEventsToo: true);
    }
  }

  /// <summary>
  /// Each observer rule adds its own SizeChanged class handler, using the first layout of a
  /// matching element as the moment to subscribe.
  /// </summary>
  private static void RegisterObserverRule(ObserverDirtyRule rule)
  {
    // for those properties we need to subscribe lazily

    EventManager.RegisterClassHandler(typeof(FrameworkElement), FrameworkElement.SizeChangedEvent,
      new RoutedEventHandler((sender, _) =>
      {
        if (sender is not DependencyObject element)
          return;

        if (!rule.ElementType.IsInstanceOfType(element))
          return;

        var subscribed = GetOrCreateSubscribedSet(element);
        if (!subscribed.Add(rule.Property))
          return;

        var dp = rule.Property;
        var dpd = DependencyPropertyDescriptor.FromProperty(dp, dp.OwnerType);
        EventHandler handler = (_, _) => MarkDirty(element, dp);
        dpd.AddValueChanged(element, handler);
        if (element is FrameworkElement frameworkElement)
        {
          // Removing and then re-adding on Loaded leaves exactly one handler attached, whether or
          // not an earlier Unloaded already removed it.
          frameworkElement.Unloaded += (_, _) => dpd.RemoveValueChanged(element, handler);
          frameworkElement.Loaded += (_, _) =>
          {
            dpd.RemoveValueChanged(element, handler);
            dpd.AddValueChanged(element, handler);
          };
        }
      }), handledEventsToo: true);
  }

  public static DirtyState GetDirtyState(DependencyObject element, DependencyProperty dp)
  {
    lock (ourTrackedPropertiesLock)
    {
      if (!ourTrackedProperties.Contains(dp))
        return DirtyState.Unknown;
    }

    return element.GetValue(ourDirtyPropertiesProperty) is HashSet<DependencyProperty> { } set && set.Contains(dp)
      ? DirtyState.Dirty
      : DirtyState.Clean;
  }

  /// <summary>
  /// Each call raises the suspend count until its scope is disposed, so the caller must dispose it
  /// or tracking stays off.
  /// </summary>
  [MustDisposeResource]
  internal static IDisposable Suspend()
  {
    ourLogger.LogDebug("Dirty tracking suspended");
    return new SuspendScope();
  }

  private static void MarkDirty(object sender, DependencyProperty dp)
  {
    if (Volatile.Read(ref ourSuspendCount) > 0)
      return;

    if (sender is not FrameworkElement element)
      return;

    // Changes made before the element is loaded, such as initial values set while it is being
    // built, never count as dirty.
    if (!element.IsLoaded)
      return;

    if (IsMarkedDirty(element, dp))
      return;

    // Values that come from a binding or an animation are skipped, because they are not set
    // directly on the element.
    if (element.HasBinding(dp))
      return;

    if (DependencyPropertyHelper.GetValueSource(element, dp).IsAnimated)
      return;

    ourLogger.LogDebug("Marking dirty: " + dp.Name + " on " + element.Display());
    GetOrCreateDirtySet(element).Add(dp);
  }

  private static bool IsMarkedDirty(DependencyObject element, DependencyProperty dp)
  {
    return element.GetValue(ourDirtyPropertiesProperty) is HashSet<DependencyProperty> set && set.Contains(dp);
  }

  private static HashSet<DependencyProperty> GetOrCreateDirtySet(DependencyObject element)
  {
    if (element.GetValue(ourDirtyPropertiesProperty) is HashSet<DependencyProperty> set)
      return set;

    set = [];
    element.SetValue(ourDirtyPropertiesProperty, set);
    return set;
  }

  private static HashSet<DependencyProperty> GetOrCreateSubscribedSet(DependencyObject element)
  {
    if (element.GetValue(ourSubscribedPropertiesProperty) is HashSet<DependencyProperty> subscribed)
      return subscribed;

    subscribed = [];
    element.SetValue(ourSubscribedPropertiesProperty, subscribed);
    return subscribed;
  }

  private class MarkDirtyDispatcher(DependencyProperty dp, bool checkOriginalSource)
  {
    public void Handle(object sender, RoutedEventArgs e)
    {
      // With the check on, a bubbling event such as SelectionChanged from a nested selector does
      // not mark the outer element's property.
      if (!checkOriginalSource || e.OriginalSource == sender)
        MarkDirty(sender, dp);
    }
  }

  /// <summary>
  /// Interlocked keeps the count consistent when scopes open and close on different threads.
  /// </summary>
  private readonly struct SuspendScope : IDisposable
  {
    public SuspendScope()
    {
      Interlocked.Increment(ref ourSuspendCount);
    }

    public void Dispose()
    {
      Interlocked.Decrement(ref ourSuspendCount);
      ourLogger.LogDebug("Dirty tracking resumed");
    }
  }
}
