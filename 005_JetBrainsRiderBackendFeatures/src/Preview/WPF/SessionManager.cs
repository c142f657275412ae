/*
 * Tracks XAML preview sessions per open document, keyed by document id, and keeps their status in
 * step with the preview-enabled setting and with events from the process-managing strategy. A
 * preview request goes through CreateIfNotExist, which waits for full startup and commits all
 * documents to PSI. It then checks the editor and asks the strategy to restart its process if
 * needed and place a session, registering the result in ActiveSessions for that session's
 * lifetime. Process restarts and debounced assembly-configuration updates re-run this for the
 * local client's last focused editor, while process exits and shutdowns only change the status of
 * the sessions that belong to that project. When preview is disabled, every session gets a
 * disabled status and all processes are shut down.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Util;
using JetBrains.MelbeTra.Feature.Services.Project;
using JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Extensions;
using JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Sessions;
using JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Sessions.SessionsPlacementStrategies;
using JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Sessions.Statuses;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.Rider.Model;
using JetBrains.Rider.XamlPreviewer.Model;
using JetBrains.TextControl;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.DataStructures.Collections;
using JetBrains.Collections.Viewable;

namespace JetBrains.Rider.Backend.Features.Preview.WPF
{
  [SolutionComponent]
  public class SessionManager : ISessionManager
  {
    [NotNull] private readonly ISolution mySolution;
    [NotNull] private readonly IProcessManagingStrategy myProcessManagingStrategy;
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly ITextControlManager myTextControlManager;
    [NotNull] private readonly IShellLocks myShellLocks;
    /// <summary>
    /// Bursts of FireIncoming calls are grouped, so CreateIfNotExistsForLastFocusedEditor runs once
    /// after the 700 ms window rather than once per update.
    /// </summary>
    [NotNull] private readonly GroupingEvent myProjectAssemblyConfigChangeGroupingEvent;

    /// <summary>
    /// Set to the text control whose preview was last requested, on both the enabled and the
    /// disabled path.
    /// </summary>
    [NotNull] public IProperty<TextControlId> CurrentSessionId { get; }

    [NotNull] private readonly IPsiFiles myPsiFiles;
    [NotNull] private readonly DocumentManager myDocumentManager;
    [NotNull] private readonly ISessionStatusFactory mySessionStatusFactory;
    /// <summary>
    /// Keyed by document id; each entry is added with AddLifetimed and goes away when the lifetime
    /// it was added with ends.
    /// </summary>
    [NotNull] public IDictionaryEvents<RdDocumentId, ActiveSessionDescriptor> ActiveSessions { get; }
    [NotNull] private readonly WpfPreviewSettingsManager myWpfPreviewSettingsManager;
    [NotNull] private readonly FeaturesStartupMonitor myFeaturesStartupMonitor;

    public SessionManager(Lifetime managerLifetime, [NotNull] ISolution solution,
      [NotNull] IProcessManagingStrategy processManagingStrategy, [NotNull] ILogger logger,
      [NotNull] IShellLocks shellLocks, [NotNull] ITextControlManager textControlManager,
      [NotNull] IPsiFiles psiFiles, [NotNull] DocumentManager documentManager,
      [NotNull] ISessionStatusFactory sessionStatusFactory,
      [NotNull] WpfPreviewSettingsManager wpfPreviewSettingsManager,
      [NotNull] FeaturesStartupMonitor featuresStartupMonitor)
    {
      mySessionStatusFactory = sessionStatusFactory;
      myWpfPreviewSettingsManager = wpfPreviewSettingsManager;
      myFeaturesStartupMonitor = featuresStartupMonitor;
      myPsiFiles = psiFiles;
      myDocumentManager = documentManager;
      mySolution = solution;
      myShellLocks = shellLocks;
      CurrentSessionId = new Property<TextControlId>("SessionManager::CurrentSessionId");
      ActiveSessions = new DictionaryEvents<RdDocumentId, ActiveSessionDescriptor>("ActiveSessions::ActiveSessions", null)
      {
        SuppressItemErrors = true
      };
      myLogger = logger;
      myProcessManagingStrategy = processManagingStrategy;
      myTextControlManager = textControlManager;
      myProjectAssemblyConfigChangeGroupingEvent = shellLocks.GroupingEvents.CreateEvent(managerLifetime,
        "SessionManager::ProjectAssemblyConfigurationWasUpdated", TimeSpan.FromMilliseconds(700), Rgc.Guarded,
        CreateIfNotExistsForLastFocusedEditor);
      // Only changes that carry a new value are handled; true starts a process for the focused
      // editor and false shuts everything down.
      wpfPreviewSettingsManager.IsPreviewEnabled.Change.Advise(managerLifetime, args =>
      {
        if (args.HasNew)
        {
          HandleIsPreviewEnabledSettingChange(args.New);
        }
      });
      // Unlike configuration updates, a process restart recreates the session for the last focused
      // editor at once, without the grouping delay.
      myProcessManagingStrategy.ProcessHasRestarted.Advise(managerLifetime,
        CreateIfNotExistsForLastFocusedEditor);
      myProcessManagingStrategy.ProjectAssemblyConfigurationWasUpdated.Advise(managerLifetime,
        HandleProcessAssemblyConfigurationChanged);
      myProcessManagingStrategy.ProcessHasUnexpectedlyExited.Advise(managerLifetime,
        HandleProcessUnexpectedTermination);
      myProcessManagingStrategy.ProcessWasShutdown.Advise(managerLifetime, HandleProcessShutdown);
    }

    private void HandleIsPreviewEnabledSettingChange(bool newValue)
    {
      if (!newValue)
        HandlePreviewBecameDisabled();
      else
        HandlePreviewBecameEnabled();
    }

    private void HandlePreviewBecameEnabled()
    {
      // Only the local client's last focused editor is considered; a missing or null entry means
      // nothing is restarted.
      if (myTextControlManager.LastFocusedTextControlPerClient.TryGetValue(ClientId.LocalId, out var editor) &&
          editor != null)
      {
        const string actionTitle = "SessionManager::RestartProcessForCurrentEditorAfterPreviewEnabled";
        myShellLocks.ExecuteOrQueueReadLock(actionTitle, () =>
        {
          myProcessManagingStrategy.RestartProcessIfNeeded(editor);
        });
      }
    }

    private void HandlePreviewBecameDisabled()
    {
      myLogger.Info("Wpf Preview was disabled");
      // Sessions keep their entries and only switch status; the processes are then shut down under
      // a read lock, run now or queued.
      foreach (var session in ActiveSessions)
      {
        session.Value.Status.Value = mySessionStatusFactory.GetDisabledInSettingsUnsupportedStatus();
      }

      const string actionTitle = "SessionManager::ShutDownAllProcesses";
      myShellLocks.ExecuteOrQueueReadLock(actionTitle, () => myProcessManagingStrategy.ShutDownAllProcesses());
    }

    /// <summary>
    /// Only sessions whose ProjectId matches get the error status; TryExecute skips any session
    /// whose lifetime has already ended.
    /// </summary>
    private void HandleProcessUnexpectedTermination(Guid projectId)
    {
      using (var sessionDescriptorsEnumerator = ActiveSessions.Values.GetEnumerator())
      {
        while (sessionDescriptorsEnumerator.MoveNext())
        {
          var sessionDescriptor = sessionDescriptorsEnumerator.Current;
          if (sessionDescriptor.ProjectId != projectId)
            continue;
          sessionDescriptor.SessionLifetime.TryExecute(() =>
          {
            sessionDescriptor.Status.Value =
              mySessionStatusFactory.GetErrorSessionStatus("WPF preview process unexpectedly exited");
          });
        }
      }
    }

    /// <summary>
    /// Same matching as unexpected termination, but the status becomes the reloading status instead
    /// of an error.
    /// </summary>
    private void HandleProcessShutdown(Guid projectID)
    {
      using (var sessionDescriptorsEnumerator = ActiveSessions.Values.GetEnumerator())
      {
        while (sessionDescriptorsEnumerator.MoveNext())
        {
          var sessionDescriptor = sessionDescriptorsEnumerator.Current;
          if (sessionDescriptor.ProjectId != projectID)
            continue;
          sessionDescriptor.SessionLifetime.TryExecute(() =>
          {
            sessionDescriptor.Status.Value = mySessionStatusFactory.GetReloadingPreviewStatus();
          });
        }
      }
    }

    /// <summary>
    /// The project id is ignored: updates from every project feed the same grouped event.
    /// </summary>
    private void HandleProcessAssemblyConfigurationChanged(Guid projectId) =>
      myProjectAssemblyConfigChangeGroupingEvent.FireIncoming();

    private void CreateIfNotExistsForLastFocusedEditor()
    {
      if (myTextControlManager.LastFocusedTextControlPerClient.TryGetValue(ClientId.LocalId, out var editor) &&
          editor != null)
      {
        const string actionTitle = "myProcessManagingStrategy::RenderRequestForLastFocusedTextControl";
        myShellLocks.ExecuteOrQueueReadLock(actionTitle, () =>
        {
          CreateIfNotExist(editor);
        });
      }
    }

    /// <summary>
    /// AdviseUntil keeps the handler subscribed while it returns false and drops it once it returns
    /// true, so the work below runs once after full startup; the subscription is bound to the
    /// editor lifetime, so closing the editor earlier cancels it.
    /// </summary>
    public virtual void CreateIfNotExist([NotNull] ITextControl editor)
    {
      myFeaturesStartupMonitor.FullStartupFinished.AdviseUntil(editor.Lifetime, isFullStartupFinished =>
      {
        if (!isFullStartupFinished)
          return false;

        AdviseCommitChangesTimeout();
        return true;

        void AdviseCommitChangesTimeout()
        {
          // The commit is started under a read lock; the second callback of
          // CommitAllDocumentsAsync re-enters this method, so the commit is retried until the
          // success callback runs.
          myShellLocks.ExecuteWithReadLock(RetryWhenWriteLockAwaitingRequested);
        }

        void RetryWhenWriteLockAwaitingRequested()
        {
          myPsiFiles.CommitAllDocumentsAsync(OnDocumentCommittedToPsi, AdviseCommitChangesTimeout);
        }

        void OnDocumentCommittedToPsi()
        {
          // The editor may close while the commit is pending; TryExecute then skips the follow-up
          // work.
          editor.Lifetime.TryExecute(OnLifetimedActionsAfterPsiCommit);
        }

        void OnLifetimedActionsAfterPsiCommit()
        {
          // With preview disabled, a placeholder session with the disabled status is shown instead
          // of starting a process.
          if (!myWpfPreviewSettingsManager.IsPreviewEnabled.Value)
          {
            HandlePreviewRequestWhenPreviewDisabled(editor);
            return;
          }

          if (!CheckIfPreviewSupportedFor(editor))
            return;

          var textControlId = TextControlEx.GetTextControlId(editor);
          if (textControlId == null)
          {
            myLogger.Warn($"Can't find text control for {editor}");
            return;
          }

          // The current session id changes here even if the enabled lifetime below is missing and
          // no session gets placed.
          CurrentSessionId.Value = textControlId;
          // A missing value ends the request; otherwise the unwrapped lifetime is passed to
          // TryPlaceSessionIntoProcess.
          var previewEnabledLifetime = myWpfPreviewSettingsManager.GetPreviewEnabledLifetime();
          if (!previewEnabledLifetime.HasValue)
            return;

          var previewDisabledLifetime = previewEnabledLifetime.GetValueOrDefault();
          // The process is restarted if needed before the strategy is asked to place the session
          // into it.
          myProcessManagingStrategy.RestartProcessIfNeeded(editor);
          myProcessManagingStrategy.TryPlaceSessionIntoProcess(editor, (sessionLifetime, sessionData) =>
          {
            // The placement callback can arrive after the session lifetime ended; TryExecute
            // guards it, and the entry is removed when sessionLifetime ends.
            sessionLifetime.TryExecute(() =>
            {
              var sessionForFile = ActiveSessionDescriptor.CreateForSession(sessionData.Session, sessionLifetime,
                textControlId.DocumentId, sessionData.ProcessId);
              ActiveSessions.AddLifetimed(sessionForFile.SessionLifetime, sessionForFile.Id, sessionForFile);
            });
          }, previewDisabledLifetime);
        }
      });
    }

    /// <summary>
    /// Cleanup is delegated to the strategy by file path only.
    /// </summary>
    public void HandleDocumentIsNotShownInAnyVisibleTextControl(string filePath)
    {
      myProcessManagingStrategy.ClearSessionResources(filePath);
    }

    /// <summary>
    /// Returns true only for a .xaml or .axaml document in a project that supports preview and
    /// whose PSI file, if one exists, reports no unsupported status; a document without a PSI file
    /// passes that last check. Failing on extension or project lookup returns false silently, while
    /// the two later checks also add a placeholder session showing why.
    /// </summary>
    private bool CheckIfPreviewSupportedFor(ITextControl editor)
    {
      if (!AcceptBasedOnExtension(editor))
        return false;

      IProject project = myDocumentManager.TryGetProjectFile(editor.Document)?.GetProject();
      if (project == null)
        return false;

      void ShowNotSupportedStatus(NotSupportedStatus notSupportedStatus)
      {
        editor.Lifetime.TryExecute(() =>
        {
          var filePath = editor.Document.Moniker;
          var textControlId = TextControlEx.GetTextControlId(editor);
          if (textControlId == null)
            return;
          var textControlDocumentId = textControlId.DocumentId;
          var sessionForFile = new ActiveSessionDescriptor(editor.Lifetime, textControlDocumentId, filePath, project.Guid);
          sessionForFile.Status.Value = notSupportedStatus;
          // An existing entry for the document is kept rather than overwritten, and the
          // placeholder lives as long as the editor.
          if (!ActiveSessions.ContainsKey(sessionForFile.Id))
            ActiveSessions.AddLifetimed(editor.Lifetime, sessionForFile.Id, sessionForFile);
        });
      }

      if (!project.IsWpfPreviewSupported())
      {
        var statusNotSupportedProject = mySessionStatusFactory.GetStatusForNotSupportedProject();
        ShowNotSupportedStatus(statusNotSupportedProject);
        return false;
      }

      var psiSourceFile = editor.Document.GetPsiSourceFile(mySolution);
      if (psiSourceFile != null)
      {
        var notSupportedStatus = psiSourceFile.IsPreviewNotSupported(mySessionStatusFactory);
        if (notSupportedStatus != null)
        {
          ShowNotSupportedStatus(notSupportedStatus);
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// EndsWith here is case-sensitive, so "Main.xaml" is accepted while "Main.XAML" is not.
    /// </summary>
    private static bool AcceptBasedOnExtension(ITextControl editor) =>
      editor.Document.Moniker.EndsWith(".xaml") || editor.Document.Moniker.EndsWith(".axaml");

    private void HandlePreviewRequestWhenPreviewDisabled(ITextControl editor)
    {
      if (!AcceptBasedOnExtension(editor))
        return;

      // Without a disabled-preview lifetime nothing is shown.
      var optionalDisabledLifetime = myWpfPreviewSettingsManager.GetPreviewDisabledLifetime();
      if (!optionalDisabledLifetime.HasValue)
      {
        return;
      }

      var previewDisabledLifetime = optionalDisabledLifetime.GetValueOrDefault();

      editor.Lifetime.TryExecute(() =>
      {
        var project = myDocumentManager.TryGetProjectFile(editor.Document)?.GetProject();
        if (project == null)
          return;

        var editorId = TextControlEx.GetTextControlId_NotNull(editor);
        var documentId = editorId.DocumentId;
        var session = new ActiveSessionDescriptor(previewDisabledLifetime, editorId.DocumentId,
          editor.Document.Moniker, project.Guid);
        session.Status.Value = mySessionStatusFactory.GetDisabledInSettingsUnsupportedStatus();

        // The entry is removed as soon as either the editor lifetime or the disabled-preview
        // lifetime ends.
        var lifetimeOfSessionsForThisEditorAndDisabledPreview = editor.Lifetime.Intersect(previewDisabledLifetime);
        // If the document already has an entry it is left as is, but CurrentSessionId is still
        // pointed at this editor.
        if (!ActiveSessions.ContainsKey(documentId))
          ActiveSessions.AddLifetimed(lifetimeOfSessionsForThisEditorAndDisabledPreview, documentId, session);

        CurrentSessionId.Value = editorId;
      });
    }
  }
}
