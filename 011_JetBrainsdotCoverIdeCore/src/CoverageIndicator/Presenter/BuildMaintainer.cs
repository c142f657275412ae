/*
 * Tracks solution builds while Enable is true and publishes whether a build is running and, after
 * a failure, a FailedBuildState that collects the errors that can be navigated to. The constructor
 * subscribes to each running build request's state and to each project's error signal. Both
 * handlers move their work to the main dispatcher, where ProcessBuildState resets or completes the
 * state and ProcessBuildError creates or extends it. ShowFailedBuild then reads that state on the
 * main thread to navigate to the next error.
 */
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Platform.BuildEvents;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter
{
  [SolutionComponent]
  public class BuildMaintainer : IBuildMaintainer
  {
    private readonly Lifetime myLifetime;
    private readonly ISolutionBuilderEventNavigationService myNavigationService;
    private readonly IThreading myThreading;

    public BuildMaintainer(
      Lifetime lifetime,
      [NotNull] ISolutionBuilder solutionBuilder,
      [NotNull] ISolutionBuilderEventNavigationService navigationService,
      [NotNull] IThreading threading)
    {
      myLifetime = lifetime;
      myNavigationService = navigationService.NotNull(nameof(navigationService));
      myThreading = threading.NotNull(nameof(threading));

      solutionBuilder.NotNull(nameof(solutionBuilder));

      Enable = new Property<bool>("BuildMaintainer.Enable");
      State = new Property<FailedBuildState>("BuildMaintainer.State");
      IsRunning = new Property<bool>("BuildMaintainer.IsRunning");

      // Every subscription below is tied to enableLifetime, so turning Enable off detaches them
      // from the solution builder.
      Enable.WhenTrue(lifetime, enableLifetime =>
      {
        solutionBuilder.RunningRequest.ForEachValue_NotNull(enableLifetime,
          (buildRequestLifetime, buildRequest) =>
          {
            // Requests whose target is not building are ignored, so they neither reset nor set the
            // failed state.
            if (!buildRequest.BuildSessionTarget.IsBuilding())
              return;

            buildRequest.State.ForEachValue(buildRequestLifetime,
              (_, state) => ProcessBuildState(buildRequest, state));

            // Each error is paired with the project that raised it, and these handlers end
            // together with buildRequestLifetime.
            foreach (var projectBuildRequest in buildRequest.Projects)
            {
              projectBuildRequest.BuildErrorSignal.Advise(buildRequestLifetime,
                reference => ProcessBuildError(buildRequest, reference, projectBuildRequest.Project));
            }
          });
      });
    }

    public IProperty<bool> Enable { get; }

    public IProperty<FailedBuildState> State { get; }

    public IProperty<bool> IsRunning { get; }

    public bool ShowFailedBuild()
    {
      myThreading.AssertMainThread();

      var state = State.GetValue();
      if (state is not {HasNavigatableErrors: true})
        return false;

      // Tries at most NavigatableErrorCount errors and stops at the first one the navigation
      // service accepts; if none is shown, the method returns false.
      for (var i = 0; i < state.NavigatableErrorCount; i++)
      {
        if (state.ShowNextNavigatableError(myNavigationService))
          return true;
      }

      return false;
    }

    private void ProcessBuildState(SolutionBuilderRequest request, BuildRunState state)
    {
      // Idle carries no change for the indicator; a new run clears the failed state
      // anyway.
      if (state is BuildRunState.Idle)
        return;

      // Property updates run on the main dispatcher, the thread ShowFailedBuild asserts, and are
      // bound to the component's lifetime rather than the request's.
      myThreading.Tasks.StartNew(myLifetime, Scheduling.MainDispatcher, () =>
      {
        if (state == BuildRunState.Running)
        {
          // A new run discards the previous failure before any error from this run arrives.
          State.SetValue(null);
          IsRunning.SetValue(true);
        }
        else if (state.HasFlag(BuildRunState.Completed))
        {
          IsRunning.SetValue(false);

          // A cancelled build leaves IsRunning false but keeps State as it is.
          if (request.HasCancelled.Value)
            return;

          // If the error signal already produced a state, it is kept; otherwise a state is built
          // from the request alone.
          if (request.HasErrors.Value && State.Value == null)
            State.SetValue(new FailedBuildState(request));
        }
      });
    }

    private void ProcessBuildError(
      SolutionBuilderRequest request, BuildEventReference eventReference, IProject project)
    {
      myThreading.Tasks.StartNew(myLifetime, Scheduling.MainDispatcher, () =>
      {
        // The first error of a run creates the state, and later errors are appended so
        // ShowFailedBuild can step through them.
        if (State.Value == null)
          State.Value = new FailedBuildState(request, eventReference, project);
        else
          State.Value.AddNavigatableError(eventReference, project);
      });
    }
  }
}
