/*
 * Treats continuous testing as enabled exactly when the controller's session property holds a
 * session, and toggles between enabled and disabled on that basis.
 */
namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting
{
  public static class ContinuousTestingControllerExtension
  {
    public static bool ContinuousTestingEnabled(this IContinuousTestingController ctController) =>
      ctController.ContinuousTestingSession.GetValue() != null;

    public static void ToggleContinuousTesting(this IContinuousTestingController ctController)
    {
      if (ctController.ContinuousTestingEnabled())
        ctController.Disable();
      else
        ctController.Enable();
    }
  }
}
