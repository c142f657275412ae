// Stand-in for the vendor platform's UnitTestSessionRunAllActionBase: an action that runs the tests of the session in its context with a host provider.
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.MelbeTra.UnitTestFramework.Actions;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Session;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Session.Actions
{
  public abstract class UnitTestSessionRunAllActionBase : IExecutableAction
  {
    protected abstract IHostProviderDescriptor GetHostProviderDescriptor();

    protected IUnitTestSession GetSession(IDataContext context) => context.GetData(UnitTestDataConstants.Session.IN_CONTEXT);

    protected virtual UnitTestElements GetElementsToRun(IDataContext context)
    {
      var session = GetSession(context);
      return session == null ? null : new UnitTestElements(session.Criterion.Value);
    }

    public virtual bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var session = GetSession(context);
      return session != null && session.IsIdle.Value && GetHostProviderDescriptor().Provider.GetAvailability() == HostProviderAvailability.AVAILABLE;
    }

    public virtual void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var session = GetSession(context);
      var elements = GetElementsToRun(context);
      if (session == null || elements == null) return;
      context.GetComponent<IUnitTestingFacade>().Run(elements).Using(GetHostProviderDescriptor().Provider).In.Session(session);
    }
  }
}
