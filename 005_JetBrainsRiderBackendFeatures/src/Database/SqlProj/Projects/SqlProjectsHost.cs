/*
 * Starts the SQL project worker once the solution has finished loading, but only when it is
 * needed. If any loaded project is both a sync project and a SQL project, the worker starts at
 * once. Otherwise, the host waits either for a project model change that adds a SQL project or for
 * the protocol's StartWorker value to become true. Both waiting subscriptions live on a nested
 * lifetime that StartWorker terminates, so only the first trigger starts the worker.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.changes;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Extensions;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.Process;
using JetBrains.Rider.Model;
using JetBrains.Util;


namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects
{
  [SolutionComponent]
  internal class SqlProjectsHost
  {
    private readonly ILogger myLogger;
    private readonly ISolution mySolution;
    private readonly ChangeManager myChangeManager;
    private readonly SqlProjWorkerHost mySqlProjWorkerHost;
    /// <summary>
    /// Nested under the component lifetime so the waiting subscriptions can be cancelled on their
    /// own once the worker has started.
    /// </summary>
    private readonly LifetimeDefinition myStartWorkerSubscriptionLifetimeDefinition;
    private readonly Lifetime myStartWorkerSubscriptionLifetime;

    public SqlProjectsHost(Lifetime lifetime, [NotNull] ILogger logger, [NotNull] ISolution solution,
      [NotNull] ChangeManager changeManager, [NotNull] ISolutionLoadTasksScheduler scheduler,
      [NotNull] SqlProjWorkerHost sqlProjWorkerHost)
    {
      myLogger = logger;
      mySolution = solution;
      myStartWorkerSubscriptionLifetimeDefinition = lifetime.CreateNested();
      myStartWorkerSubscriptionLifetime = myStartWorkerSubscriptionLifetimeDefinition.Lifetime;
      myChangeManager = changeManager;
      mySqlProjWorkerHost = sqlProjWorkerHost;
      mySolution = solution;
      // Deferred to the Done stage of solution loading, so the project scan sees the loaded
      // projects.
      scheduler.EnqueueTask(new SolutionLoadTask("Sql Projects Host", SolutionLoadTaskKinds.Done, OnSolutionLoad));
    }

    private void OnSolutionLoad()
    {
      if (mySolution.GetAllProjects().Any(x => x.IsSyncProject() && x.IsSqlProject()))
        StartWorker();
      else
      {
        myChangeManager.Changed2.Advise(myStartWorkerSubscriptionLifetime, ProcessChanges);
        mySolution.GetProtocolSolution().GetDatabaseModel().StartWorker.Advise(myStartWorkerSubscriptionLifetime, value =>
        {
          // A false value is ignored; only true starts the worker.
          if (!value)
            return;

          StartWorker();
        });
      }
    }

    private void ProcessChanges([NotNull] ChangeEventArgs changeEventArgs)
    {
      var slnChange = changeEventArgs.ChangeMap.GetChange<ProjectModelChange>(mySolution);
      var projectChanges = slnChange.GetProjectsChanges();
      foreach (var (project, projectModelChange) in projectChanges)
      {
        // Here only IsSqlProject is checked, unlike the startup scan, which also requires
        // IsSyncProject.
        if (projectModelChange.IsAdded && project.IsSqlProject())
        {
          StartWorker();
          // Stops after the first match, so one batch triggers at most one start.
          break;
        }
      }
    }

    private void StartWorker()
    {
      mySqlProjWorkerHost.Start();
      // Terminating the nested lifetime removes both waiting subscriptions, so later additions or
      // signals do not start the worker again.
      myStartWorkerSubscriptionLifetimeDefinition.Terminate();
    }
  }
}
