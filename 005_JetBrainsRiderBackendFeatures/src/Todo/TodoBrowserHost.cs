using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.MelbeTra.Feature.Services.TodoItems;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.DataStructures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Rider.Backend.Features.Todo
{
  [SolutionComponent]
  public class TodoBrowserHost
  {
    private readonly IPrimaryTodoManager myPrimaryTodoManager;
    private readonly IShellLocks myLocks;
    private readonly ISolution mySolution;
    private readonly ILogger myLogger;

    private readonly TodoModel myTodoModel;

    public TodoBrowserHost(SolutionModel solutionModel, IPrimaryTodoManager primaryTodoManager, IShellLocks locks,
      Lifetime lifetime, ISolution solution, ILogger logger, IPsiCachesState cachesState,
      IProjectModelMonitor projectModelMonitor)
    {
      myPrimaryTodoManager = primaryTodoManager;
      myLocks = locks;
      mySolution = solution;
      myLogger = logger;
      myTodoModel = solutionModel.GetCurrentSolution().GetTodoModel();

      // Each nested WhenTrue hands out a lifetime that ends when its condition turns false, so
      // anything subscribed inside is dropped when the caches become busy again or the project
      // model stops being ready.
      projectModelMonitor.Ready.WhenTrue(lifetime, readyLt =>
      {
        PropertyBinding.CreateAnd(readyLt, cachesState.IsIdle, cachesState.IsInitialUpdateFinished).WhenTrue(readyLt, cachesReadyLt =>
        {
          locks.ExecuteOrQueue(cachesReadyLt, "Process TODO items", () =>
          {
            mySolution.GetPsiServices().Files.DoOnCommitedPsi(cachesReadyLt, () =>
            {
              // Runs the body only if the lifetime is still alive when the queued, PSI-committed
              // work finally executes.
              using (var cookie = cachesReadyLt.UsingExecuteIfAlive())
              {
                if (cookie.Succeed)
                {
                  InitAllTodoItems(cachesReadyLt);
                  HandleBackendUpdates(cachesReadyLt);
                }
              }
            });
          });

          cachesReadyLt.OnTermination(() => myTodoModel.Ready.SetValue(false));
        });
      });
    }

    private void InitAllTodoItems(Lifetime lifetime)
    {
      myLocks.AssertMainThread();
      // Collection runs as an interruptible read activity: FuncRun gathers the raw items,
      // FuncCancelled starts over while the lifetime lives, and FuncCompleted publishes the
      // results.
      var activity = new InterruptableReadActivityThe(lifetime, myLocks);
      List<ChunkHashMap<IPsiSourceFile, List<ITodoItem>>> allItems = null;
      activity.FuncRun = () =>
      {
        myLogger.Trace("Start collection todos");
        // AllItems is enumerated inside the activity, and FuncCompleted later walks the resulting
        // list of chunk maps.
        allItems = myPrimaryTodoManager.AllItems.ToList();
      };
      activity.FuncCancelled = () =>
      {
        if (lifetime.IsAlive)
        {
          myLogger.Trace("Init all todo items interrupted. Reschedule....");
          // A retry starts a new activity, so every interruption re-collects all items from the
          // beginning.
          InitAllTodoItems(lifetime);
        }
        else
        {
          myLogger.Trace("Init all todo items interrupted. Lifetime is already terminated, stop processing");
        }
      };
      
      activity.FuncCompleted = () =>
      {
        Assertion.AssertNotNull(allItems, "result != null");
        
        myLogger.Trace("Todo items are collected");
        
        using (ReadLockCookie.Create())
        {
          myLogger.Trace("Caches are loaded, processing solution todo items...");

          var matchers = myPrimaryTodoManager.Matchers;

          foreach (var bunches in allItems)
          {
            foreach (var pair in bunches)
            {
              var location = pair.Key.GetLocation();
              if (location.IsNullOrEmpty() || pair.Value.Count == 0)
                continue;

              myLogger.Trace("adding {0} with {1} items...", location.FullPath, pair.Value.Count);
              // Items whose pattern id matches no current matcher come back null and are dropped
              // by WhereNotNull.
              var rdItems = pair.Value.Select(item => ToRdTodoItem(item, matchers)).WhereNotNull();
              // The indexer replaces any entry already stored for this path.
              myTodoModel.TodoItems[location.FullPath] = new TodoItems(rdItems.ToList());
            }
          }
        }

        myTodoModel.Ready.SetValue(true);
      };

      activity.DoStart();
    }

    private void HandleBackendUpdates(Lifetime lifetime)
    {
      myPrimaryTodoManager.FilesWereUpdated.Advise(lifetime, files =>
      {
        if (lifetime.IsNotAlive) return;

        mySolution.GetPsiServices().Files.DoOnCommitedPsi(lifetime, () =>
        {
          using (ReadLockCookie.Create())
          {
            var matchers = myPrimaryTodoManager.Matchers;
            foreach (var file in files)
            {
              if (file != null && file.IsValid())
              {
                myLogger.Trace("processing updated file {0} ", file.DisplayName);
                // Recomputes the file's whole item list rather than applying a diff: a non-empty
                // list replaces the path's entry unless the file has no location, and an empty
                // list removes it.
                var list = myPrimaryTodoManager.GetItemsForFile(file).ToList();
                var updateCount = list.Count;
                var location = file.GetLocation();
                var rdItems = list.Select(item => ToRdTodoItem(item, matchers)).WhereNotNull();
                var items = new TodoItems(rdItems.ToList());
                if (updateCount != 0)
                {
                  if (!location.IsNullOrEmpty())
                    myTodoModel.TodoItems[location.FullPath] = items;
                }
                else
                  myTodoModel.TodoItems.Remove(location.FullPath);
              }
            }
          }

          // Also set after each batch of updates.
          myTodoModel.Ready.SetValue(true);
        });
      });
    }

    [CanBeNull, Pure]
    private static TodoItem ToRdTodoItem([NotNull]ITodoItem backendItem, [NotNull] TodoRegexMatcher[] matchers)
    {
      var matched = matchers.FirstOrDefault(matcher => matcher.Id == backendItem.PatternId);
      if (matched == null)
        return null;
      return new TodoItem(backendItem.TextRange.StartOffset, backendItem.TextRange.EndOffset, matched.Name);
    }
  }
}
