// Stand-in for the vendor platform's SolutionBuilder: creates build requests and runs each, one at a
// time, on a background task: the solution's documents are saved first, then the first runner
// that takes the request builds it, and the request is finished and tells of its end.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.Features.SolutionBuilders.Prototype.Services.Execution;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public class SolutionBuilder : ISolutionBuilder
  {
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly IEnumerable<ISolutionBuilderRunner> myRunners;
    private readonly ISolution mySolution;
    private readonly ISolutionSaver mySolutionSaver;
    private readonly object myLock = new object();
    private Task myLastRun = Task.CompletedTask;

    public SolutionBuilder(Lifetime lifetime, ILogger logger, IEnumerable<ISolutionBuilderRunner> runners,
      BuildRequestFactory requestFactory, ISolution solution, IShellLocks threading,
      ISolutionSaver solutionSaver, INugetRestorerFactory nugetRestorerFactory, ReasonsToDelayBuildStart reasonsToDelayBuildStart)
    {
      myLifetime = lifetime;
      myLogger = logger;
      myRunners = runners;
      mySolution = solution;
      mySolutionSaver = solutionSaver;
      reasonsToDelayBuildStart.Reasons.Advise(lifetime, _ => IsReady.Value = reasonsToDelayBuildStart.Reasons.Count == 0);
      IsReady.Value = reasonsToDelayBuildStart.Reasons.Count == 0;
    }

    public IProperty<bool> IsReady { get; } = new Property<bool>("SolutionBuilder.IsReady");
    public IProperty<SolutionBuilderRequest> RunningRequest { get; } = new Property<SolutionBuilderRequest>("SolutionBuilder.RunningRequest");

    public SolutionBuilderRequest CreateBuildRequest(IBuildSessionTarget target, IReadOnlyCollection<IProject> projects,
      SolutionBuilderRequestSilentMode silentMode = SolutionBuilderRequestSilentMode.None, SolutionBuilderRequestAdvancedSettings extraSettings = null)
    {
      var allProjects = mySolution.GetAllProjects();
      return new SolutionBuilderRequest(myLifetime, target, projects == null || projects.Count == 0 ? allProjects : projects, silentMode)
        { AdvancedSettings = extraSettings, SolutionProjectCount = allProjects.Count };
    }

    public SolutionBuilderRequest GetOrCreateBuildRequest()
    {
      var running = RunningRequest.Value;
      if (running != null && running.State.Value != BuildRunState.FINISHED) return running;
      var request = CreateBuildRequest(BuildSessionTarget.Build, null, SolutionBuilderRequestSilentMode.None);
      ExecuteBuildRequest(request);
      return request;
    }

    public void StartBuildAndGetResult(SolutionBuilderRequest request, Action<SolutionBuilderRequest> started)
    {
      if (request.BuildOnlyProjectMarks != null)
        request.Projects = request.BuildOnlyProjectMarks.Select(mySolution.GetProjectByMark).Where(p => p != null)
          .Select(p => new SolutionBuilderRequestProject(p)).ToList();
      started(request);
      ExecuteBuildRequest(request);
    }

    public virtual void ExecuteBuildRequest(SolutionBuilderRequest request)
    {
      lock (myLock)
        myLastRun = myLastRun.ContinueWith(_ => Run(request), TaskScheduler.Default).Unwrap();
    }

    private async Task Run(SolutionBuilderRequest request)
    {
      RunningRequest.Value = request;
      request.State.Value = BuildRunState.RUNNING;
      try
      {
        try
        {
          await mySolutionSaver.Save(request.Lifetime);
        }
        catch (Exception e)
        {
          myLogger.Warn($"The solution's documents were not saved before the build: {e.Message}");
        }
        var runner = myRunners.FirstOrDefault(r => r.IsApplicable(request));
        if (runner == null)
          throw new InvalidOperationException($"No runner builds {request}");
        await runner.Run(request);
      }
      catch (Exception e)
      {
        myLogger.Error(e, $"Build {request} failed");
        request.HasErrors.Value = true;
      }
      finally
      {
        request.State.Value = BuildRunState.FINISHED;
        request.Complete();
      }
    }
  }
}
