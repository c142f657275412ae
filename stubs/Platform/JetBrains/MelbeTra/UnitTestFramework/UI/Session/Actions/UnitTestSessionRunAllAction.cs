// Stand-in for the vendor platform's action that runs all the tests of the session in its context.
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Session.Actions
{
  [Action("UnitTestSession.RunAll", "Run All")]
  public class UnitTestSessionRunAllAction : UnitTestSessionRunAllActionBase
  {
    protected override IHostProviderDescriptor GetHostProviderDescriptor() => UnitTestHost.Instance.GetProviderDescriptor("Run");
  }
}
