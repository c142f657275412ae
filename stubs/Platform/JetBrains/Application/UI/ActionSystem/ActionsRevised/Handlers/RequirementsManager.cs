// Stand-in for the vendor platform's RequirementsManager: runs an action once its requirement is met (the stand-in's requirements are met at once).
using System;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.ProjectModel;

namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Handlers
{
  [SolutionComponent]
  public class RequirementsManager
  {
    public void ExecuteActionAsync(IActionRequirement requirement, System.Action action, System.Action onInterrupted) => action();
    public void ExecuteActionAsync(IActionRequirement requirement, System.Action action, System.Action onInterrupted, bool showProgress) => action();

    /// <summary>Has the requirement met, then runs the action if any.</summary>
    public void PushRequirement(IActionRequirement requirement, System.Action action) => action?.Invoke();
  }
}
