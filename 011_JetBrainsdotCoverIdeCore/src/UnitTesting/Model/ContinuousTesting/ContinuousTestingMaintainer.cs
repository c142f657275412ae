/*
 * Tracks the continuous-testing session's unit tests on a background thread and publishes a
 * TestCounter of discovered, dirty, failed and executed tests. When Enable is true and the
 * controller has a session, the constructor subscribes to element-id changes, result updates,
 * element updates and launch-finished status, and pushes each event into a BlockingCollection. A
 * dedicated thread drains that queue and sorts leaf tests into synchronized sets. Changes to the
 * sets fire a 50 ms grouping event that rebuilds the counter. Each new session starts a fresh
 * thread that first joins the previous one, then clears the sets before consuming its own queue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.Collections.Synchronized;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter;
using JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Collections;
using JetBrains.Util.Concurrency;
using JetBrains.Util.dataStructures.TypedIntrinsics;
using JetBrains.Util.Logging;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting;

/// <summary>
/// Solution-wide maintainer; its virtual no-op hooks let a subclass mirror every dirty or failed
/// set change and every reset of the tracked tests.
/// </summary>
[SolutionComponent]
public class ContinuousTestingMaintainer : IHideImplementation<DefaultContinuousTestingMaintainer>, IContinuousTestingMaintainer
{
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly IUnitTestElementRepository myUnitTestElementRepository;
    [NotNull] private readonly IUnitTestResultManager myUnitTestResultManager;
    [NotNull] private readonly IContinuousTestingController myContinuousTestingController;
    [NotNull] private readonly IUnitTestSessionManager mySessionManager;

    /// <summary>
    /// Ids of leaf tests seen in the current session. The sets are written by the routine thread
    /// and read by RecalculateTestCounter and ShowFailedTests.
    /// </summary>
    [NotNull] private readonly SynchronizedSet<Int32<IUnitTestElement>> myDiscoveredTests;
    /// <summary>
    /// Ids whose latest result counts as dirty. OnResultUpdatedEvent keeps this set and
    /// myFailedTests apart for a given id.
    /// </summary>
    [NotNull] private readonly SynchronizedSet<Int32<IUnitTestElement>> myDirtyTests;
    [NotNull] private readonly SynchronizedSet<Int32<IUnitTestElement>> myFailedTests;

    /// <summary>
    /// Leaf-test count of the most recent finished launch; it is replaced on each launch, not
    /// accumulated.
    /// </summary>
    private int myExecutedTests;

    [NotNull] private readonly GroupingEvent myTestsUpdatedGroupingEvent;
    /// <summary>
    /// Routine thread of the newest session, kept so the next session's thread can wait for it to
    /// finish.
    /// </summary>
    private Thread? myRoutineThread;

    public ContinuousTestingMaintainer(
        Lifetime lifetime,
        [NotNull] IUnitTestElementRepository unitTestElementRepository,
        [NotNull] IUnitTestResultManager unitTestResultManager,
        [NotNull] IContinuousTestingController continuousTestingController,
        [NotNull] IUnitTestSessionManager sessionManager,
        [NotNull] IShellLocks shellLocks)
    {
        myUnitTestElementRepository = Assertion.NotNull(unitTestElementRepository, nameof(unitTestElementRepository));
        myUnitTestResultManager = Assertion.NotNull(unitTestResultManager, nameof(unitTestResultManager));
        myContinuousTestingController = Assertion.NotNull(continuousTestingController, nameof(continuousTestingController));
        mySessionManager = Assertion.NotNull(sessionManager, nameof(sessionManager));
        myLogger = Logger.GetLogger(GetType());

        myDiscoveredTests = new SynchronizedSet<Int32<IUnitTestElement>>();
        myDirtyTests = new SynchronizedSet<Int32<IUnitTestElement>>();
        myFailedTests = new SynchronizedSet<Int32<IUnitTestElement>>();

        Enable = new Property<bool>("ContinuousTestingMaintainer.Enable");
        TestCounter = new Property<TestCounter>("ContinuousTestingMaintainer.TestCounter", CoverageIndicator.Presenter.Interface.TestCounter.Empty);
        ContinuousTestingIsOn = new Property<bool>("ContinuousTestingMaintainer.ContinuousTestingIsOn");
        // Coalesces bursts of set changes so RecalculateTestCounter runs at most once per 50 ms
        // window instead of once per test.
        myTestsUpdatedGroupingEvent = shellLocks.CreateGroupingEvent(lifetime, "ContinuousTestingMaintainer.TestsUpdatedGroupingEvent", TimeExtensions.Milliseconds(50), RecalculateTestCounter);

        // The enable lifetime ends whenever Enable changes, which tears down the session
        // subscription and every nested subscription made below.
        Enable.ForEachValue(
            lifetime,
            (enableLifetime, enable) =>
            {
                if (!enable)
                {
                    // Disabling shows an empty counter and subscribes to nothing, so no routine
                    // thread is created until Enable becomes true again.
                    TestCounter.SetValue(CoverageIndicator.Presenter.Interface.TestCounter.Empty);
                    return;
                }

                continuousTestingController.ContinuousTestingSession.ForEachValue(
                    enableLifetime,
                    (ctSessionLifetime, ctSession) =>
                    {
                        if (ctSession == null)
                        {
                            ContinuousTestingIsOn.SetValue(false);
                            // Clearing the field stops the next session's thread from joining a
                            // thread whose session has already ended.
                            myRoutineThread = null;

                            return;
                        }

                        ContinuousTestingIsOn.SetValue(true);

                        // One queue per session; all event sources below feed it, and only the
                        // routine thread started for this session consumes it.
                        var updatedEvents = new BlockingCollection<object>();

                        // Completing the queue when the session ends lets GetConsumingEnumerable
                        // finish after the remaining items and makes checkForInterrupt return
                        // true, so a long Add batch stops early.
                        ctSessionLifetime.OnTermination(() => updatedEvents.CompleteAdding());

                        shellLocks.ExecuteOrQueue(
                            ctSessionLifetime,
                            "ContinuousTestingMaintainer.ContinuousTestingSession",
                            () =>
                            {
                                shellLocks.ReentrancyGuard.AssertGuarded();

                                using (ctSession.Locks.ReadLock.Using())
                                {
                                    // The current ids are queued as a synthetic Add and the change
                                    // handler is attached while the same session read lock is
                                    // held, so tests already in the session are counted along with
                                    // later changes.
                                    updatedEvents.AddIfPossible(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, ctSession.Elements.Ids.ToList()));
                                    NotifyCollectionChangedEventHandler onIdsChanged = (_, args) => updatedEvents.AddIfPossible(args);
                                    ctSessionLifetime.Bracket(
                                        () => ctSession.Elements.Ids.CollectionChanged += onIdsChanged,
                                        () => ctSession.Elements.Ids.CollectionChanged -= onIdsChanged);

                                    UT.Events.Result.Updated.Subscribe(
                                        ctSessionLifetime,
                                        args =>
                                        {
                                            // BlockingCollection.Add throws once adding is
                                            // completed, so events that arrive after the session
                                            // ended are dropped.
                                            if (args.Session == ctSession && !updatedEvents.IsAddingCompleted) updatedEvents.Add(args);
                                        });

                                    UT.Events.Element.Updated.Subscribe(
                                        ctSessionLifetime,
                                        args =>
                                        {
                                            // A change to an element's descendants or parent
                                            // re-queues its id as an Add so OnElementsChangedEvent
                                            // reclassifies it and its parent.
                                            if (args.Changes.Has(UnitTestElementChanges.AllDescendants) || args.Changes.Has(UnitTestElementChanges.Parent))
                                            {
                                                updatedEvents.AddIfPossible(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, args.Element.Id));
                                            }
                                        });
                                }

                                ctSession.Launch.ForEachValue_NotNull(
                                    ctSessionLifetime,
                                    (launchLifetime, launch) =>
                                    {
                                        launch.Status.ForEachValue(launchLifetime, (_, status) =>
                                        {
                                            if (status.HasFlag(UnitTestLaunchStatus.ProcessFinished))
                                            {
                                                // When the test process finishes, the launch's
                                                // element ids are queued so OnLaunchFinishedEvent
                                                // can recount executed tests.
                                                updatedEvents.AddIfPossible(new LaunchFinishedEventArgs(launch.Elements.Ids.ToList()));
                                            }
                                        });
                                    });
                            });

                        // The old thread is captured before the field is overwritten so the new
                        // thread can wait for it.
                        var previousRoutineThread = myRoutineThread;
                        myRoutineThread = new Thread(() =>
                        {
                            // Joining first ensures the previous session's thread is no longer
                            // touching the shared sets before they are cleared.
                            previousRoutineThread?.Join();

                            myDiscoveredTests.Clear();
                            myDirtyTests.Clear();
                            myFailedTests.Clear();
                            myExecutedTests = default;
                            CleanTests();
                            // Fires once after the reset so the counter shows zeros before any
                            // event of the new session is processed.
                            myTestsUpdatedGroupingEvent.FireIncomingDontProlongate();

                            UpdateTestsRoutine(ctSession, updatedEvents);
                        })
                        {
                            // A background thread does not keep the process alive if a queue is
                            // never completed.
                            IsBackground = true,
                            Name = "ContinuousTestingMaintainer.UpdateTestsRoutine"
                        };

                        myRoutineThread.Start();
                    });
            });
    }

    public IProperty<bool> Enable { get; }
    public IProperty<bool> ContinuousTestingIsOn { get; }
    public IProperty<TestCounter> TestCounter { get; }

    /// <summary>
    /// Returns false when there is no session or no failed test; otherwise opens the
    /// continuous-testing session showing the failed tests.
    /// </summary>
    public bool ShowFailedTests()
    {
        var session = myContinuousTestingController.ContinuousTestingSession.GetValue();
        var tests = myFailedTests.ToArray();
        if (session is null || tests.IsEmpty()) return false;

        mySessionManager.OpenSession(session, true, tests);
        return true;
    }

    /// <summary>
    /// Hook for subclasses; passed as a callback to myDirtyTests.Add. The base class does nothing.
    /// </summary>
    protected virtual void OnDirtyTestAdded(Guid sessionId, [NotNull] Int32<IUnitTestElement> testId, Int32<IUnitTestElement> testContainerId, string testProjectId)
    {
    }

    protected virtual void OnFailedTestAdded(Guid guid, [NotNull] Int32<IUnitTestElement> testId, Int32<IUnitTestElement> testContainerId, string testProjectId)
    {
    }

    protected virtual void OnDirtyTestRemoved(Guid guid, [NotNull] Int32<IUnitTestElement> testId)
    {
    }

    protected virtual void OnFailedTestRemoved(Guid guid, [NotNull] Int32<IUnitTestElement> testId)
    {
    }

    /// <summary>
    /// Called on the routine thread after the sets are cleared for a new session, before any of its
    /// events are processed.
    /// </summary>
    protected virtual void CleanTests()
    {
    }

    private void RecalculateTestCounter()
    {
        // Takes a snapshot of the three set sizes and the executed count; for example 40
        // discovered, 3 dirty, 2 failed and 10 executed give TestCounter(40, 3, 2, 10).
        TestCounter.SetValue(new CoverageIndicator.Presenter.Interface.TestCounter(myDiscoveredTests.Count, myDirtyTests.Count, myFailedTests.Count, myExecutedTests));
    }

    private void UpdateTestsRoutine(IUnitTestSession ctSession, BlockingCollection<object> updatedEvents)
    {
        // Blocks until an event arrives and ends only when adding is completed and the queue is
        // empty; a failure in one event is logged and the loop goes on.
        foreach (var eventObject in updatedEvents.GetConsumingEnumerable())
        {
            try
            {
                switch (eventObject)
                {
                    case UnitTestResultEventArgs resultEventArgs:
                        OnResultUpdatedEvent(ctSession, resultEventArgs);
                        break;
                    case NotifyCollectionChangedEventArgs notifyEventArgs:
                        OnElementsChangedEvent(ctSession, notifyEventArgs, () => updatedEvents.IsAddingCompleted);
                        break;
                    case LaunchFinishedEventArgs launchEventArgs:
                        OnLaunchFinishedEvent(launchEventArgs);
                        break;
                }
            }
            catch (Exception exception)
            {
                myLogger.Error(exception);
            }
        }
    }

    private void OnResultUpdatedEvent(IUnitTestSession ctSession, UnitTestResultEventArgs args)
    {
        using (UT.ReadLock())
        {
            var elementId = args.Element.Id;
            var actualElement = myUnitTestElementRepository.GetBy(elementId);
            // Only leaf tests are tracked: elements without a parent or with children are skipped.
            if (actualElement?.Parent is null || actualElement.Children.Any()) return;

            var testContainerId = actualElement.TryGetTestContainerId();
            // A test without a container id is not tracked at all.
            if (!testContainerId.HasValue) return;

            var result = args.Result;
            var needToFireEvent = false;

            // A dirty result moves the id from failed to dirty, and a failed result does the
            // reverse, so no id stays in both sets.
            if (UnitTestResultHelper.IsDirtyTest(result))
            {
                needToFireEvent |= myFailedTests.Remove(elementId, () => OnFailedTestRemoved(ctSession.Id, elementId));
                needToFireEvent |= myDirtyTests.Add(elementId, () => OnDirtyTestAdded(ctSession.Id, elementId, testContainerId.Value, actualElement.NaturalId.ProjectId));
            }
            else if (UnitTestResultHelper.IsFailedTest(result))
            {
                needToFireEvent |= myDirtyTests.Remove(elementId, () => OnDirtyTestRemoved(ctSession.Id, elementId));
                needToFireEvent |= myFailedTests.Add(elementId, () => OnFailedTestAdded(ctSession.Id, elementId, testContainerId.Value, actualElement.NaturalId.ProjectId));
            }
            else
            {
                // Any other result, such as a pass, drops the id from dirty and failed but keeps
                // it among discovered tests.
                needToFireEvent |= RemoveTest(ctSession.Id, elementId, false);
            }

            if (needToFireEvent)
            {
                myTestsUpdatedGroupingEvent.FireIncomingDontProlongate();
            }
        }
    }

    private void OnElementsChangedEvent(IUnitTestSession ctSession, NotifyCollectionChangedEventArgs args, [NotNull] Func<bool> checkForInterrupt)
    {
        var needToFireEvent = false;

        switch (args.Action)
        {
            case NotifyCollectionChangedAction.Add:
                // Add covers real collection changes, the initial snapshot and re-queued element
                // updates alike.
                foreach (Int32<IUnitTestElement> elementId in args.NewItems.Cast<Int32<IUnitTestElement>>())
                {
                    if (checkForInterrupt()) return;

                    using (UT.ReadLock())
                    {
                        // The queue may lag behind the session, so ids removed since the event was
                        // queued are skipped.
                        if (!ctSession.Elements.Ids.Contains(elementId)) continue;

                        var element = myUnitTestElementRepository.GetBy(elementId);
                        if (element?.Parent is not { } parent) continue;

                        // A parent that gains a child is no longer a leaf, so it leaves every set,
                        // discovered included.
                        needToFireEvent |= RemoveTest(ctSession.Id, parent.Id, true);
                        if (element.Children.Any()) continue;

                        var testContainerId = element.TryGetTestContainerId();
                        if (!testContainerId.HasValue) continue;

                        // The stored result decides the initial classification, so tests already
                        // dirty or failed when they join the session are counted.
                        var result = myUnitTestResultManager.GetResult(elementId, ctSession);

                        if (!myDiscoveredTests.Contains(elementId))
                        {
                            needToFireEvent |= myDiscoveredTests.Add(elementId);
                        }

                        // Unlike result updates, this path only adds; it does not remove the id
                        // from the opposite set.
                        if (UnitTestResultHelper.IsDirtyTest(result))
                        {
                            needToFireEvent |= myDirtyTests.Add(elementId, () => OnDirtyTestAdded(ctSession.Id, elementId, testContainerId.Value, element.NaturalId.ProjectId));
                        }
                        else if (UnitTestResultHelper.IsFailedTest(result))
                        {
                            needToFireEvent |= myFailedTests.Add(elementId, () => OnFailedTestAdded(ctSession.Id, elementId, testContainerId.Value, element.NaturalId.ProjectId));
                        }
                    }
                }

                break;
            case NotifyCollectionChangedAction.Remove:
                // Removed ids leave all three sets. Replace, Move and Reset actions are ignored.
                foreach (Int32<IUnitTestElement> elementId in args.OldItems.Cast<Int32<IUnitTestElement>>())
                {
                    if (checkForInterrupt()) return;
                    needToFireEvent |= RemoveTest(ctSession.Id, elementId, true);
                }

                break;
        }

        if (needToFireEvent)
        {
            myTestsUpdatedGroupingEvent.FireIncomingDontProlongate();
        }
    }

    private void OnLaunchFinishedEvent(LaunchFinishedEventArgs args)
    {
        bool needToFireEvent;

        using (UT.ReadLock())
        {
            var executedTests = 0;
            // Counts leaf tests with a container id among the launch's elements; for example a
            // class with two child methods gives 2, since the class has children.
            foreach (var elementId in args.ids)
            {
                var element = myUnitTestElementRepository.GetBy(elementId);
                if (element?.Parent is not null && !element.Children.Any())
                {
                    var testContainerId = element.TryGetTestContainerId();
                    if (testContainerId.HasValue)
                    {
                        executedTests++;
                    }
                }
            }

            // CompareExchange against the value just read stores the new count and returns the old
            // one; old 5 and new 7 give 5 != 7, so the counter is refreshed.
            needToFireEvent = Interlocked.CompareExchange(ref myExecutedTests, executedTests, myExecutedTests) != executedTests;
        }

        if (needToFireEvent)
        {
            myTestsUpdatedGroupingEvent.FireIncomingDontProlongate();
        }
    }

    private bool RemoveTest([NotNull] Guid sessionId, [NotNull] Int32<IUnitTestElement> elementId, bool removeFromAllTests)
    {
        // The non-short-circuit | makes all three removals run and their hooks fire even when an
        // earlier one already returned true; the discovered set is touched only when
        // removeFromAllTests is true.
        return
            (removeFromAllTests && myDiscoveredTests.Remove(elementId))
            | myDirtyTests.Remove(elementId, () => OnDirtyTestRemoved(sessionId, elementId))
            | myFailedTests.Remove(elementId, () => OnFailedTestRemoved(sessionId, elementId));
    }

    /// <summary>
    /// Queue item carrying the ids of a launch whose test process finished.
    /// </summary>
    private record LaunchFinishedEventArgs(IList<Int32<IUnitTestElement>> ids);
}
