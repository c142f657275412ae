/*
 * Wraps one dependency property on one WPF object so callers can read, set, clear,
 * resource-reference or bind it. ApplyBinding resolves converter and source resource keys onto the
 * binding and captures the value worth keeping. It then installs the binding and queues a
 * SetCurrentValue that puts the captured value back.
 */
using LanraRio.Wpf.XamlReloader.Execution.Materialization;
using LanraRio.Wpf.XamlReloader.Preserving.Tracking;
using LanraRio.Wpf.XamlReloader.Utils;
using LanraRio.Wpf.XamlReloader.Utils.Bindings;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;

internal readonly struct DependencyPropertyAccessor(DependencyObject target, DependencyProperty property)
  : IDependencyPropertyAccessor {

  public DependencyProperty Property => property;

  public object? GetValue() => target.GetValue(property);
  public void SetValue(object? value) => target.SetValue(property, value);
  public void ClearValue() => target.ClearValue(property);
  public void SetResourceReference(object key) => target.SetResourceReference(property, key);
  public void SetBinding(BindingBase binding) => BindingOperations.SetBinding(target, property, binding);

  /// <summary>
  /// Keeps a value in two cases only: the tracker marks this property Dirty, or it is a TextBox
  /// Text whose binding reports a deferred source update. Otherwise value is null and the result is
  /// false.
  /// </summary>
  private bool TryCaptureCurrentValue(out object? value) {
    if (DirtyPropertyTracker.GetDirtyState(target, property) == DirtyState.Dirty) {
      value = target.GetValue(property);
      return true;
    }

    if (target is TextBox && property == TextBox.TextProperty) {
      var binding = BindingOperations.GetBindingBase(target, property);
      if (binding is not null && binding.HasDeferredSourceUpdate()) {
        value = ((TextBox)target).Text;
        return true;
      }
    }

    value = null;
    return false;
  }

  private void DeferSetCurrentValue(object? value) {
    // Copied into locals because a lambda inside a struct cannot capture this or the primary
    // constructor parameters.
    var localTarget = target;
    var localProperty = property;

    // Queued on the dispatcher instead of run now; SetCurrentValue changes the value but leaves
    // the new binding in place, where SetValue would replace it.
    localTarget.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, () => localTarget.SetCurrentValue(localProperty, value));
  }

  public void ApplyBinding(BindingInfo bindingInfo, DependencyObject? resourceOwner = null, bool preserveTargetValue = true) {
    var binding = PrepareBinding(bindingInfo, resourceOwner ?? target);
    object? preservedValue = null;
    // Captured before SetBinding, which replaces the property's local value.
    var hasPreservedValue = preserveTargetValue && TryCaptureCurrentValue(out preservedValue);

    SetBinding(binding);

    if (hasPreservedValue) {
      DeferSetCurrentValue(preservedValue);
    }
  }

  /// <summary>
  /// Mutates and returns the same binding object. A resource of the wrong converter type, a missing
  /// source or a non-Binding source target leaves it unchanged.
  /// </summary>
  private static BindingBase PrepareBinding(BindingInfo bindingInfo, DependencyObject resourceLookupTarget) {
    // Resolve ConverterResourceKey from resources and assign
    if (bindingInfo.ConverterResourceKey is { } converterKey) {
      var converterResource = resourceLookupTarget.TryFindResource(converterKey);
      switch (bindingInfo.Binding) {
        case System.Windows.Data.Binding binding when converterResource is IValueConverter vc:
          binding.Converter = vc;
          break;
        case MultiBinding multiBinding when converterResource is IMultiValueConverter mvc:
          multiBinding.Converter = mvc;
          break;
      }
    }

    // Resolve SourceResourceKey from resources and assign
    if (bindingInfo is { SourceResourceKey: { } sourceKey, Binding: System.Windows.Data.Binding sourcedBinding }) {
      var source = resourceLookupTarget.TryFindResource(sourceKey);
      if (source != null) {
        sourcedBinding.Source = source;
      }
    }

    return bindingInfo.Binding;
  }
}
