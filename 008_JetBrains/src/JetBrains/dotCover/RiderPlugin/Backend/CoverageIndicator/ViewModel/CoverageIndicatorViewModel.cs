/*
 * Drives the coverage status indicator and its summary popup from three sources: the coverage
 * summary, the continuous-testing maintainer and the build maintainer. The view model's Enable
 * property switches all three sources on or off together. While it is enabled, changes from any
 * source are coalesced into one recomputation of IndicatorInfo, and a summary control is built
 * whose labels follow the same sources. The factory builds that control as a grid of labels, and
 * every label update is marshalled to the main dispatcher. Disabling ends the enable lifetime,
 * which drops the subscriptions and clears both outputs to null.
 */
#nullable enable

using System;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface;
using JetBrains.dotCover.Ide.Core.Resources;
using JetBrains.dotCover.RiderPlugin.Backend.CoverageIndicator.ViewModel.Interface;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rider.Backend.Features;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Threading;
using JetBrains.UI.RichText;
using JetBrains.Util.Collections;

namespace JetBrains.dotCover.RiderPlugin.Backend.CoverageIndicator.ViewModel
{
  [SolutionComponent]
  public class CoverageIndicatorViewModel : ICoverageIndicatorViewModel
  {
    private readonly ICoverageSummaryProvider mySummaryProvider;
    private readonly IBuildMaintainer myBuildMaintainer;
    private readonly IContinuousTestingMaintainer myContinuousTestingMaintainer;

    public CoverageIndicatorViewModel(Lifetime lifetime, [NotNull] ICoverageSummaryProvider summaryProvider,
      [NotNull] IBuildMaintainer buildMaintainer, [NotNull] IContinuousTestingMaintainer continuousTestingMaintainer,
      [NotNull] SummaryBeControlFactory summaryBeControlFactory, [NotNull] IThreading threading)
    {
      mySummaryProvider = Assertion.NotNull(summaryProvider, nameof(summaryProvider));
      myContinuousTestingMaintainer = Assertion.NotNull(continuousTestingMaintainer, nameof(continuousTestingMaintainer));
      myBuildMaintainer = Assertion.NotNull(buildMaintainer, nameof(buildMaintainer));
      Assertion.NotNull(summaryBeControlFactory, nameof(summaryBeControlFactory));
      Enable = new Property<bool>($"{nameof(CoverageIndicatorViewModel)}.{nameof(Enable)}");
      IndicatorInfo = new Property<IndicatorInfo?>($"{nameof(CoverageIndicatorViewModel)}.{nameof(IndicatorInfo)}");
      SummaryInfo = new Property<BeControl?>($"{nameof(CoverageIndicatorViewModel)}.{nameof(SummaryInfo)}");

      // Each Enable value gets its own enableLifetime, which ends when the value changes, so every
      // subscription and summary control made below lives for one enabled period only. The sources
      // are told the new value before the early return, so they are switched off as well as on.
      Enable.ForEachValue(lifetime, (enableLifetime, enable) =>
      {
        summaryProvider.Enable.SetValue(enable);
        myContinuousTestingMaintainer.Enable.SetValue(enable);
        buildMaintainer.Enable.SetValue(enable);

        if (!enable)
        {
          SummaryInfo.SetValue(null);
          IndicatorInfo.SetValue(null);
          return;
        }

        // A fresh control is made for each enabled period, and its label subscriptions end with
        // enableLifetime.
        SummaryInfo.Value = summaryBeControlFactory.Create(enableLifetime);
        // Change notifications arriving within 300 ms of each other are grouped into a single
        // UpdateIndicator call. For example, a coverage change and a test-counter change arriving
        // together recompute the indicator once.
        var updateIndicatorEvent = threading.GroupingEvents.CreateEvent(enableLifetime,
          "ds",
          300.Milliseconds(), Rgc.Guarded, UpdateIndicator);

        mySummaryProvider.CoverageSummary.Change.Advise(enableLifetime,
          () => updateIndicatorEvent.FireIncoming());

        myContinuousTestingMaintainer.TestCounter.Change.Advise(enableLifetime,
          () => updateIndicatorEvent.FireIncoming());

        myContinuousTestingMaintainer.ContinuousTestingIsOn.Change.Advise(enableLifetime,
          () => updateIndicatorEvent.FireIncoming());

        // The build state object can be replaced. For each non-null state, this subscribes to its
        // Updated signal for that state's lifetime and fires once, because the new state may
        // itself change the error flag.
        buildMaintainer.State.ForEachValue_NotNull(enableLifetime, (stateLifetime, state) =>
        {
          ((JetBrains.Collections.Viewable.ISignal<bool>) state.Updated).Advise(stateLifetime, () => updateIndicatorEvent.FireIncoming());
          updateIndicatorEvent.FireIncoming();
        });

        // Fires once on enabling so the indicator is computed even if no source changes afterward.
        updateIndicatorEvent.FireIncoming();
      });
    }

