/*
 * A general saver that records the locally set, unbound dependency property values of one element
 * type, plus whether the element has focus. It builds a state object that holds them, or returns
 * nothing when there is nothing to keep.
 */
using LanraRio.Wpf.XamlReloader.Telemetry;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace LanraRio.Wpf.XamlReloader.Preserving;

public class StateSaver<TElement, TState>(
  Func<TElement, TState> stateFactory = null,
  ICollection<DependencyProperty> dependencyProperties = null,
  int order = 0)
  : IStateSaver
  where TElement : DependencyObject
  where TState : ElementState
{
  public virtual int Order => order;

  public virtual bool CanHandle(DependencyObject element) => element is TElement;

  /// <summary>
  /// The cast throws on an element of another type, so callers must check CanHandle first, as
  /// StatePreserver does.
  /// </summary>
  ElementState? IStateSaver.Capture(DependencyObject element)
  {
    ourLogger.LogDebug("State saver action: capturing state (" + element.Display() + ")");

    return Capture((TElement)element);
  }

  public virtual TState? Capture(TElement element)
  {
    var dpValues = new Dictionary<DependencyProperty, object>();
    // A null list falls back to the rule-tracked properties for the element's type, while an empty
    // list reads nothing at all.
    foreach (var dp in dependencyProperties ?? TrackedProperties(element))
    {
      var localValue = element.ReadLocalValue(dp);
      // Skips properties with no local value and those driven by a binding or other expression,
      // then stores the effective value from GetValue rather than the raw local entry.
      if (localValue != DependencyProperty.UnsetValue && localValue is not BindingExpressionBase)
      {
        dpValues[dp] = element.GetValue(dp);
      }
    }

    var wasFocused = element is UIElement { IsFocused: true };

    // Only capture when explicit values were set or focus needs restoring
    if (dpValues.Count == 0 && !wasFocused)
      return null;

    ourLogger.LogDebug("State saver action: state captured (" + element.Display() + ")");

    // Without a factory, TState must have a public constructor that takes the element as its only
    // argument, or Activator throws.
    var state = stateFactory != null ? stateFactory(element) : (TState)Activator.CreateInstance(typeof(TState), element);
    state.DpValues = dpValues;
    state.WasFocused = wasFocused;

    return state;
  }

  /// <summary>
  /// Without a list, the properties that dirty tracking follows on the element's type are kept.
  /// </summary>
  private static IEnumerable<DependencyProperty> TrackedProperties(TElement element) =>
    HotReloadExtensionRegistry.DirtyPropertyRules.Where(r => r.ElementType.IsInstanceOfType(element)).Select(r => r.Property).Distinct();

  private static readonly ILogger ourLogger = LoggerProvider.Create<StateSaver<TElement, TState>>();
}
