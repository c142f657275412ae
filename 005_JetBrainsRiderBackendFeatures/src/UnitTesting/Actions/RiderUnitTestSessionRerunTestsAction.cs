/*
 * Base for rerun actions that run only the tests of the current session that have a given status.
 * The subclass chooses that status through GetTargetStatus. Update requires a session, solution,
 * result manager and Rider session descriptor. It shows the action unless the Run host is
 * invisible, and it enables the action only for an idle session that has such tests and an
 * available host. GetElementsToRun narrows the base selection to that status.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session.Actions;
using JetBrains.Rider.Backend.Features.UnitTesting.Sessions;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Actions
{
  public abstract class RiderUnitTestSessionRerunTestsAction : UnitTestSessionRunAllActionBase
  {
    /// <summary>
    /// The status used both for enabling the action and for filtering which tests are rerun.
    /// </summary>
    protected abstract UnitTestStatus GetTargetStatus();

    protected override IHostProviderDescriptor GetHostProviderDescriptor()
    {
      return UnitTestHost.Instance.GetProviderDescriptor("Run");
    }

    public override bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var session = GetSession(context);
      if (session == null) return false;

      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      if (solution == null) return false;

      var resultManager = solution.TryGetComponent<IUnitTestResultManager>();
      if (resultManager == null) return false;

      var conductor = solution.TryGetComponent<JetBrains.MelbeTra.UnitTestFramework.UI.Session.IUnitTestSessionConductor>();
      if (conductor == null) return false;

      var descriptor = conductor.GetSession(session) as RiderUnitTestSessionDescriptor;
      if (descriptor == null) return false;

      // visible

      var availability = GetHostProviderDescriptor().Provider.GetAvailability();
      // Visibility is set before the enabled result is computed. A host that is visible but not
      // available therefore shows the action disabled.
      presentation.Visible = availability != HostProviderAvailability.INVISIBLE;

      // enabled

      return session.IsIdle.Value && descriptor.HasTestsWithGivenStatus(GetTargetStatus()) &&
             availability == HostProviderAvailability.AVAILABLE;
    }

    protected override UnitTestElements GetElementsToRun(IDataContext context)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      // When the solution or result manager is missing, the unfiltered base selection is returned
      // without any status filter.
      if (solution == null) return base.GetElementsToRun(context);

      var resultManager = solution.TryGetComponent<IUnitTestResultManager>();
      if (resultManager == null) return base.GetElementsToRun(context);

      var baseElementsToRun = base.GetElementsToRun(context);
      if (baseElementsToRun == null) return base.GetElementsToRun(context);

      var session = GetSession(context);
      // The status criterion is built for this session from the result manager. Combining it with
      // And means a test is rerun only if the base selects it and it has the target status.
      var criterion = new RiderUnitTestStatusCriterion(resultManager, session, GetTargetStatus()).CreateSnapshot();
      return new UnitTestElements(baseElementsToRun.Criterion.And(criterion));
    }
  }
}
