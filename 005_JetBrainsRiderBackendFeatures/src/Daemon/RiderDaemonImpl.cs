/*
 * Extends the base daemon with client-specific behaviour. It re-runs analysis whenever the
 * reader-mode settings change. When the stage set changes, it drops every daemon process, hiding
 * each visible document's highlighters for half a second so they do not flicker while new results
 * arrive. When a document synced through the patch engine is edited, it removes highlighters lying
 * fully inside the replaced range at once, instead of waiting for the next analysis pass.
 * `mySyncRoot` guards `myDaemonProcesses` during the teardown. The other behaviour is delegated to
 * the base class.
 */
using System;
using System.Linq;
using JetBrains.Application.changes;
using JetBrains.Application.Components;
using JetBrains.Application.I18n;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.Controls.JetPopupMenu;
using JetBrains.DocumentManagers;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentModel;
using JetBrains.IDE.Common;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Interfaces;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine;
using JetBrains.MelbeTra.Daemon;
using JetBrains.MelbeTra.Daemon.Impl;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots;
using JetBrains.MelbeTra.Feature.Services.Pencils;
using JetBrains.MelbeTra.Feature.Services.TextControl;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.GeneratedCode;
using JetBrains.Rider.Backend.Features.ReaderMode;
using JetBrains.TextControl;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;
using JetBrains.Util.Collections;
using JetBrains.Util.dataStructures;

