/*
 * Refreshes the Resources dictionary of a live element, either by clearing it or by loading new
 * XAML with that dictionary passed to the loader.
 */
using System;
using System.Collections;
using System.Windows;
using LanraRio.Wpf.XamlReloader.Loading.Interceptors;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Preprocessing.Transformations;
using LanraRio.Wpf.XamlReloader.Utils;
using LanraRio.Wpf.XamlReloader.Utils.Resources;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;

internal record UpdateResourceDictionaryAction(ElementKey TargetKey, [CanBeNull] string Xaml = null) : IReloadAction {
  public void Execute(ExecutionContext context) {
    var element = context.Live.GetValue(TargetKey);
    var resources = GetResources(TargetKey, element);

    // A null Xaml means the dictionary should end up empty, so it is cleared and nothing is loaded
    // or registered.
    if (Xaml is null) {
      resources.ClearAll();
      return;
    }

    // The element's own dictionary is passed as the fourth argument, which the fragment action
    // passes as null, along with preserver and clearer interceptors.
    context.Loader.Load(
      Xaml,
      context.SourceUri,
      context.LocalAssembly,
      resources,
      new MergedDictionaryPreserver(),
      new EventSetterPreserver(),
      new ResourceDictionaryClearer(),
      new RuntimeXamlPreprocessor(
        new StaticToDynamicConverter(),
        new EventSetterStripper(),
        new EventHandlerRebinder(context.Root)
      )
    );

    // Only non-null entry values are registered with the origin tracker.
    foreach (DictionaryEntry entry in resources) {
      if (entry.Value is not null)
        XamlOriginTracker.Register(entry.Value);
    }
  }

  /// <summary>
  /// A missing element and an element of any other type throw with different messages.
  /// </summary>
  private static ResourceDictionary GetResources(ElementKey elementKey, object? element) {
    return element switch {
      FrameworkElement fe        => fe.Resources,
      FrameworkContentElement fc => fc.Resources,
      null                       => throw new InvalidOperationException($"Element not found: {elementKey}"),
      _                          => throw new InvalidOperationException($"Element does not have Resources: {elementKey}")
    };
  }
}
