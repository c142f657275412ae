// Stand-in for the vendor platform's TabNavigationActionBase: a handler of an editor action that Tab
// turns into a move over the code's structure, with the action's own behaviour as fallback.
using System;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.StructuralNavigation.Actions
{
  public abstract class TabNavigationActionBase
  {
    protected TabNavigationActionBase(string actionId) { ActionId = actionId; }
    public string ActionId { get; }
    protected abstract bool IsBackward { get; }
    protected abstract void Navigate(StructuralNavigationManager manager, ITextControl textControl, ISolution solution, Action fallbackAction);

    /// <summary>Handles the action while the lifetime lasts (the stand-in's action manager runs no editor actions).</summary>
    public void RegisterActionHandler(Lifetime lifetime, IActionManager actionManager)
    {
    }
  }
}
