// Stand-in for the vendor platform's UnitTestingFacade: a run of tests is a launch of the session: the launch runs the tests of each project and target framework in a test process that the host provider starts, by the strategy of the project's test framework, and files the results in the session.
using System;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  [SolutionComponent]
  public class UnitTestingFacade : IUnitTestingFacade
  {
    private readonly ISolution mySolution;
    private readonly IUnitTestSessionRepository mySessions;
    private readonly IUnitTestResultManager myResults;
    private readonly ILogger myLogger;

    public UnitTestingFacade(ISolution solution, IUnitTestElementRepository elementRepository, IUnitTestSessionRepository sessions,
      IUnitTestResultManager results, ILogger logger)
    {
      mySolution = solution;
      ElementRepository = elementRepository;
      mySessions = sessions;
      myResults = results;
      myLogger = logger;
      UT.Facade = this;
    }

    public IUnitTestElementRepository ElementRepository { get; }

    public IUnitTestSessionRepository SessionRepository => mySessions;

    public IUnitTestRunRequest Run(IUnitTestElementCriterion criterion) => new Request(this, criterion);

    public IUnitTestRunRequest Run(UnitTestElements elements) => new Request(this, elements.Criterion);

    private IUnitTestLaunch Launch(IUnitTestSession session, IUnitTestElementCriterion criterion, IHostProvider hostProvider)
    {
      var elements = ElementRepository.Query(criterion).ToList();
      var launch = new UnitTestLaunch(mySolution, session, elements, hostProvider ?? UnitTestHost.Instance.GetProvider("Run"));
      session.Launch.Value = launch;
      session.IsIdle.Value = false;
      launch.Status.Value = UnitTestLaunchStatus.Running;
      var hostController = launch.HostProvider.CreateHostController(launch);
      Task.Run(async () =>
      {
        try
        {
          foreach (var run in launch.Runs)
          {
            var strategy = run.Elements.First().GetRunStrategy();
            if (strategy == null) continue;
            await strategy.Run(run, hostController, myResults);
          }
          launch.Status.Value = UnitTestLaunchStatus.Finished | UnitTestLaunchStatus.Terminated | UnitTestLaunchStatus.ProcessFinished;
        }
        catch (Exception e)
        {
          myLogger.Warn($"The launch of session '{session.Name.Value}' failed: {e}");
          launch.Status.Value = UnitTestLaunchStatus.Terminated | UnitTestLaunchStatus.ProcessFinished;
        }
        finally
        {
          session.IsIdle.Value = true;
          myResults.ResultsChanged.Fire(session);
        }
      });
      return launch;
    }

    private sealed class Request : IUnitTestRunRequest, IUnitTestRunTarget
    {
      private readonly UnitTestingFacade myFacade;
      private readonly IUnitTestElementCriterion myCriterion;
      private IHostProvider myHostProvider;

      public Request(UnitTestingFacade facade, IUnitTestElementCriterion criterion)
      {
        myFacade = facade;
        myCriterion = criterion;
      }

      public IUnitTestRunRequest Using(IHostProvider hostProvider)
      {
        myHostProvider = hostProvider;
        return this;
      }

      public IUnitTestRunRequest AndOpenWindow(bool openWindow = true) => this;

      public IUnitTestRunTarget In => this;

      public IUnitTestLaunch Session(IUnitTestSession session) => myFacade.Launch(session, myCriterion, myHostProvider);

      public IUnitTestLaunch NewSession()
      {
        var criterion = myCriterion.CreateSnapshot();
        var session = myFacade.mySessions.CreateSession(criterion, null);
        myFacade.mySolution.TryGetComponent<UI.Session.IUnitTestSessionConductor>()?.OpenSession(session, true);
        return myFacade.Launch(session, criterion, myHostProvider);
      }
    }
  }
}
