/*
 * Offers a debugger context action that asks the frontend to show the live instances of the class
 * at the caret. Subclasses supply the class declaration, and IsAvailable, Text and Execute each
 * call GetConcreteClassDeclaration again rather than caching it. Execute passes the class name to
 * RiderDebuggerContextActionsHost, which forwards it over the protocol.
 */
using System.Collections.Generic;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Debugger.Host.Resources;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Feature.Services.ContextActions;
using JetBrains.MelbeTra.Feature.Services.Intentions;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.Actions
{
    public abstract class BrowseClassInstancesContextAction : IContextAction, IBulbAction
    {
        private readonly IContextActionDataProvider myProvider;
        private readonly RiderDebuggerContextActionsHost myContextActionsHost;

        protected BrowseClassInstancesContextAction(IContextActionDataProvider provider)
        {
            myProvider = provider;
            // The host is a solution component resolved once per action instance, and every
            // session check and command goes through it.
            myContextActionsHost = provider.Solution.GetComponent<RiderDebuggerContextActionsHost>();
        }

        /// <summary>
        /// Returns the class declaration under the caret, or null when there is none; a null result
        /// hides the action and makes Execute do nothing.
        /// </summary>
        protected abstract ITypeDeclaration GetConcreteClassDeclaration();

        public IEnumerable<IntentionAction> CreateBulbItems()
        {
            // A single bulb item in the additional-actions group, which follows the
            // run-to-statement group, shown with the memory view icon.
            return new List<IntentionAction>
            {
                this.ToContextActionIntention(DebuggerContextActions.AdditionalActionsAnchor,
                    MemoryViewThemedIcons.MemoryView.Id)
            };
        }

        public bool IsAvailable(IUserDataHolder cache)
        {
            var session = myContextActionsHost.GetDebugSessionInfo();
            // The action needs a paused session that reports the memory view as enabled.
            if (session == null || !session.IsMemoryViewEnabled) return false;
            if (DocumentUtil.IsSandbox(myProvider.Document)) return false;
            var concreteClassDeclaration = GetConcreteClassDeclaration();
            if (concreteClassDeclaration == null) return false;
            return true;
        }

        public string Text
        {
            get
            {
                var classDeclaration = GetConcreteClassDeclaration();
                // Prefers the declared element's short name and falls back to the CLR name; the
                // generic text is used only when both are missing.
                var className = classDeclaration?.DeclaredElement?.ShortName ?? classDeclaration?.CLRName;
                if (className == null) return Strings.ShowClassInstances_Text;
                return Strings.ShowInstancesOf__Text.Format(className.NON_LOCALIZABLE());
            }
        }

        public void Execute(ISolution solution, ITextControl textControl)
        {
            if (myContextActionsHost.GetDebugSessionInfo() == null) return;
            var typeDeclaration = GetConcreteClassDeclaration();
            if (typeDeclaration == null) return;
            // Nested types appear in CLR names with a plus sign, so Outer+Inner is sent to the
            // host as Outer.Inner.
            var className = typeDeclaration.CLRName.Replace("+", ".");
            myContextActionsHost.ShowClassInstances(className, textControl);
        }
    }
}
