/*
 * Supplies breadcrumbs for every open document by watching each document model's crumbs session
 * and answering each request. A request's offset is mapped to a project file and then a PSI source
 * file under a read lock, and the lookup stops quietly if any of those steps fails. The
 * calculation then runs in two stages: a requirement that waits until the current PSI file is
 * usable, then an interruptible read activity that fills a list and publishes it to the session's
 * crumbs. If either stage is interrupted, the whole calculation starts again, and the session's
 * lifetime bounds every retry.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.SynchronizationPoint;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Handlers;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.Platform.Rider.Backend.Env;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Feature.Services.Actions;
using JetBrains.MelbeTra.Feature.Services.Breadcrumbs;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Features.Documents.Download;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.MiscComponents;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Documents
{
  [SolutionComponent]
  public class BreadcrumbsHost
  {
    private readonly RequirementsManager myRequirementsManager;
    private readonly BreadcrumbsProvider myBreadcrumbsProvider;
    private readonly ISolution mySolution;
    private readonly IShellLocks myLocks;
    private readonly ILogger myLogger;
    private readonly SynchronizationPoints mySynchronizationPoints;

    public BreadcrumbsHost([NotNull] IDocumentHost documentHost, Lifetime lifetime, [NotNull] ILogger logger,
      [NotNull] BreadcrumbsProvider breadcrumbsProvider, [NotNull] RequirementsManager requirementsManager,
      [NotNull] ISolution solution, [NotNull] SynchronizationPoints synchronizationPoints)
    {
      myBreadcrumbsProvider = breadcrumbsProvider;
      myRequirementsManager = requirementsManager;
      mySolution = solution;
      myLocks = solution.Locks;
      mySynchronizationPoints = synchronizationPoints;
      myLogger = logger;

      // Handlers are nested, so each crumbs session value gets its own lifetime inside the
      // document's lifetime, and a new request replaces the old one.
      documentHost.ViewDocuments(lifetime, (documentLifetime, documentId, document, documentModel) =>
      {
        documentModel.GetCrumbsSession().View(documentLifetime, (sessionLifetime, session) =>
        {
          myLogger.Verbose(
            $"Got a request with timestamp {session.Timestamp}, Offset {session.Offset}, File {documentId.ToDebugString()}. Calculating breadcrumbs...");
          var path = DocumentUtil.GetDocumentPath(solution, documentId);
          // An unresolved path ends the request without setting crumbs, so the session keeps
          // whatever value it already had.
          if (path.IsNullOrEmpty())
          {
            logger.Verbose($"Could not find path for documentId {documentId}");
            return;
          }

          // Project file and PSI lookups need the read lock, and the calculation is scheduled
          // while it is still held.
          using (ReadLockCookie.Create())
          {
            var projectFile = DocumentHostProjectFileUtil.GetOrCreateProjectFile(solution, path, documentId);

            if (!projectFile.IsValid())
            {
              logger.Verbose($"Could not get valid project file from the path {path}");
              return;
            }

            var sourceFile = projectFile.ToSourceFile();
            if (sourceFile == null || !sourceFile.IsValid())
            {
              logger.Verbose($"Could not get valid source file from project file {projectFile}");
              return;
            }

            RunAsyncCalculation(sessionLifetime, sourceFile, session);
          }
        });
      });
    }

    /// <summary>
    /// Each call builds a fresh activity and result list, so a rescheduled attempt never adds to
    /// the crumbs of an earlier, interrupted attempt.
    /// </summary>
    private void RunAsyncCalculation(Lifetime sessionLifetime, IPsiSourceFile sourceFile, CrumbSession session)
    {
      myLogger.Trace("Running async crumbs calculation...");
      var interruptableActivity = new InterruptableReadActivityThe(sessionLifetime, myLocks);
      var docOffset = new DocumentOffset(sourceFile.Document, session.Offset);
      var result = new List<CrumbModel>();
      // The provider writes into the captured list, which the completion callback then hands to
      // the session.
      interruptableActivity.FuncRun = () => { myBreadcrumbsProvider.CollectBreadcrumbs(sourceFile, docOffset, result); };
      interruptableActivity.FuncCompletedOrCancelled = isCompleted =>
      {
        // Only a run that finished publishes its list, and a partial list from an interrupted run
        // is dropped. Otherwise the method calls itself to start over from the requirement stage.
        if (isCompleted)
          session.Crumbs.Set(result);
        else
        {
          myLogger.Trace("Crumbs calculation has been interrupted. Reschedule...");
          using (ReadLockCookie.Create())
            RunAsyncCalculation(sessionLifetime, sourceFile, session);
        }
      };
      using (ReadLockCookie.Create())
      {
        myRequirementsManager.ExecuteActionAsync(
          new CurrentPsiFileRequirementNoCaches(
            mySolution.GetPsiServices(),
            mySynchronizationPoints,
            sourceFile, docOffset),
          () =>
          {
            // If the session was replaced or the file went away while waiting, nothing is started
            // and no crumbs are sent.
            if (!sessionLifetime.IsAlive || !sourceFile.IsValid())
            {
              return;
            }
            interruptableActivity.DoStart();
          },
          () =>
          {
            // The same liveness check stops retries after the session ends, so an interrupted
            // requirement does not loop forever.
            if (!sessionLifetime.IsAlive || !sourceFile.IsValid())
            {
              return;
            }

            myLogger.Trace("Requirement has been interrupted. Reschedule crumbs calculation...");
            RunAsyncCalculation(sessionLifetime, sourceFile, session);
          });
      }
    }
  }
}
