// Stand-in for the vendor platform's UnitTestRunContextUntilFailBase: an action that runs the tests of its context again and again with a host provider until one fails.
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;

namespace JetBrains.MelbeTra.UnitTestFramework.Actions
{
  public abstract class UnitTestRunContextUntilFailBase : IExecutableAction
  {
    protected abstract IHostProvider GetHostProvider();

    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.GetData(UnitTestDataConstants.Session.IN_CONTEXT)?.IsIdle.Value == true && GetHostProvider().GetAvailability() == HostProviderAvailability.AVAILABLE;

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var session = context.GetData(UnitTestDataConstants.Session.IN_CONTEXT);
      if (session == null) return;
      var facade = context.GetComponent<IUnitTestingFacade>();
      var results = context.GetComponent<IUnitTestResultManager>();
      void RunOnce()
      {
        var launch = facade.Run(session.Criterion.Value).Using(GetHostProvider()).In.Session(session);
        launch.Status.Change.Advise(launch.Lifetime, status =>
        {
          if (!status.HasFlag(UnitTestLaunchStatus.Finished)) return;
          if (!launch.Elements.Any(e => results.GetResult(e, session).Status.Has(UnitTestStatus.Failed | UnitTestStatus.Aborted))) RunOnce();
        });
      }
      RunOnce();
    }
  }
}