namespace JetBrains.Rider.Backend.Features.Daemon
{
  /// <summary>
  /// Solution-level component created asynchronously on the primary thread; it takes the place of
  /// the base daemon's behaviour where its overrides apply.
  /// </summary>
  [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class RiderDaemonImpl : DaemonImpl
  {
    /// <summary>
    /// How long markup stays suppressed after a stage change before the queued release ends it.
    /// </summary>
    private readonly TimeSpan myHalfSecondInterval = 500.Milliseconds();

    /// <summary>
    /// All dependencies are forwarded unchanged to the base constructor; only the settings
    /// subscription below is added.
    /// </summary>
    public RiderDaemonImpl(ISolution solution, IPsiServices psiServices, DocumentManager documentManager,
      IShellLocks locks, ITextControlManager textControlManager, InvisibleTextControlsTracker textControlsTracker,
      ChangeManager changeManager, HighlightingSettingsManager highlightingSettingsManager,
      DaemonExcludedFilesManager excludedFilesManager, SolutionAnalysisService solutionAnalysisService,
      IDocumentMarkupManager documentMarkupManager, AsyncCommitService asyncCommitService,
      ISolutionAnalysisIndicator solutionAnalysisIndicator, ISettingsStore settingsStore, IDaemonThread daemonThread,
      DaemonEnablePolicy daemonEnablePolicy, SolutionDocumentTransactionManager solutionDocumentTransactionManager,
      SolutionAnalysisConfiguration solutionAnalysisConfiguration, DocumentToProjectFileMappingStorage documentStorage,
      ProjectContext projectContext, ProjectModelUpdateStates projectModelUpdateStates,
      IHighlightingAttributeRegistry registry, PencilsManager pencilsManager,
      IHighlightingsCommitterEventsManager highlightingsCommitterEventsManager,
      ModifiedFilesCacheForDaemon modifiedFilesCache, IEditorManager editorManager,
      HighlighterCountsByKindsTrackerComponent highlighterCountsByKindsTrackerComponent, IActionManager actionManager,
      JetPopupMenus jpms, ChunkedMarkAsDirty chunkedMarkAsDirty,
      IReadyImmutableList<IDaemonResetOnCodeStyleChangeOverrider> resetOverriders)
      : base(solution, psiServices, documentManager, locks, textControlManager, textControlsTracker, changeManager,
        highlightingSettingsManager, excludedFilesManager, solutionAnalysisService, documentMarkupManager,
        asyncCommitService, solutionAnalysisIndicator, settingsStore, daemonThread, daemonEnablePolicy,
        solutionDocumentTransactionManager, solutionAnalysisConfiguration, documentStorage, projectContext,
        projectModelUpdateStates, registry, pencilsManager, highlightingsCommitterEventsManager, modifiedFilesCache,
        editorManager, highlighterCountsByKindsTrackerComponent, actionManager, jpms, chunkedMarkAsDirty,
        resetOverriders)
    {
      // The subscription is bound to `myLifetime`, so it stops with the daemon; any reader-mode
      // setting change invalidates highlighting.
      settingsStore.AdviseChange(myLifetime, settingsStore.Schema.GetKey<RiderReaderModeSettingsKey>(),
        () => ((DefaultDaemon) this).Invalidate("RiderReaderModeSettings".NON_LOCALIZABLE()));
    }

    /// <summary>
    /// Subclasses can return false to make every process removal go straight to
    /// `RemoveDaemonFromDocument` with no suppression.
    /// </summary>
    protected virtual bool ShouldSuppress => true;

    /// <summary>
    /// Invalidates first, then tears down all processes under the lock, then calls
    /// `OnVisibleTextControlsChanged` with null arguments after the lock is released.
    /// </summary>
    protected override void OnStagesChanged()
    {
      ((DefaultDaemon) this).Invalidate("OnStagesChanged".NON_LOCALIZABLE());
      lock (mySyncRoot)
      {
        // Iterates a snapshot because the loop body calls into base removal code while the list is
        // still held.
        foreach (DaemonProcessBase daemonProcess in myDaemonProcesses.ToList())
          RemoveDaemonProcessWithSuppression(daemonProcess);

        // Clears the list after the loop, so it ends empty even if a removal left an entry behind.
        myDaemonProcesses.Clear();
      }

      OnVisibleTextControlsChanged(null, null);
    }

    /// <summary>
    /// Falls back to plain removal unless every piece needed to suppress is present: suppression
    /// enabled, a suppressor on the document, a visible-document process with a `DocumentMarkup`,
    /// and a markup lifetime stored under `MarkupLifetimeKey`.
    /// </summary>
    private void RemoveDaemonProcessWithSuppression(IDaemonProcess process)
    {
      var document = process.Document;
      var suppressor = document.TryGetMarkupSuppressor();
      if (!ShouldSuppress || suppressor == null
          || !(process is VisibleDocumentDaemonProcess visibleProcess)
          || !(visibleProcess.DocumentMarkup is DocumentMarkup documentMarkup)
          || !(documentMarkup.GetData(RiderMarkupHost.MarkupLifetimeKey)?.Value is { } markupLifetime))
      {
        base.RemoveDaemonFromDocument(document);
        return;
      }

      // The suppression gets its own nested lifetime so it can end early, after the delay, without
      // ending the markup itself.
      var suppressionLifetime = markupLifetime.CreateNested();
      // The queued release below is scoped to `markupLifetime`, so this hook covers the case where
      // that lifetime ends before the half-second delay.
      markupLifetime.OnTermination(() => suppressionLifetime.Terminate());
      // Long suppression is allowed before suppressing and disallowed again in the queued release,
      // so the two calls stay paired.
      RiderMarkupUtils.AllowLongSuppression(documentMarkup);
      suppressor.Suppress(suppressionLifetime.Lifetime, "OnStagesChanged");
      // Suppression is set up before the daemon is removed, so the old highlighters are already
      // hidden when the removal happens.
      base.RemoveDaemonFromDocument(process.Document);

      var description = string.Format("Releasing {0} after {1} with interval {2}", "RiderMarkupSuppressCookie",
        "OnStagesChanged", myHalfSecondInterval);
      myLocks.QueueAt(markupLifetime, description, myHalfSecondInterval, () =>
      {
        suppressionLifetime.Terminate();
        RiderMarkupUtils.DisallowLongSuppression(documentMarkup);
      });
    }

    /// <summary>
    /// True only for a zero-length highlighter sitting exactly on either end of the range. For
    /// example, with range [10,20), a highlighter at 20 of length 0 gives true, while one at 15
    /// gives false.
    /// </summary>
    private static bool IsPointHighlighterOnEdge(TextRange range, TextRange highlighterRange)
    {
      return highlighterRange.Length == 0 &&
             (range.StartOffset == highlighterRange.StartOffset || range.EndOffset == highlighterRange.StartOffset);
    }

    /// <summary>
    /// The extra removal applies only to a `RiderDocument` whose synchronizer is a patch-engine
    /// synchronizer; the base method runs in every case.
    /// </summary>
    protected override void RemoveHighlightinsOverModifiedRange(IDocument document, TextRange modifiedRange, string newText)
    {
      if (document is RiderDocument riderDocument &&
          riderDocument.DocumentSynchronizer is PatchEngineDocumentSynchronizerBase)
      {
        var markup = myDocumentMarkupManager.GetMarkupModel(document);
        var highlighters = markup.GetHighlightersOver(modifiedRange, OnWriteLockRequestedBehavior.IgnoreAndContinue, null);
        // Batching groups all removals into one markup change.
        using (markup.BatchChangeCookie("Rider -- Instantly remove highlighters on a range that was deleted by a replace operation"))
        {
          foreach (var highlighter in highlighters)
          {
            var hotspotSession = HotspotSessionExecutor.InstanceForCurrentClient.CurrentSession;
            // Only highlighters fully inside the range are removed. With range [10,20), [12,15)
            // goes, [5,15) stays, and a point at 10 stays.
            if (modifiedRange.Contains(highlighter.Range) && !IsPointHighlighterOnEdge(modifiedRange, highlighter.Range))
            {
              // During a hotspot session, nothing is removed if any driver marker contains the
              // modified range, so template hotspots keep their highlighters.
              if (hotspotSession == null ||
                  !hotspotSession.HotspotSession.AllDriverMarkers.Any(it => it.Range.Contains(modifiedRange)))
                markup.RemoveHighlighter(highlighter);
            }
          }
        }
      }

      base.RemoveHighlightinsOverModifiedRange(document, modifiedRange, newText);
    }
  }
}
