using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting.Triggers
{
  /// <summary>The triggers are suspended while continuous testing is off (it has no session).</summary>
  [SolutionComponent]
  public class ContinuousTestingTriggerSuspender : IContinuousTestingTriggerSuspender
  {
    private readonly IContinuousTestingController myController;

    public ContinuousTestingTriggerSuspender(IContinuousTestingController controller)
    {
      myController = controller;
    }

    public bool IsSuspended() => myController.ContinuousTestingSession.Value == null;
  }
}
