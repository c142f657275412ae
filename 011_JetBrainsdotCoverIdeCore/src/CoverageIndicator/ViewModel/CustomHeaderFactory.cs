/*
 * Builds the continuous-testing summary control for the coverage indicator header: a title label,
 * a run-history timeline, a last-run label and a next-run label. Subscriptions to build state,
 * last test run and affected-test count run for the lifetime passed to Create. Every UI update
 * from those subscriptions is queued onto the main-guarded scheduler through OnMainGuard. One
 * Timeline instance collects all results and is written back into the run-history control after
 * each addition.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading.Tasks;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.ViewModel
{
  [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
  public class CustomHeaderFactory
  {
    private readonly IContinuousTestingMaintainer myContinuousTestingMaintainer;
    private readonly IBuildMaintainer myBuildMaintainer;
    private readonly Application.Threading.IThreading myThreading;

    public CustomHeaderFactory([NotNull] IContinuousTestingMaintainer continuousTestingMaintainer,
      [NotNull] IBuildMaintainer buildMaintainer,
      [NotNull] Application.Threading.IThreading threading)
    {
      myContinuousTestingMaintainer = continuousTestingMaintainer.NotNull("continuousTestingMaintainer");
      myBuildMaintainer = buildMaintainer.NotNull("buildMaintainer");
      myThreading = threading.NotNull("threading");
    }

    /// <summary>
    /// Puts the summary into an empty grid with fill sizing; its subscriptions end with the given
    /// lifetime.
    /// </summary>
    public BeControl Create(Lifetime lifetime)
    {
      return IDE.UI.Extensions.BeControls.GetEmptyGrid()
        .AddElement(CreateContinuousTestingSummary(lifetime), BeSizingType.Fill);
    }
    
    private BeControl CreateContinuousTestingSummary(Lifetime controlLifetime)
    {
      var label = IDE.UI.Extensions.BeCreationExtensions.GetBeLabel("dotCover Continuous Testing On");
      
      var runHistory = new RunTimeline();
      runHistory.Init();
      var timeline = new Timeline();
      var lastRunLabel = IDE.UI.Extensions.BeControls.GetLabel();
      // Each build-state value appends a timeline entry built from RunResult.Empty and the
      // navigatable error count. A null state counts as zero errors.
      myBuildMaintainer.State.ForEachValue(controlLifetime, (stateLifetime, state) =>
        UpdateTimeline(stateLifetime, state?.NavigatableErrorCount ?? 0, RunResult.Empty));
      // Test-run values always pass zero build errors, so a FailedBuild result from this source
      // reads "0 build errors.".
      myContinuousTestingMaintainer.LastRun.ForEachValue(controlLifetime, (counterLifetime, result) =>
        UpdateTimeline(counterLifetime, 0, result));
      
      var affectedTestsLabel = IDE.UI.Extensions.BeControls.GetLabel();

      // Appends to the shared timeline and then sets Data again with that same instance, so the
      // history keeps growing rather than being replaced.
      void SetTimeline(TimelineRunResult runResult, string builtInfo)
      {
        timeline.Add(runResult);
        runHistory.Data.SetValue(timeline);
        lastRunLabel.Text.SetValue($"Last Run: {builtInfo}");
      }
      
      // Example: 5 affected tests shows "Next run: 5"; zero or a negative count shows "Next run:
      // -".
      myContinuousTestingMaintainer.AffectedTests.ForEachValue(controlLifetime, (counterLifetime, affectedTests) =>
        OnMainGuard(counterLifetime, () =>
          affectedTestsLabel.Text.SetValue($"Next run: {(affectedTests > 0 ? affectedTests.ToString() : "-")}")));

      // Picks the last-run text from the mapped category: Success gives PassedTests "executed
      // tests", FailedBuild gives the error count, FailedTests gives FailedTests "failed tests",
      // and None gives "-".
      void UpdateTimeline(Lifetime lifetime, int buildErrors, RunResult result) =>
        OnMainGuard(lifetime, () =>
        {
          var timelineResult = result.ToTimelineRunResult();
          SetTimeline(timelineResult, 
            timelineResult == TimelineRunResult.Success ? $"{result.PassedTests} executed tests" :
            timelineResult == TimelineRunResult.FailedBuild ? $"{buildErrors} build errors."  :
            timelineResult == TimelineRunResult.FailedTests ? $"{result.FailedTests} failed tests" : "-"
          );
        });

      return IDE.UI.Extensions.BeControls.GetEmptyGrid().AddElements(label,
        runHistory,
        lastRunLabel,
        affectedTestsLabel);
    }

    /// <summary>
    /// Queues the action on the main-guard scheduler, tied to the given lifetime, instead of
    /// running it on the calling thread.
    /// </summary>
    private void OnMainGuard(Lifetime lifetime, Action action)
    {
      myThreading.Tasks.StartNew(lifetime, Scheduling.MainGuard, action);
    }
  }
}
