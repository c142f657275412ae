/*
 * Menu action that starts Unity under coverage. Update enables the action only when a Unity
 * controller, a coverage starter and a coverage controller are all available, the Unity version is
 * at least the minimum, no start is in progress and no coverage service is connected. Execute
 * passes a start request, with any extra Unity arguments from the data context, to the starter.
 */
using System;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin.Controllers;
using JetBrains.Rider.Backend.Features.Unity;
using JetBrains.dotCover.RiderPlugin.Backend.FrontendDataContext;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin.Actions
{
  [ActionAttribute("RiderDotCoverStartUnityAction", "Start Unity with Coverage")]
  public class RiderDotCoverStartUnityAction : IExecutableAction, IAction, INeedMainThreadToUpdateAction
  {
    public bool Update(
      IDataContext context,
      ActionPresentation presentation,
      DelegateUpdate nextUpdate)
    {
      var unityController = context.TryGetComponent<IUnityController>();
      if (unityController == null)
      {
        return false;
      }

      // Versions below 2018.3.0 keep the action disabled, so a 2018.2 install returns false here.
      if (unityController.GetUnityVersion() < ourMinSupportedUnityVersion)
      {
        return false;
      }

      var unityStarter = context.TryGetComponent<IUnityWithCoverageStarter>();
      if (unityStarter == null || unityStarter.IsBusy.GetValue())
      {
        return false;
      }

      var coverageController = context.TryGetComponent<IRiderUnityCoverageController>();
      // An already connected coverage service also disables the action.
      if (coverageController == null || coverageController.IsConnected.GetValue())
      {
        return false;
      }

      // The menu text includes the presentable Unity version reported by the controller.
      presentation.Text = "Start Unity " + unityController.GetPresentableUnityVersion() + " with Coverage";
      return true;
    }

    public void Execute(
      IDataContext context,
      DelegateExecute nextExecute)
    {
      // Execute does not recheck Update's conditions, and a missing starter makes it do nothing.
      context.TryGetComponent<IUnityWithCoverageStarter>()?.Start(
        StartUnityRequest.Start(context.GetData(RiderDataConstants.UnityExtraArguments))
      );
    }

    private static readonly Version ourMinSupportedUnityVersion = new Version(2018, 3, 0);
  }
}
