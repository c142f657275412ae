/*
 * Counts how many visible editors show each document and drives preview sessions from those
 * counts; it also answers whether a file path should open in the preview editor. The constructor
 * subscribes to add/remove events of visible text controls. When async behaviour is allowed, the
 * subscription waits for a solution-load task of kind Done and runs through ExecuteOrQueue;
 * otherwise it is made at once. Each added editor raises its document's count and asks the session
 * manager for a session. When a count falls to zero, the entry is dropped and the session manager
 * is told the document is no longer visible. The session id and active sessions come straight from
 * the session manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Extensions;
using JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Sessions.Statuses;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Preview.WPF
{
  [SolutionComponent]
  public class WpfPreviewController
  {
    [NotNull] private readonly ISessionManager mySessionManager;
    [NotNull] private readonly ISolution mySolution;
    [NotNull] private readonly WpfPreviewSettingsManager myWpfPreviewSettingsManager;
    [NotNull] private readonly ISessionStatusFactory mySessionStatusFactory;
    [NotNull] private readonly IPsiFiles myPsiFiles;
    [NotNull] private readonly ILogger myLogger;

    /// <summary>
    /// Keyed by document moniker; the value is the number of visible editors showing it, and an
    /// entry exists only while that is above zero. Example: two split editors on one file give 2;
    /// closing one gives 1, closing the other gives 0 and the entry is removed.
    /// </summary>
    [NotNull] private readonly IDictionary<string, int> myVisibleTextControlsCount;

    public IProperty<TextControlId> CurrentSessionId => mySessionManager.CurrentSessionId;
    
    public IDictionaryEvents<RdDocumentId, ActiveSessionDescriptor> ActiveSessionDescriptors => mySessionManager.ActiveSessions;

    public WpfPreviewController(Lifetime lifetime,
      [NotNull] ITextControlManager textControlManager,
      [NotNull] ISessionManager sessionManager,
      [NotNull] ISolution solution,
      [NotNull] ISolutionLoadTasksScheduler solutionLoadTasksScheduler,
      [NotNull] WpfPreviewSettingsManager wpfPreviewSettingsManager,
      [NotNull] ISessionStatusFactory sessionStatusFactory,
      [NotNull] IPsiFiles psiFiles,
      [NotNull] IShellLocks shellLocks,
      [NotNull] ILogger logger)
    {
      myLogger = logger;
      myVisibleTextControlsCount = new Dictionary<string, int>();
      mySessionManager = sessionManager;
      mySolution = solution;
      myWpfPreviewSettingsManager = wpfPreviewSettingsManager;
      mySessionStatusFactory = sessionStatusFactory;
      myPsiFiles = psiFiles;

      void AttachFocusEvents() =>
        textControlManager.VisibleTextControls.AddRemove
          .Advise(lifetime, HandleVisibleTextControlsChange);
        
      // The subscription is deferred until solution loading is done when async dispatch is
      // allowed, and is attached synchronously otherwise.
      if (shellLocks.ReentrancyGuard.Dispatcher.IsAsyncBehaviorAllowed.Value)
      {
        solutionLoadTasksScheduler.EnqueueTask(new SolutionLoadTask(nameof(WpfPreviewController) + "::" +
                                                                    "AttachingFocusedEditorHandler",
          SolutionLoadTaskKinds.Done,
          () => shellLocks.ExecuteOrQueue("AttachingFocusedEditorHandler", AttachFocusEvents)));
      }
      else
      {
        AttachFocusEvents();
      }
    }
    
    private void HandleVisibleTextControlsChange(AddRemoveEventArgs<ITextControl> args)
    {
      // The whole update, including the session manager calls, runs under a read lock.
      using (ReadLockCookie.Create())
      {
        var editor = args.Value;
        var moniker = editor.Document.Moniker;
        
        if (args.Action == AddRemove.Add)
        {
          if (myVisibleTextControlsCount.ContainsKey(moniker))
            myVisibleTextControlsCount[moniker]++;
          else 
            myVisibleTextControlsCount[moniker] = 1; 
          
          myLogger.Trace($"Added editor {args.Value.Document.Moniker}, count = {myVisibleTextControlsCount[moniker]}");
          // This is called for every added editor, not only for the first one on a moniker.
          mySessionManager.CreateIfNotExist(editor);
        }
        else if (args.Action == AddRemove.Remove)
        {
          myVisibleTextControlsCount[moniker]--;
          myLogger.Trace($"Removed editor {args.Value.Document.Moniker}, count = {myVisibleTextControlsCount[moniker]}");
          // Only reaching zero notifies the session manager; closing one of several editors on a
          // document only lowers the count.
          if (myVisibleTextControlsCount[moniker] == 0)
          {
            myVisibleTextControlsCount.Remove(moniker);
            mySessionManager.HandleDocumentIsNotShownInAnyVisibleTextControl(moniker);
          }
        }
      }
    }
    
    /// <summary>
    /// If either setting is off, an already completed false is returned. Otherwise a pending task
    /// is returned and set once all documents are committed. It is true only for a non-misc project
    /// file that has a source file and a project, whose project supports WPF preview and for which
    /// IsPreviewNotSupported returns null.
    /// </summary>
    public RdTask<bool> ShouldOpenPreviewEditorFor(string filePath)
    {
      if (!myWpfPreviewSettingsManager.ShouldOpenPreviewEditor.Value || !myWpfPreviewSettingsManager.IsPreviewEnabled.Value)
        return RdTask<bool>.Successful(false);
      
      var path = VirtualFileSystemPath.Parse(filePath, InteractionContext.Local);
      var task = new RdTask<bool>();

      using (ReadLockCookie.Create())
      {
        myPsiFiles.ExecuteAfterCommitAllDocuments(() =>
        {
          // Only the first project item found at the location is considered.
          var item = mySolution.FindProjectItemsByLocation(path).FirstOrDefault();
          if (item != null)
          {
            if (item is IProjectFile projectFile)
            {
              if (!projectFile.IsMiscProjectItem())
              {
                var sourceFile = projectFile.ToSourceFile();
                if (sourceFile != null)
                {
                  var project = projectFile.GetProject();
                  if (project != null)
                  {
                    // The support checks run inside the project's resolve context.
                    using(CompilationContextCookie.GetOrCreate(project.GetResolveContext()))
                      task.Set(project.IsWpfPreviewSupported() && sourceFile.IsPreviewNotSupported(mySessionStatusFactory) == null);
                    // Returning here skips the fallback below, so the task is set exactly once.
                    return;
                  }
                }
              }
            }
          }
          // Every failed check falls through to this point.
          task.Set(false);
        });
      }
      return task;
    }
  }
}
