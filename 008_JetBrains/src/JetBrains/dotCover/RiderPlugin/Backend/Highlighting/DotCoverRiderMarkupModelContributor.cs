/*
 * Holds the state for one coverage-highlighting pass and runs that pass as an interruptable read
 * activity exposed as a Task. ReadActivityContext carries the pass's inputs: the contributor, the
 * coverage markup, the document, the statements and the currently valid highlighter info. It also
 * carries the collections the pass fills: backgrounds and line markers to add, highlighters to
 * update, and new coverage info. ReadActivityRunner.Start binds the start, run and completed
 * callbacks to that context, restarts the activity when it is cancelled, and retries 100 ms later
 * if starting throws OperationCanceledException. Start completes the task only after the completed
 * callback has run, and cancels it once the interruption lifetime has ended.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.DocumentModel;
using JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model.Interface;
using JetBrains.dotCover.RiderPlugin.Backend.Highlighting.Background;
using JetBrains.dotCover.RiderPlugin.Backend.Highlighting.LineMarkers;
using JetBrains.dotCover.Workspace.Contract.DocumentsMarkup;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;

namespace JetBrains.dotCover.RiderPlugin.Backend.Highlighting
{
  public class ReadActivityContext
  {
    internal readonly RiderMarkupModelContributor MarkupModelContributor;
    internal readonly IDocumentCoverageMarkup DocumentCoverageMarkup;
    internal readonly IDocument Document;
    internal readonly Statements Statements;
    internal readonly DocumentHighlightersInfo ValidDocumentInfo;
    /// <summary>
    /// A statement can map to several background highlighters.
    /// </summary>
    internal readonly OneToListMap<StatementId, RiderCoverageBackgroundHighlighter> BackgroundsToAdd = new OneToListMap<StatementId, RiderCoverageBackgroundHighlighter>();
    /// <summary>
    /// Keyed the other way round: each line marker maps to the list of statements it stands for.
    /// </summary>
    internal readonly OneToListMap<RiderCoverageLineMarkerHighlighter, StatementId> LineMarkersToAdd = new OneToListMap<RiderCoverageLineMarkerHighlighter, StatementId>();
    /// <summary>
    /// A set, so a highlighter queued more than once is still updated only once.
    /// </summary>
    internal readonly JetHashSet<IHighlighter> HighlightersToUpdate = new JetHashSet<IHighlighter>();
    /// <summary>
    /// Unlike the other fields it is not readonly and starts as null, so it can be filled in after
    /// construction.
    /// </summary>
    internal IEnumerable<Pair<TextRange, StatementCoverageInfo>> NewDocumentCoverageInfo;

    internal ReadActivityContext(RiderMarkupModelContributor markupModelContributor, IDocumentCoverageMarkup documentCoverageMarkup, IDocument document, Statements statements, DocumentHighlightersInfo validDocumentInfo)
    {
      MarkupModelContributor = markupModelContributor;
      DocumentCoverageMarkup = documentCoverageMarkup;
      Document = document;
      Statements = statements;
      ValidDocumentInfo = validDocumentInfo;
    }
  }
  
  internal class ReadActivityRunner : IReadActivityRunner
  {
    private readonly Lifetime myLifetime;
    private readonly IShellLocks myShellLocks;

    public ReadActivityRunner(Lifetime lifetime, IShellLocks shellLocks)
    {
      myLifetime = lifetime;
      myShellLocks = shellLocks;
    }
    
    public Task<Missing> Start(Lifetime interruptionLifetime, TaskCompletionSource<Missing> taskCompletionSource, ReadActivityContext context, Action<ReadActivityContext> actionStart, Action<ReadActivityContext> actionRun, Action<ReadActivityContext> actionCompleted)
    {
      Start();
      return taskCompletionSource.Task;

      // A local function, so the cancel and retry paths can build a fresh activity over the same
      // context and completion source. The same context object is reused, so whatever an earlier
      // attempt stored in it is still there when actionStart runs again.
      void Start()
      {
        // Ties the activity's interruption to interruptionLifetime, so ending that lifetime stops
        // the activity.
        var interruptionSet = new InterruptionSet(LifetimeInterruptionSource.Create(interruptionLifetime));
        var readActivity = new InterruptableReadActivityThe(myLifetime, myShellLocks, interruptionSet)
        {
          FuncStart = () => actionStart(context),
          FuncRun = () => actionRun(context),
          FuncCompleted = () =>
          {
            // The lifetime is checked before actionCompleted, so a pass that finishes after
            // interruption applies nothing and only cancels the task.
            if (IsInterrupted())
              return;

            actionCompleted(context);

            // TrySetResult rather than SetResult, so a task that was already cancelled or
            // completed does not throw.
            taskCompletionSource.TrySetResult(Missing.Value);
          },
          FuncCancelled = () =>
          {
            if (IsInterrupted())
              return;

            // A cancelled activity is rerun from its start callback rather than resumed.
            Start();
          }
        };

        try
        {
          readActivity.DoStart();
        }
        catch (OperationCanceledException)
        {
          // Starting may be refused with OperationCanceledException, so the start is queued again
          // after 100 ms under myLifetime. The queued retry checks interruption first, as the
          // callbacks do.
          myShellLocks.QueueAt(myLifetime, "DotCoverRiderMarkupModelContributor.PostponedStartReadActivity", TimeSpan.FromMilliseconds(100), () =>
          {
            if (IsInterrupted())
              return;

            Start();
          });
        }
      }

      // Returns true and cancels the task once interruptionLifetime is no longer alive;
      // TrySetCanceled is harmless if the task has already finished.
      bool IsInterrupted()
      {
        if (interruptionLifetime.IsAlive)
          return false;

        taskCompletionSource.TrySetCanceled();
        return true;
      }
    }
  }
}
