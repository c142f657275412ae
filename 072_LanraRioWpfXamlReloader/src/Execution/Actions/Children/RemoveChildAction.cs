/*
 * Removes one live child from its live parent. It looks both up by key, then removes through the
 * child accessor chosen for the parent and the optional host property name.
 */
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Collections;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Children;

internal record RemoveChildAction(ElementKey ChildKey, ElementKey ParentKey, string? HostPropertyName = null)
  : IReloadAction {
  public void Execute(ExecutionContext context) {
    var parent = context.Live.GetValue(ParentKey);
    var child = context.Live.GetValue(ChildKey);
    var accessor = ChildAccessorResolver.Resolve(parent, HostPropertyName);
    accessor.RemoveChild(child);
  }
}
