/*
 * Replaces one property of a live element with a value loaded from a XAML fragment. The property
 * accessor is resolved first, then the fragment is loaded with a RuntimeXamlPreprocessor whose
 * event-handler rebinder is tied to context.Root, and the result is assigned.
 */
using System.Windows;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;
using LanraRio.Wpf.XamlReloader.Loading.Interceptors;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Preprocessing.Transformations;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;

internal record SetPropertyFromFragmentAction(
  ElementKey TargetKey,
  string PropertyName,
  string Xaml,
  XamlNamespace? AttachedNs = null
) : IReloadAction {
  public void Execute(ExecutionContext context) {
    var accessor = DependencyPropertyResolver.Resolve(context.Live.GetValue(TargetKey), PropertyName, AttachedNs);

    var value = context.Loader.Load(
      Xaml,
      context.SourceUri,
      context.LocalAssembly,
      null,
      new RuntimeXamlPreprocessor(new StaticToDynamicConverter(), new EventHandlerRebinder(context.Root))
    );

    accessor.SetValue(value);

    // DependencyObject values are registered with their whole tree; any other value is registered
    // on its own.
    if (value is DependencyObject tree)
      XamlOriginTracker.RegisterTree(tree);
    else
      XamlOriginTracker.Register(value);
  }
}
