// Stand-in for the vendor platform's IUnitTestingFacade: runs tests: Run(tests).Using(host provider).In.Session(session) or .In.NewSession().
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Session;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  public interface IUnitTestingFacade
  {
    IUnitTestElementRepository ElementRepository { get; }
    IUnitTestSessionRepository SessionRepository { get; }
    IUnitTestRunRequest Run(IUnitTestElementCriterion criterion);
    IUnitTestRunRequest Run(UnitTestElements elements);
  }

  public interface IUnitTestRunRequest
  {
    IUnitTestRunRequest Using(IHostProvider hostProvider);
    IUnitTestRunRequest AndOpenWindow(bool openWindow = true);
    IUnitTestRunTarget In { get; }
  }

  public interface IUnitTestRunTarget
  {
    IUnitTestLaunch Session(IUnitTestSession session);
    IUnitTestLaunch NewSession();
  }
}
