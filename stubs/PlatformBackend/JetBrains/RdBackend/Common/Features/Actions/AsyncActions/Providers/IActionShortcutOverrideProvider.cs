// Stand-in for the vendor platform's IActionShortcutOverrideProvider: a plug-in's shortcut for an
// action in the IDE, in place of the action's own; null leaves the action's own.
using JetBrains.Application.UI.ActionsRevised.Loader;

namespace JetBrains.RdBackend.Common.Features.Actions.AsyncActions.Providers
{
  public interface IActionShortcutOverrideProvider
  {
    string GetOverridenShortcut(IActionDefWithIdDescriptor action);
  }
}
