/*
 * Bridges backend diagnostics to the problems view protocol model. Diagnostics stored before the
 * model's Initialized flag is true are buffered in an initial set, which is sent as one diff when
 * the flag turns true; later ones go through SendDiffToProtocol directly. Each diff gets an order
 * number and is accumulated under a lock, and a grouping event batches bursts for 50 ms, then on
 * the main thread fires all pending diffs and sets Ready. The host also starts a diagnostics dump
 * while DiagnosticMode is on and serves RemovePackageRefDuplicates requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Backend.Features.NuGet.Operations;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Threading;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProblemsView
{
  [SolutionInstanceComponent]
  public class ProblemsViewHost
  {
    /// <summary>
    /// Guards myInitialSet together with the Initialized re-check in StoreDiagnostic, so a
    /// diagnostic is either buffered before the set is sent or sent as its own diff.
    /// </summary>
    private readonly object myInitialSetLock = new object();
    private readonly JetHashSet<JetBrains.ProjectModel.Features.Diagnostics.IDiagnostic> myInitialSet = new JetHashSet<JetBrains.ProjectModel.Features.Diagnostics.IDiagnostic>();
    /// <summary>
    /// Guards both the accumulator and myCurrentOrderNum, so each order number is assigned and
    /// stored atomically.
    /// </summary>
    private readonly object myAccumulatorLock = new object();
    private readonly JetHashSet<RdProblemsViewOrderedDiff> myDiffAccumulator = new JetHashSet<RdProblemsViewOrderedDiff>();

    /// <summary>
    /// Position of a diff within the current batch; reset to 0 at each flush, so three diffs in one
    /// 50 ms window carry 0, 1, 2 and the next batch restarts at 0.
    /// </summary>
    private int myCurrentOrderNum;
    
    private readonly ProblemsViewModel myProblemsViewModel;
    private readonly GroupingEvent myProtocolGroupingEvent;
    private readonly ProjectModelViewHost myProjectModelViewHost;
    private readonly IShellLocks myLocks;
    private readonly ILogger myLogger;

    public ProblemsViewHost(Lifetime lifetime, ISolution solution, ProjectModelViewHost projectModelViewHost, IShellLocks locks, ILogger logger)
    {
      myProblemsViewModel = solution.GetProtocolSolution().GetProblemsViewModel();
      myProjectModelViewHost = projectModelViewHost;
      myLocks = locks;
      myLogger = logger;

      // Flushes pending diffs after 50 ms: copy and clear under the lock, fire outside it, then
      // mark the view Ready.
      myProtocolGroupingEvent = locks.GroupingEvents[Rgc.Guarded].CreateEvent(lifetime, "ProblemsViewProtocol",
                                                                      TimeSpan.FromMilliseconds(50), () =>
                                                                      {
                                                                        locks.AssertMainThread();
                                                                        List<RdProblemsViewOrderedDiff> toSend;
                                                                        lock (myAccumulatorLock)
                                                                        {
                                                                          toSend = myDiffAccumulator.ToList();
                                                                          myDiffAccumulator.Clear();
                                                                          myCurrentOrderNum = 0;
                                                                        }
                                                                        myProblemsViewModel.ProblemsDiffs.Fire(toSend);
                                                                        myProblemsViewModel.Ready.Value = true;
                                                                      });

      var removeDuplicates = new RiderNuGetRemoveDuplicatesOperation(solution);
      // On each transition to true, the buffered initial set is sent as a single add-only diff.
      myProblemsViewModel.Initialized.Advise(lifetime, ready =>
      {
        if(!ready)
          return;

        lock (myInitialSetLock)
        {
          SendDiffToProtocol(myInitialSet);
        }
      });

      // View gives a lifetime per true value; the dump is collected with that lifetime, so turning
      // the mode off ends it.
      myProblemsViewModel.DiagnosticMode.View(lifetime, (diagnosticLifetime, value) =>
      {
        if(!value) return;
        solution.GetComponent<DiagnosticsDumpManager>().ShowAllDiagnostics(diagnosticLifetime);
      });

      // Resolves the project by its protocol id, runs the NuGet duplicate-removal operation
      // synchronously and returns an already completed task.
      myProblemsViewModel.RemovePackageRefDuplicates.Set((lt, id) =>
      {
        var pmi = projectModelViewHost.GetItemById<JetBrains.ProjectModel.ProjectsHost.IProjectMark>(id);
        removeDuplicates.Execute(pmi);

        return RdTask.Successful(Unit.Instance);
      });
    }

    
    public void StoreDiagnostic(Lifetime lifetime, IEnumerable<JetBrains.ProjectModel.Features.Diagnostics.IDiagnostic> diagnostics)
    {
      // The opening action adds the diagnostics and the closing action runs when the lifetime
      // ends, removing the same ones; each checks Initialized without the lock first and re-checks
      // inside it.
      lifetime.Bracket(() =>
                  {
                    if (!myProblemsViewModel.Initialized.Value)
                      lock (myInitialSetLock)
                        if (!myProblemsViewModel.Initialized.Value)
                        {
                          myInitialSet.AddRange(diagnostics);
                          return;
                        }

                    SendDiffToProtocol(diagnostics);
                  }, () =>
                  {
                    // Before initialization, removal only drops the items from the buffer and
                    // sends nothing.
                    if (!myProblemsViewModel.Initialized.Value)
                      lock (myInitialSetLock)
                        if (!myProblemsViewModel.Initialized.Value)
                        {
                          myInitialSet.RemoveRange(diagnostics);
                          return;
                        }

                    // After initialization, removal goes out as a delete-only diff.
                    SendDiffToProtocol(null, diagnostics);
                  }
      );
    }

    private void SendDiffToProtocol(IEnumerable<JetBrains.ProjectModel.Features.Diagnostics.IDiagnostic> toAdd = null,
                                    IEnumerable<JetBrains.ProjectModel.Features.Diagnostics.IDiagnostic> toDelete = null)
    {
      // A null side becomes an empty list, so every diff carries both lists.
      var toAddConverted = toAdd?.ToProtocolDiagnostics(myProjectModelViewHost) ?? new List<RdProblemsViewItemBase>();
      var toDeleteConverted = toDelete?.ToProtocolDiagnostics(myProjectModelViewHost) ?? new List<RdProblemsViewItemBase>();
      var diff = new RdProblemsViewDiff(toAddConverted, toDeleteConverted);
      RdProblemsViewOrderedDiff orderedDiff;
      lock (myAccumulatorLock)
      {
        orderedDiff = new RdProblemsViewOrderedDiff(myCurrentOrderNum, diff);
        myDiffAccumulator.Add(orderedDiff);
        myCurrentOrderNum++;
      }
      
      // Ready stays false until the grouping event flushes the accumulated diffs.
      myProblemsViewModel.Ready.Value = false;
      myProtocolGroupingEvent.FireIncoming();

      myLogger.Trace($"SendDiffToProtocol: toAdd: {string.Join(",", diff.ToAdd.Select(x => x.Title))} toDelete: {string.Join(",", diff.ToDelete.Select(x => x.Title))}");
    }

    public void SendNotification(string title, string text, RdProblemsViewToolWindowId tabId,
                                 RdProblemsViewNotificationSeverity severity)
    {
      myProblemsViewModel.SendNotification.Fire(
        new RdProblemsViewNotificationModel(title, text, tabId, severity));
    }
  }
}