    public IProperty<bool> Enable { get; }
    public IProperty<IndicatorInfo?> IndicatorInfo { get; }
    public IProperty<BeControl?> SummaryInfo { get; }

    /// <summary>
    /// The build takes priority: failed tests are shown only when ShowFailedBuild returns false.
    /// </summary>
    public bool ShowIssues() => myBuildMaintainer.ShowFailedBuild() || myContinuousTestingMaintainer.ShowFailedTests();

    /// <summary>
    /// Missing source values default to zero or false. With no coverage summary the percent is 0,
    /// which the host maps to the uncovered state. The tooltip text comes from the localized
    /// CoveragePercent format string.
    /// </summary>
    private void UpdateIndicator()
    {
      var coveragePercent = mySummaryProvider.CoverageSummary.Value?.CoveragePercent ?? 0;
      var failedCounter = myContinuousTestingMaintainer.TestCounter.Value?.Failed ?? 0;
      var continuousTestingOn = myContinuousTestingMaintainer.ContinuousTestingIsOn.Value;
      var solutionHasNavigableErrors = myBuildMaintainer.State.Value?.HasNavigatableErrors ?? false;
      var tooltip = new RichTextBlock(new RichText(string.Format(Strings.CoveragePercent, coveragePercent)));
      IndicatorInfo.Value =
        new IndicatorInfo(coveragePercent, failedCounter, solutionHasNavigableErrors, continuousTestingOn, tooltip);
    }
  }

  /// <summary>
  /// Builds the summary control as a grid of two elements, one for coverage and one for continuous
  /// testing. Their labels are kept current through subscriptions bound to the lifetime passed to
  /// Create.
  /// </summary>
  [SolutionComponent]
  public class SummaryBeControlFactory
  {
    private readonly ICoverageSummaryProvider mySummaryProvider;
    private readonly IContinuousTestingMaintainer myContinuousTestingMaintainer;
    private readonly IBuildMaintainer myBuildMaintainer;
    private readonly IThreading myThreading;

    public SummaryBeControlFactory([NotNull] ICoverageSummaryProvider summaryProvider,
      [NotNull] IContinuousTestingMaintainer continuousTestingMaintainer, [NotNull] IBuildMaintainer buildMaintainer, [NotNull] IThreading threading)
    {
      mySummaryProvider = Assertion.NotNull(summaryProvider, nameof(summaryProvider));
      myContinuousTestingMaintainer = Assertion.NotNull(continuousTestingMaintainer, nameof(continuousTestingMaintainer));
      myBuildMaintainer = Assertion.NotNull(buildMaintainer, nameof(buildMaintainer));
      myThreading = Assertion.NotNull(threading, nameof(threading));
    }

    public BeControl Create(Lifetime lifetime)
    {
      return BeControls
        .GetEmptyGrid().AddElement(CreateCoverageSummary(lifetime), BeSizingType.Flex, BeAlignment.Center)
        .AddElement(CreateContinuousTestingSummary(lifetime), BeSizingType.Flex, BeAlignment.Center);
    }

    private BeControl CreateCoverageSummary(Lifetime lifetime)
    {
      var titleLabel = BeControls.GetLabel().AsLarge();
      var coveredStatementsLabel = BeControls.GetLabel().AsSmall();
      var totalStatementsLabel = BeControls.GetLabel().AsSmall();
      // Each summary value, null included, rewrites all three labels on the main dispatcher. A
      // null summary shows "No Coverage Info" and collapses the two statement labels through their
      // empty text.
      mySummaryProvider.CoverageSummary.ForEachValue(lifetime,
        (summaryLifetime, summary) =>
        {
          StartOnMain(summaryLifetime, () =>
          {
            var noCoverage = summary == null;
            titleLabel.SetTextWithVisibility(noCoverage ? "No Coverage Info" :
              $"Code Coverage: {summary.CoveragePercent}%");
            coveredStatementsLabel.SetTextWithVisibility(noCoverage ? string.Empty : $"Covered Statements: {summary.CoveredStatements}");
            totalStatementsLabel.SetTextWithVisibility(noCoverage ? string.Empty : $"Total Statements: {summary.TotalStatements}");
          });
        });

      return BeControls.GetEmptyGrid().AddElements(titleLabel, coveredStatementsLabel, totalStatementsLabel);
    }

