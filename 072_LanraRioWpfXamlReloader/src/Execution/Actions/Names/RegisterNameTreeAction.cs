using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Names;

/// <summary>
/// Registers a FrameworkElement subtree in a name scope.
/// </summary>
/// <param name="ScopeOwnerKey">Element that owns the name scope.</param>
/// <param name="SubtreeKey">Element being registered.</param>
internal record RegisterNameTreeAction(ElementKey ScopeOwnerKey, ElementKey SubtreeKey)
  : IReloadAction
{
  public void Execute(ExecutionContext context)
  {
    var scopeOwner = context.Live.GetValue(ScopeOwnerKey);
    // Unlike the fragment actions, a subtree that is not a FrameworkElement is an error, not a
    // skip.
    var subtree = context.Live.GetValue(SubtreeKey) as System.Windows.FrameworkElement
                  ?? throw new System.InvalidOperationException($"Element {SubtreeKey} is not a FrameworkElement");
    // The scope owner is passed as any live value; the subtree's names join the owner's scope, so
    // later name lookups against the owner find them.
    NameScopeManager.RegisterTree(scopeOwner, subtree);
  }
}
