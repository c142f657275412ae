using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Names;

/// <summary>
/// Unregisters a FrameworkElement subtree from a name scope.
/// </summary>
/// <param name="ScopeOwnerKey">Element that owns the name scope.</param>
/// <param name="SubtreeKey">Element being unregistered.</param>
internal record UnregisterNameTreeAction(ElementKey ScopeOwnerKey, ElementKey SubtreeKey)
  : IReloadAction
{
  public void Execute(ExecutionContext context)
  {
    var scopeOwner = context.Live.GetValue(ScopeOwnerKey);
    // Throws rather than skips, so a wrong key surfaces instead of leaving stale names registered.
    var subtree = context.Live.GetValue(SubtreeKey) as System.Windows.FrameworkElement
                  ?? throw new System.InvalidOperationException($"Element {SubtreeKey} is not a FrameworkElement");
    NameScopeManager.UnregisterTree(scopeOwner, subtree);
  }
}
