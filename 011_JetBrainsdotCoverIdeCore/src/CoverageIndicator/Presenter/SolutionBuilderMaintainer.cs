/*
 * Tracks solution builds to show whether a build is running and to keep a navigable record of its
 * errors. Enable controls whether builds are observed. While it is true, each building request is
 * watched for state changes and for per-project error signals. Those events are marshalled onto
 * the main thread, where State and IsRunning are updated. NavigateToNextBuildError, also
 * main-thread only, walks the recorded errors and falls back to the errors tool window when none
 * can be shown.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class SolutionBuilderMaintainer : ISolutionBuilderMaintainer
  {
    private readonly Lifetime myLifetime;
    private readonly ISolutionBuilderEventNavigationService myNavigationService;
    private readonly IErrorsToolWindowActivator myErrorsToolWindowActivator;
    private readonly IThreading myThreading;

    public SolutionBuilderMaintainer(
      Lifetime lifetime,
      [NotNull] ISolutionBuilder solutionBuilder,
      [NotNull] ISolutionBuilderEventNavigationService navigationService,
      [NotNull] IErrorsToolWindowActivator errorsToolWindowActivator,
      [NotNull] IThreading threading
    )
    {
      myLifetime = lifetime;
      myNavigationService = navigationService.NotNull(nameof(navigationService));
      myErrorsToolWindowActivator = errorsToolWindowActivator.NotNull(nameof(errorsToolWindowActivator));
      myThreading = threading.NotNull(nameof(threading));
      solutionBuilder.NotNull(nameof(solutionBuilder));

      // The properties are created before the Enable subscription below, because its handler
      // writes to State and IsRunning.
      Enable = new Property<bool>($"{nameof(SolutionBuilderMaintainer)}.{nameof(Enable)}");
      State = new Property<FailedBuildState>($"{nameof(SolutionBuilderMaintainer)}.{nameof(State)}");
      IsRunning = new Property<bool>($"{nameof(SolutionBuilderMaintainer)}.{nameof(IsRunning)}");

      // Subscriptions made inside this handler are bound to enableLifetime, so they end when
      // Enable changes value.
      Enable.ForEachValue(lifetime, (enableLifetime, enabled) =>
      {
        if (!enabled)
        {
          // Disabling clears any recorded failure and the running flag, so nothing stale is shown.
          State.SetValue(null);
          IsRunning.SetValue(false);
          return;
        }

        solutionBuilder.RunningRequest.ForEachValue_NotNull(enableLifetime, (buildRequestLifetime, buildRequest) =>
        {
          // Requests that are not actually building are ignored entirely.
          if (!buildRequest.BuildSessionTarget.IsBuilding())
            return;

          // The flag is captured once per request and stored in the failed state. Later it tells
          // the activator which build kind produced the errors.
          var melbetraBuild = !solutionBuilder.IsDefault();

          buildRequest.State.ForEachValue(buildRequestLifetime,
            (lt, state) => { ProcessBuildState(buildRequest, state, melbetraBuild); });

          foreach (var projectBuildRequest in buildRequest.Projects)
          {
            // Each project in the request reports errors separately, and every error is merged
            // into the single shared State.
            projectBuildRequest.BuildErrorSignal.Advise(buildRequestLifetime,
              reference => { ProcessBuildError(buildRequest, reference, melbetraBuild); });
          }
        });
      });
    }

    public IProperty<bool> Enable { get; }
    public IProperty<FailedBuildState> State { get; }
    public IProperty<bool> IsRunning { get; }

    public bool NavigateToNextBuildError()
    {
      myThreading.AssertMainThread();

      var errorState = State.GetValue();
      // Null means no failed build has been recorded.
      if (errorState == null)
        return false;

      // ShowNextNavigatableError is tried at most NavigatableErrorCount times. This gives every
      // recorded error one chance to be shown without looping forever.
      for (int i = 0; i < errorState.NavigatableErrorCount; i++)
      {
        if (errorState.ShowNextNavigatableError(myNavigationService))
          return true;
      }

      // Reached when no error could be navigated to; the method still returns true because a
      // failed build exists.
      myErrorsToolWindowActivator.ActivateErrorsToolWindow(errorState.IsMelbetraBuild);
      return true;
    }

    private void ProcessBuildState(SolutionBuilderRequest request, BuildRunState state, bool melbetraBuild)
    {
      // Queued and initializing states are dropped before any task is scheduled.
      if (state is BuildRunState.InQueue or BuildRunState.Initializing)
        return;

      // State and IsRunning are only written on the main thread, here under MainGuard.
      myThreading.Tasks.StartNew(myLifetime, Scheduling.MainGuard, () =>
      {
        if (state == BuildRunState.PreparingToRun)
        {
          // A new run discards the previous failure, so errors from different builds are never
          // mixed.
          State.SetValue(null);
          IsRunning.SetValue(true);
          return;
        }

        if (state.HasFlag(BuildRunState.RunFinished))
        {
          IsRunning.SetValue(false);

          // A cancelled run keeps IsRunning false but records no failure.
          if (request.HasCancelled.Value)
            return;

          // Error signals usually create State first. This only adds a failure without specific
          // errors when the request has errors but none were reported individually.
          if (request.HasErrors.Value && State.Value == null)
            State.SetValue(new FailedBuildState(request, melbetraBuild));
        }
      });
    }

    private void ProcessBuildError(SolutionBuilderRequest request,
      Platform.BuildEvents.BuildEventReference eventReference, bool melbetraBuild)
    {
      myThreading.Tasks.StartNew(myLifetime, Scheduling.MainGuard, () =>
      {
        // The first error of a run creates the state; later errors are appended to it.
        if (State.Value == null)
          State.Value = new FailedBuildState(request, eventReference, melbetraBuild);
        else
          State.Value.AddNavigatableError(eventReference);
      });
    }
  }
}
