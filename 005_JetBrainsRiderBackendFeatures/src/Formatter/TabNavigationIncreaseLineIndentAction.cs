/*
 * Binds the increase-line-indent action to forward structural navigation, and passes a fallback
 * action along to the navigation manager. A shell component creates one handler and registers it
 * with the action manager for the shell's lifetime.
 */
using System;
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.StructuralNavigation;
using JetBrains.MelbeTra.Feature.Services.StructuralNavigation.Actions;
using JetBrains.TextControl;
using JetBrains.Annotations;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.ActionSystem.Action;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  public class TabNavigationIncreaseLineIndentAction : TabNavigationActionBase
  {
    public TabNavigationIncreaseLineIndentAction()
      : base("IncreaseLineIndentAction".Replace("Action", ""))
    {
    }

    protected override void Navigate(StructuralNavigationManager manager, ITextControl textControl,
      ISolution solution, Action fallbackAction)
    {
      manager.MoveToNext(textControl, solution, fallbackAction);
    }

    /// <summary>
    /// False marks the forward direction, which matches MoveToNext in Navigate.
    /// </summary>
    protected override bool IsBackward
    {
      get { return false; }
    }
  }

  [ShellComponent]
  internal class TabNavigationIncreaseLineIndentActionRegistrator
  {
    public TabNavigationIncreaseLineIndentActionRegistrator(Lifetime lifetime,
      [NotNull] IActionManager actionManager)
    {
      // One handler is created per shell, and its registration ends when the shell's lifetime
      // ends.
      var handler = new TabNavigationIncreaseLineIndentAction();
      handler.RegisterActionHandler(lifetime, actionManager);
    }
  }
}