    private BeControl CreateContinuousTestingSummary(Lifetime lifetime)
    {
      var titleLabel = BeControls.GetLabel().AsLarge();
      var buildLabel = BeControls.GetLabel().AsSmall();
      var testsDiscovered = BeControls.GetLabel().AsSmall();
      var testsDirty = BeControls.GetLabel().AsSmall();
      var testsFailed = BeControls.GetLabel().AsSmall();
      var testsExecuted = BeControls.GetLabel().AsSmall();
      // When continuous testing is off, only the title stays visible. Turning it on subscribes to
      // build state and test counters under innerLifetime, so switching it off again ends those
      // subscriptions.
      myContinuousTestingMaintainer.ContinuousTestingIsOn.ForEachValue(lifetime,
        (innerLifetime, ctIsOn) =>
        {
          StartOnMain(innerLifetime, () =>
          {
            titleLabel.Text.SetValue(ctIsOn ? "Continuous Testing On" : "Continuous Testing Off");

            // hide all the labels for the case where continuous testing was disabled.
            buildLabel.SetTextWithVisibility(string.Empty);
            testsDiscovered.SetTextWithVisibility(string.Empty);
            testsExecuted.SetTextWithVisibility(string.Empty);
            testsFailed.SetTextWithVisibility(string.Empty);
            testsDirty.SetTextWithVisibility(string.Empty);
          });

          if (!ctIsOn) return;

          myBuildMaintainer.State.ForEachValue(innerLifetime, (stateLifetime, state) =>
          {
            // For example, a state with navigatable errors and a count of 3 shows "Build has 3
            // errors". A null state, or one without errors, leaves the label collapsed.
            StartOnMain(stateLifetime, () => buildLabel.SetTextWithVisibility(
              state is { HasNavigatableErrors: true }
                ? $"Build has {state.NavigatableErrorCount} errors"
                : string.Empty));
          });

          myContinuousTestingMaintainer.TestCounter.ForEachValue(innerLifetime, (counterLifetime, counter) =>
          {
            StartOnMain(counterLifetime, () =>
            {
              // A null counter collapses all four test labels.
              var noCounter = counter == null;
              testsDiscovered.SetTextWithVisibility(
                noCounter ? string.Empty : $"{counter.Discovered} tests discovered");
              testsExecuted.SetTextWithVisibility(
                noCounter ? string.Empty : $"{counter.Executed} tests executed");
              testsFailed.SetTextWithVisibility(noCounter ? string.Empty : $"{counter.Failed} tests failed");
              testsDirty.SetTextWithVisibility(noCounter ? string.Empty : $"{counter.Dirty} tests dirty");
            });
          });
        });

      return BeControls.GetEmptyGrid().AddElements(titleLabel, buildLabel, testsDiscovered, testsDirty,
        testsFailed, testsExecuted);
    }

    /// <summary>
    /// Every label change in this factory goes through here, so UI updates run as tasks on the main
    /// dispatcher under the given lifetime rather than on the thread that raised the change.
    /// </summary>
    private void StartOnMain(Lifetime lifetime, Action action) =>
      myThreading.Tasks.StartNew(lifetime, Scheduling.MainDispatcher, action);
  }

  internal static class BeControlExtension
  {
    /// <summary>
    /// Null or empty text collapses the label so it takes no space in the grid; any other text
    /// makes it visible.
    /// </summary>
    public static void SetTextWithVisibility(this BeAbstractText abstractText, string text)
    {
      abstractText.SetText(text);
      abstractText.Visible.SetValue(string.IsNullOrEmpty(text) ? ControlVisibility.Collapsed : ControlVisibility.Visible);
    }

    /// <summary>
    /// Sets the caption font and returns the same instance so it can be chained onto label
    /// creation; AsLarge does the same with the title font.
    /// </summary>
    public static T AsSmall<T>(this T abstractText) where T : BeAbstractText
    {
      abstractText.Settings.FontSize.SetValue(BeFontSize.caption);
      return abstractText;
    }

    public static T AsLarge<T>(this T abstractText) where T : BeAbstractText
    {
      abstractText.Settings.FontSize.SetValue(BeFontSize.title);
      return abstractText;
    }
  }
}
