/*
 * The base run-to-cursor context action, which ForceRunToCursorContextAction extends by overriding
 * its text, bulb item and Execute. IsAvailable needs only a current debug session, a document that
 * is not a sandbox, and a statement at the caret that the subclass's StatementIsValid accepts.
 * Unlike set-next-statement, it checks neither the top frame's position nor its range.
 */
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Debugger.Host.Resources;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.TextControl;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Feature.Services.ContextActions;
using JetBrains.MelbeTra.Feature.Services.Intentions;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.Actions
{
    public abstract class RunToCursorContextAction : IContextAction, IBulbAction
    {
        /// <summary>
        /// Public so that the forced variant can place its own anchor right after it; the anchor
        /// sits inside the run-to-statement submenu group.
        /// </summary>
        public static readonly InvisibleAnchor RunToCursorAnchor =
            new InvisibleAnchor(DebuggerContextActions.RunToStatementSubmenuGroupAnchor);
        
        protected readonly IContextActionDataProvider Provider;
        protected readonly RiderDebuggerContextActionsHost ContextActionsHost;

        protected RunToCursorContextAction(IContextActionDataProvider provider)
        {
            Provider = provider;
            ContextActionsHost = provider.Solution.GetComponent<RiderDebuggerContextActionsHost>();
        }
        
        /// <summary>
        /// Language-specific filter: returning false for the statement at the caret hides the
        /// action.
        /// </summary>
        protected abstract bool StatementIsValid(IStatement statement);

        public bool IsAvailable(IUserDataHolder cache)
        {
            if (ContextActionsHost.GetDebugSessionInfo() == null) return false;
            if (DocumentUtil.IsSandbox(Provider.Document)) return false;
            var statement = Provider.GetSelectedElement<IStatement>(true, true);
            return statement != null && StatementIsValid(statement);
        }

        public virtual IEnumerable<IntentionAction> CreateBulbItems()
        {
            return new List<IntentionAction>
            {
                this.ToContextActionIntention(RunToCursorAnchor,
                    DebuggerThemedIcons.RunToCursor.Id)
            };
        }

        public virtual string Text => Strings.RunToCursor_Text;

        public virtual void Execute(ISolution solution, ITextControl textControl)
        {
            // Sends the selection start offset; the host turns the text control into a document
            // path before it fires the protocol signal.
            ContextActionsHost.RunToCursor(textControl, Provider.DocumentSelection.StartOffset.Offset);
        }
    }
}
