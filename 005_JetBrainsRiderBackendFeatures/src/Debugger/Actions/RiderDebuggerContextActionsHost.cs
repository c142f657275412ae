/*
 * A solution component that links the debugger context actions to the protocol model. It reads
 * session state through RiderDebuggerSessionsHost. Each command is wrapped in ExecuteOrQueueEx on
 * the shell locks and then fires a signal on DebugContextActionsHostModel. The three caret-based
 * commands share one shape: they resolve the text control's document id, turn it into a document
 * path and fire a RunToStatementArg with that path and the offset.
 */
using JetBrains.Application.Threading;
using JetBrains.Core;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.MelbeTra.Feature.Services.Protocol;

namespace JetBrains.Rider.Backend.Features.Debugger.Actions
{
    [SolutionComponent]
    public class RiderDebuggerContextActionsHost
    {
        private readonly DebugContextActionsHostModel myModel;
        private readonly IShellLocks myLocks;
        private readonly ISolution mySolution;
        private readonly RiderDebuggerSessionsHost mySessionsHost;
        

        public RiderDebuggerContextActionsHost(ShellLocks locks, ISolution solution, RiderDebuggerSessionsHost sessionsHost)
        {
            myModel = solution.GetProtocolSolution().GetDebugContextActionsHostModel();
            myLocks = locks;
            mySolution = solution;
            mySessionsHost = sessionsHost;
        }

        /// <summary>
        /// Returns the paused-context info of the current session; callers treat null as no usable
        /// session and hide or abort their actions.
        /// </summary>
        public DebugPausedContextInfoProxy GetDebugSessionInfo()
        {
            return mySessionsHost.GetCurrentSessionPausedContextInfo();
        }

        public void ShowClassInstances(string className, ITextControl textControl)
        {
            myLocks.ExecuteOrQueueEx(nameof(ShowClassInstances), () =>
            {
                // Unlike the other commands, this one uses the NotNull id lookup and sends the
                // text control id itself rather than a document path.
                var textControlId = textControl.GetTextControlId_NotNull();
                myModel.ShowClassInstances.Fire(new ShowClassInstancesArg(className, textControlId));
            });
        }

        public void RunToCursor(ITextControl textControl, int offset)
        {
            myLocks.ExecuteOrQueueEx(nameof(RunToCursor), () =>
            {
                // A text control with no id, or an id without a document, ends the command without
                // firing anything.
                var documentId = textControl.GetTextControlId()?.DocumentId;
                if (documentId == null) return;
                
                var path = mySolution.GetDocumentPathValue(documentId);
                myModel.RunToCursor.Fire(new RunToStatementArg(path, offset));
            });
        }
        
        public void ForceRunToCursor(ITextControl textControl, int offset)
        {
            myLocks.ExecuteOrQueueEx(nameof(ForceRunToCursor), () =>
            {
                var documentId = textControl.GetTextControlId()?.DocumentId;
                if (documentId == null) return;
                
                var path = mySolution.GetDocumentPathValue(documentId); 
                myModel.ForceRunToCursor.Fire(new RunToStatementArg(path, offset));
            });
        }
        
        public void SetNextStatement(ITextControl textControl, int offset)
        {
            myLocks.ExecuteOrQueueEx(nameof(SetNextStatement), () =>
            {
                var documentId = textControl.GetTextControlId()?.DocumentId;
                if (documentId == null) return;
                
                var path = mySolution.GetDocumentPathValue(documentId);
                myModel.SetNextStatement.Fire(new RunToStatementArg(path, offset));
            });
        }
        
        public void SmartStepInto()
        {
            myLocks.ExecuteOrQueueEx(nameof(SmartStepInto), () =>
            {
                // Smart step into carries no arguments, so the signal fires with Unit.
                myModel.SmartStepInto.Fire(Unit.Instance);
            });
        }
}
}
