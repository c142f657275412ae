// Stand-in for the vendor platform's DaemonImpl: the daemon of a solution. It keeps an analysis
// process for each document that an editor shows on the screen, or another program's editor (the
// documents whose daemon model a product's daemon host binds), with the document's markup, and
// drops a document's process (and the highlighters of its markup) when no editor shows it.
// A product's own daemon (derived) replaces it. It takes the solution's services that its analysis
// would use where they are there.
using JetBrains.Annotations;
using JetBrains.TextControl;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.changes;
using JetBrains.Collections.Viewable;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.Controls.JetPopupMenu;
using JetBrains.DocumentManagers;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentModel;
using JetBrains.IDE.Common;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Pencils;
using JetBrains.MelbeTra.Feature.Services.TextControl;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.ProjectModel;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.TextControl.TextControlsManagement;
using JetBrains.Util;
using JetBrains.Util.Collections;

namespace JetBrains.MelbeTra.Daemon.Impl
{
  [SolutionComponent]
  public class DaemonImpl : DefaultDaemon
  {
    protected readonly Lifetime myLifetime;
    protected readonly object mySyncRoot = new object();
    protected readonly List<DaemonProcessBase> myDaemonProcesses = new List<DaemonProcessBase>();
    protected readonly IShellLocks myLocks;
    protected readonly IDocumentMarkupManager myDocumentMarkupManager;
    private readonly ISolution mySolution;
    private readonly ITextControlManager myTextControlManager;
    private readonly List<IDocument> myDocumentsShownElsewhere = new List<IDocument>();

    public DaemonImpl(ISolution solution, [CanBeNull] IPsiServices psiServices, [CanBeNull] DocumentManager documentManager, IShellLocks locks,
      ITextControlManager textControlManager, [CanBeNull] InvisibleTextControlsTracker textControlsTracker, [CanBeNull] ChangeManager changeManager,
      [CanBeNull] HighlightingSettingsManager highlightingSettingsManager, [CanBeNull] DaemonExcludedFilesManager excludedFilesManager,
      [CanBeNull] SolutionAnalysisService solutionAnalysisService, IDocumentMarkupManager documentMarkupManager, [CanBeNull] AsyncCommitService asyncCommitService,
      [CanBeNull] ISolutionAnalysisIndicator solutionAnalysisIndicator, [CanBeNull] ISettingsStore settingsStore, [CanBeNull] IDaemonThread daemonThread,
      [CanBeNull] DaemonEnablePolicy daemonEnablePolicy, [CanBeNull] SolutionDocumentTransactionManager solutionDocumentTransactionManager,
      [CanBeNull] SolutionAnalysisConfiguration solutionAnalysisConfiguration, [CanBeNull] DocumentToProjectFileMappingStorage documentStorage,
      [CanBeNull] ProjectContext projectContext, [CanBeNull] ProjectModelUpdateStates projectModelUpdateStates, [CanBeNull] IHighlightingAttributeRegistry registry,
      [CanBeNull] PencilsManager pencilsManager, [CanBeNull] IHighlightingsCommitterEventsManager highlightingsCommitterEventsManager,
      [CanBeNull] ModifiedFilesCacheForDaemon modifiedFilesCache, [CanBeNull] IEditorManager editorManager,
      [CanBeNull] HighlighterCountsByKindsTrackerComponent highlighterCountsByKindsTrackerComponent, [CanBeNull] IActionManager actionManager,
      [CanBeNull] JetPopupMenus jpms, [CanBeNull] ChunkedMarkAsDirty chunkedMarkAsDirty, [CanBeNull] IReadyImmutableList<IDaemonResetOnCodeStyleChangeOverrider> resetOverriders)
    {
      myLifetime = solution.GetSolutionLifetimes().UntilSolutionCloseLifetime;
      mySolution = solution;
      myLocks = locks;
      myDocumentMarkupManager = documentMarkupManager;
      myTextControlManager = textControlManager;
      textControlManager.TextControls.View(myLifetime, (textControlLifetime, textControl) =>
      {
        textControl.Window.IsVisibleOnScreen.Change.Advise(textControlLifetime, _ => OnVisibleTextControlsChanged(null, null));
        textControlLifetime.OnTermination(() => OnVisibleTextControlsChanged(null, null));
      });
    }

    /// <summary>The processes of the documents that editors show on the screen.</summary>
    public IReadOnlyList<DaemonProcessBase> DaemonProcesses
    {
      get { lock (mySyncRoot) return myDaemonProcesses.ToList(); }
    }

    /// <summary>Runs on the document as on one that an editor shows, while the lifetime lasts (another program's editor shows it).</summary>
    public void ShowDocument(Lifetime lifetime, IDocument document)
    {
      lifetime.Bracket(() => { lock (mySyncRoot) myDocumentsShownElsewhere.Add(document); }, () =>
      {
        lock (mySyncRoot) myDocumentsShownElsewhere.Remove(document);
        OnVisibleTextControlsChanged(null, null);
      });
      OnVisibleTextControlsChanged(null, null);
    }

    protected virtual void OnStagesChanged()
    {
    }

    /// <summary>Starts the process of each shown document that has none, and removes those of documents no longer shown.</summary>
    protected void OnVisibleTextControlsChanged(object sender, object args)
    {
      var onScreen = myTextControlManager.TextControls.Where(textControl => textControl.Window.IsVisibleOnScreen.Value).Select(textControl => textControl.Document).ToList();
      lock (mySyncRoot)
      {
        var shown = onScreen.Concat(myDocumentsShownElsewhere).Distinct().ToList();
        foreach (var process in myDaemonProcesses.Where(process => !shown.Contains(process.Document)).ToList())
          RemoveDaemonFromDocument(process.Document);
        foreach (var document in shown.Where(document => myDaemonProcesses.All(process => process.Document != document)))
          myDaemonProcesses.Add(new VisibleDocumentDaemonProcess(mySolution, document, null, myDocumentMarkupManager.GetMarkupModel(document)));
      }
    }

    protected void RemoveDaemonFromDocument(IDocument document)
    {
      lock (mySyncRoot) myDaemonProcesses.RemoveAll(process => process.Document == document);
      myDocumentMarkupManager.TryGetMarkupModel(document)?.RemoveAllHighlighters();
    }

    /// <summary>Drops the highlighters that a change of the document replaced.</summary>
    protected virtual void RemoveHighlightinsOverModifiedRange(IDocument document, TextRange modifiedRange, string newText)
    {
      var markup = myDocumentMarkupManager.TryGetMarkupModel(document);
      if (markup == null) return;
      foreach (var highlighter in markup.GetHighlightersOver(modifiedRange, OnWriteLockRequestedBehavior.IgnoreAndContinue, h => modifiedRange.Contains(h.Range) && h.Range.Length > 0))
        markup.RemoveHighlighter(highlighter);
    }
  }
}
