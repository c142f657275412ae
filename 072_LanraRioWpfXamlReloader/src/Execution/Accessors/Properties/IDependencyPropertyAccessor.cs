/*
 * Reads, sets and clears one DependencyProperty on a target, and attaches resource references or
 * bindings to it. ApplyBinding takes an optional resource owner, and preserveTargetValue defaults
 * to true.
 */
using System.Windows;
using System.Windows.Data;
using LanraRio.Wpf.XamlReloader.Execution.Materialization;

namespace LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;

internal interface IDependencyPropertyAccessor
{
  DependencyProperty Property { get; }

  object? GetValue();

  void SetValue(object? value);

  void ClearValue();

  void SetResourceReference(object key);

  void SetBinding(BindingBase binding);

  void ApplyBinding(BindingInfo bindingInfo, DependencyObject? resourceOwner = null, bool preserveTargetValue = true);
}
