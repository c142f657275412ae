/*
 * Binds one property of a live element to a resource: the element is looked up, the key is
 * resolved, and the property's accessor sets a resource reference to it.
 */
using System;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;

internal record SetResourceReferenceAction(
  ElementKey TargetKey,
  string PropertyName,
  XamlResourceKey ResourceKey,
  XamlNamespace? AttachedNs = null
) : IReloadAction {
  public void Execute(ExecutionContext context) {
    var element = context.Live.GetValue(TargetKey);

    // A key that fails to resolve stops the action with an exception before the property accessor
    // is resolved or any property is touched.
    var resource = ResourceKey.TryResolve()
                ?? throw new InvalidOperationException($"Cannot resolve resource key for property {PropertyName}");

    var accessor = DependencyPropertyResolver.Resolve(element, PropertyName, AttachedNs);
    accessor.SetResourceReference(resource);
  }
}
