/*
 * Supplies the services a markup extension may request when it is asked for a value outside the
 * XAML loader: the target object and property, a root object and a base URI. One instance answers
 * for all three interfaces. Any other service type gets null.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Xaml;
using LanraRio.Wpf.XamlReloader.Utils.Tree;

namespace LanraRio.Wpf.XamlReloader.Execution.Materialization.Helpers;

internal class ProvideValueContext(
  DependencyObject   targetObject,
  DependencyProperty targetProperty,
  Uri?               sourceUri
) : IServiceProvider, IProvideValueTarget, IRootObjectProvider, IUriContext {
  public object GetService(Type serviceType) {
    if (serviceType == typeof(IProvideValueTarget)) return this;

    if (serviceType == typeof(IRootObjectProvider)) return this;

    if (serviceType == typeof(IUriContext)) return this;

    return null!;
  }

  object IProvideValueTarget.TargetObject => targetObject;

  object IProvideValueTarget.TargetProperty => targetProperty;

  /// <summary>
  /// The root is the nearest XAML root above the target, or the target itself when none is found.
  /// </summary>
  object IRootObjectProvider.RootObject => targetObject.FindClosestXamlRoot() ?? targetObject;

  Uri IUriContext.BaseUri { get => sourceUri!; set { } }
}
