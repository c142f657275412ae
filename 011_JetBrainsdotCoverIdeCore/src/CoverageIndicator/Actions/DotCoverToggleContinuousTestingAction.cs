/*
 * Offers a menu action that switches continuous testing on or off through the controller found in
 * the data context, and its label follows the current state.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.dotCover.Ide.Core.Resources;
using JetBrains.dotCover.Ide.Core.UnitTesting;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Actions
{
  [Action(typeof(Strings), "DotCoverToggleContinuousTestingActionText")]
  public class DotCoverToggleContinuousTestingAction : IExecutableAction, INeedMainThreadToUpdateAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation,
      DelegateUpdate nextUpdate)
    {
      var continuousTestingController = context.TryGetContinuousTestingController();

      // Without a controller the item is hidden, its text is cleared, and it reports itself
      // unavailable.
      if (continuousTestingController == null)
      {
        presentation.Text = string.Empty;
        presentation.Visible = false;
        return false;
      }

      presentation.Visible = true;
      // The label names the opposite of the current state, so the item reads as turning off while
      // continuous testing is enabled.
      presentation.Text = continuousTestingController.ContinuousTestingEnabled()
        ? Strings.ContinuousTestingTurnOff
        : Strings.ContinuousTestingTurnOn;

      return true;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var continuousTestingController = context.TryGetContinuousTestingController();
      // Looks the controller up again and does nothing if it is absent.
      continuousTestingController?.ToggleContinuousTesting();
    }
  }
}
