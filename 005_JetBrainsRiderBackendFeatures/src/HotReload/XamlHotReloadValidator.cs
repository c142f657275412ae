/*
 * Decides whether a XAML document may be hot-reloaded by waiting until its edits are committed,
 * PSI caches are idle and the daemon has finished a pass. Only then does it read the markup error
 * state. ValidateBeforeReload opens a per-request lifetime that keeps the error monitor running.
 * WaitForDaemon then either acts at once or subscribes to daemon state changes. InvokeCallback
 * reports onErrors or onValid with the document text and always ends the request. Each stage drops
 * the request if its lifetime has ended or the document has changed since the request began.
 */
using System;
using JetBrains.Application.Parts;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Application.Changes;
using JetBrains.MelbeTra.Daemon.Xaml.DocumentErrors;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Xaml;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.HotReload
{
  /// <summary>
  /// Waits for the daemon to analyze a XAML document and checks it for errors before hot reload.
  /// </summary>
  [SolutionComponent(InstantiationEx.LegacyDefault)]
  [ZoneMarker(
    typeof(DaemonZone),
    typeof(ILanguageXamlZone))]
  public class XamlHotReloadValidator
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<XamlHotReloadValidator>();

    private readonly ISolution mySolution;
    /// <summary>
    /// Started per request in ValidateBeforeReload and queried in HasErrors.
    /// </summary>
    private readonly IMarkupErrorsMonitor myMarkupErrorsMonitor;
    private readonly IPsiFiles myPsiFiles;
    private readonly IPsiCachesState myPsiCachesState;
    private readonly IDaemon myDaemon;

    public XamlHotReloadValidator(
      [NotNull] ISolution solution,
      [NotNull] IMarkupErrorsMonitor markupErrorsMonitor,
      [NotNull] IPsiFiles psiFiles,
      [NotNull] IPsiCachesState psiCachesState,
      [NotNull] IDaemon daemon)
    {
      mySolution = solution;
      myMarkupErrorsMonitor = markupErrorsMonitor;
      myPsiFiles = psiFiles;
      myPsiCachesState = psiCachesState;
      myDaemon = daemon;
    }

    public void ValidateBeforeReload(
      Lifetime lifetime,
      IDocument document,
      Action<string> onValid,
      Action onErrors)
    {
      // Nested under the caller's lifetime, so it ends when the caller's does. Ending it, as the
      // stale check and InvokeCallback do, stops the error monitor started on it.
      var requestLifetime = new LifetimeDefinition(lifetime);

      // An Edit can queue its HMR check before the daemon has committed/highlighted the final
      // keystroke from Rider. Keep the monitor until a later highlighting pass is complete.
      myMarkupErrorsMonitor.StartMonitor(requestLifetime.Lifetime, document);

      // Captured before any waiting. A later edit changes the stamp, and the request is then
      // dropped without calling either callback.
      var documentStamp = document.LastModificationStamp;
      myPsiFiles.ExecuteAfterCommitAllDocuments(() =>
      {
        // The commit callback can run after the request has ended, so nothing more is scheduled in
        // that case.
        if (!requestLifetime.Lifetime.IsAlive)
          return;

        myPsiCachesState.IsIdle.WhenTrueOnce(requestLifetime.Lifetime, () =>
        {
          mySolution.Locks.QueueReadLock(requestLifetime.Lifetime, "XamlHotReloadValidator::WaitForDaemonAfterCommit",
            () => WaitForDaemon(requestLifetime, document, documentStamp, onValid, onErrors));
        });
      });
    }

    private void WaitForDaemon(
      [NotNull] LifetimeDefinition requestLifetime,
      [NotNull] IDocument document,
      ModificationStamp documentStamp,
      [NotNull] Action<string> onValid,
      [NotNull] Action onErrors)
    {
      if (!IsRequestCurrent(requestLifetime.Lifetime, document, documentStamp))
      {
        requestLifetime.Terminate();
        return;
      }

      if (IsDaemonReady(myDaemon.StateWithDescription(document).State))
      {
        InvokeCallback(requestLifetime, document, documentStamp, onValid, onErrors);
        return;
      }

      // A child of the request lifetime used only for the state subscription, so the subscription
      // can be ended once a ready state is seen while the request stays open.
      var daemonWaitLifetime = new LifetimeDefinition(requestLifetime.Lifetime);
      var schedulingSync = new object();
      var isScheduled = false;

      myDaemon.DaemonStateChanged.Advise(daemonWaitLifetime.Lifetime, args =>
      {
        // Daemon events for other documents are ignored.
        if (args.Document != document)
          return;

        if (IsDaemonReady(args.State))
          InvokeAfterDaemonAsync();
      });

      // Another highlighting run may happen to finish before the advise takes effect.
      if (IsDaemonReady(myDaemon.StateWithDescription(document).State))
        InvokeAfterDaemonAsync();

      void InvokeAfterDaemonAsync()
      {
        // The handler and the direct check can both see a ready state. The lock and flag let only
        // the first caller schedule the callback.
        lock (schedulingSync)
        {
          if (isScheduled)
            return;

          isScheduled = true;
        }

        // Ends the subscription; the request lifetime stays alive until InvokeCallback terminates
        // it.
        daemonWaitLifetime.Terminate();
        mySolution.Locks.QueueReadLock(requestLifetime.Lifetime, "XamlHotReloadValidator::InvokeAfterDaemon",
          () => InvokeCallback(requestLifetime, document, documentStamp, onValid, onErrors));
      }
    }

    private void InvokeCallback(
      [NotNull] LifetimeDefinition requestLifetime,
      [NotNull] IDocument document,
      ModificationStamp documentStamp,
      [NotNull] Action<string> onValid,
      [NotNull] Action onErrors)
    {
      try
      {
        // Rechecked because an edit may have happened while the read lock was queued.
        if (!IsRequestCurrent(requestLifetime.Lifetime, document, documentStamp))
          return;

        if (HasErrors(document))
        {
          onErrors();
          return;
        }

        onValid(document.GetText());
      }
      finally
      {
        // Runs on every outcome, including a stale request or a throwing callback, so the monitor
        // stops and the request cannot fire again.
        requestLifetime.Terminate();
      }
    }

    private bool HasErrors([NotNull] IDocument document)
    {
      try
      {
        var state = myMarkupErrorsMonitor.GetState(document);
        return state.HasErrors;
      }
      catch (Exception e)
      {
        // A failure to read the error state is logged and treated as no errors, so onValid still
        // runs.
        ourLogger.Warn(e, ExceptionOrigin.OuterWorld, "Failed to get XAML document errors");
        return false;
      }
    }

    private static bool IsDaemonReady(DaemonState state)
    {
      // Error and IncompleteWithError count as ready because they end the wait. Whether the markup
      // has errors is decided separately by HasErrors.
      return state == DaemonState.Error || state == DaemonState.IncompleteWithError ||
             state == DaemonState.Idle || state == DaemonState.Preview;
    }

    private static bool IsRequestCurrent(Lifetime lifetime, [NotNull] IDocument document, ModificationStamp documentStamp)
    {
      // Stale if the lifetime has ended or any edit changed the stamp since the request began.
      return lifetime.IsAlive && document.LastModificationStamp == documentStamp;
    }
  }
}
