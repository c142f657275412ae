/*
 * Two small queries: whether a binding pushes to its source only on LostFocus or an explicit
 * update, and whether a property's local value on an element is a binding expression.
 */
using System.Windows;
using System.Windows.Data;

namespace LanraRio.Wpf.XamlReloader.Utils.Bindings
{
  internal static class BindingExtensions
  {
    /// <summary>
    /// PriorityBinding and any other binding type count as not deferred.
    /// </summary>
    public static bool HasDeferredSourceUpdate(this BindingBase binding) => binding switch
    {
      Binding b => b.UpdateSourceTrigger is UpdateSourceTrigger.Explicit or UpdateSourceTrigger.LostFocus,
      MultiBinding b => b.UpdateSourceTrigger is UpdateSourceTrigger.Explicit or UpdateSourceTrigger.LostFocus,
      _ => false
    };

    public static bool HasBinding(this DependencyObject element, DependencyProperty property) =>
      element.ReadLocalValue(property) is BindingExpressionBase;
  }
}
