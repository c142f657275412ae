/*
 * Adds a CollectionContainer, with its Collection property bound from binding markup, to a
 * collection property of a live element looked up by key. The binding is built first, applied to
 * the container with the element as its context, and only then added to the collection. Container
 * and binding are registered after that.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Collections;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;
using LanraRio.Wpf.XamlReloader.Execution.Materialization;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;

internal record AddCollectionContainerAction(
  ElementKey        TargetKey,
  string            PropertyName,
  string            BindingXaml,
  [CanBeNull] XmlnsDeclaration[]? Xmlns = null
) : IReloadAction {
  public void Execute(ExecutionContext context) {
    var dp = context.Live.GetValue(TargetKey);
    // The element must be a FrameworkElement because ApplyBinding receives it as the binding's
    // context. Any other element throws before anything is changed.
    var fe = dp as FrameworkElement
             ?? throw new InvalidOperationException($"Element is not a FrameworkElement: {TargetKey}");

    var collection = ChildAccessorResolver.ResolveCollection(dp, PropertyName, null);

    // Create container and binding
    var container = new CollectionContainer();

    // Without declarations the markup is parsed as a standalone XML element, so it must declare
    // its own namespaces.
    var info = Xmlns is not null
                 ? BindingMaterializer.MaterializeBinding(BindingXaml, Xmlns)
                 : BindingMaterializer.MaterializeBinding(BindingXaml);

    var cc = DependencyPropertyResolver.From(container, CollectionContainer.CollectionProperty);
    cc.ApplyBinding(info, fe, false);

    collection.Add(container);

    XamlOriginTracker.Register(container);
    XamlOriginTracker.Register(info.Binding);
  }
}
