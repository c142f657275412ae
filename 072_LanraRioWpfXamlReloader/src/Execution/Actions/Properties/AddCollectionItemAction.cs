/*
 * Loads a XAML fragment as a new object and appends it to a collection property of a live element
 * found by key. The property may be attached, with its owner type resolved from the type
 * reference. Loading uses the reload's source URI and local assembly and a preprocessor that
 * converts static resources and rebinds event handlers against the reload root.
 */
using System.Windows;
using System.Windows.Markup;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Collections;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;
using LanraRio.Wpf.XamlReloader.Loading;
using LanraRio.Wpf.XamlReloader.Loading.Interceptors;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Preprocessing.Transformations;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;

internal record AddCollectionItemAction(
  ElementKey TargetKey,
  string     PropertyName,
  string     Xaml,
  [CanBeNull] XamlTypeRef? AttachedOwnerType = null
) : IReloadAction {
  public void Execute(ExecutionContext context) {
    var instance = context.Live.GetValue(TargetKey);
    var collection = ChildAccessorResolver.ResolveCollection(instance, PropertyName, AttachedOwnerType?.Resolve());

    var newItem = context.Loader.Load(
      Xaml, context.SourceUri, context.LocalAssembly, null,
      new IXamlLoadInterceptor[] { new RuntimeXamlPreprocessor([new StaticToDynamicConverter(), new EventHandlerRebinder(context.Root)]) }
    );

    // The item is added and then registered, so a load that throws leaves the collection
    // unchanged.
    collection.Add(newItem);

    XamlOriginTracker.Register(newItem);
  }
}
