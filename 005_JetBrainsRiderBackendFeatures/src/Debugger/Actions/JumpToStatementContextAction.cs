/*
 * Offers a set-next-statement action that moves the paused execution point to the statement at the
 * caret. IsAvailable runs a chain of checks, and each one returns false as soon as it fails.
 * Subclasses decide through StatementIsValid which statements qualify, and Execute passes the
 * selection start offset to the host.
 */
using System.Collections.Generic;
using JetBrains.Debugger.Host.Resources;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Feature.Services.ContextActions;
using JetBrains.MelbeTra.Feature.Services.Intentions;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.Actions
{
    public abstract class JumpToStatementContextAction : IContextAction, IBulbAction
    {
        protected readonly IContextActionDataProvider Provider;
        protected readonly RiderDebuggerContextActionsHost ContextActionsHost;

        protected JumpToStatementContextAction(IContextActionDataProvider provider)
        {
            Provider = provider;
            ContextActionsHost = provider.Solution.GetComponent<RiderDebuggerContextActionsHost>();
        }
        
        protected abstract bool StatementIsValid(IStatement statement);
        
        public IEnumerable<IntentionAction> CreateBulbItems()
        {
            return new List<IntentionAction>
            {
                this.ToContextActionIntention(DebuggerContextActions.JumpToStatementActionAnchor,
                    DebuggerThemedIcons.SetNextStatement.Id)
            };
        }

        public bool IsAvailable(IUserDataHolder cache)
        {
            var session = ContextActionsHost.GetDebugSessionInfo();
            if (session == null || !session.IsSetNextStatementEnabled) return false;
            // Both the top frame's range and its position are needed: the position's file must
            // match this file, and the range limits the offsets a jump may target.
            var method = session.CurrentTopFrameRange;
            var location = session.CurrentTopFramePosition;
            if (null == method || null == location) return false;

            if (DocumentUtil.IsSandbox(Provider.SourceFile.Document)) return false;
            // The top frame's file path is parsed against the solution context and compared with
            // this source file's location, so a caret in another file hides the action.
            if (Provider.SourceFile.GetLocation() != location.File.ParseVirtualPathSafe(InteractionContext.SolutionContext)) return false;
            
            var offset = Provider.DocumentSelection.StartOffset.Offset;
            // The bound is half-open: with a method range of 200..480, offset 200 passes and
            // offset 480 fails.
            if (offset < method.StartOffset || offset >= method.EndOffset) return false;
            
            var statement = Provider.GetSelectedElement<IStatement>(true, true);
            return statement != null && StatementIsValid(statement);
        }

        public string Text => Strings.SkipToCursor_Text;

        public void Execute(ISolution solution, ITextControl textControl)
        {
            ContextActionsHost.SetNextStatement(textControl, Provider.DocumentSelection.StartOffset.Offset);
        }
    }
}
