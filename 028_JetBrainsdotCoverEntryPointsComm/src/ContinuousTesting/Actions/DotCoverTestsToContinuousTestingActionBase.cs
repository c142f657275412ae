/*
 * Base for actions that hand unit test elements from the data context to the continuous testing
 * controller. Subclasses choose Set or Add and say how elements are taken from the context. Update
 * and Execute share one validity check: the elements must be non-null, and the context session
 * must not itself be a continuous testing session. Execute repeats that check, then looks up the
 * controller and calls SetTests or AppendTests. GetRequirement picks what must be ready before the
 * action runs, depending on whether a document is in the context.
 */
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.dotCover.EntryPoints.Legacy.UnitTesting;
using JetBrains.dotCover.EntryPoints.Legacy.UnitTesting.Model.ContinuousTesting.Controller;
using JetBrains.MelbeTra.Feature.Services.Actions;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Session;

namespace JetBrains.dotCover.EntryPoints.Common.ContinuousTesting.Actions
{
    public abstract class DotCoverTestsToContinuousTestingActionBase : IExecutableAction
    {
        /// <summary>
        /// Set replaces the controller's tests and Add appends to them.
        /// </summary>
        protected enum SessionAction
        {
            Set,
            Add
        }

        protected abstract SessionAction Action { get; }

        protected abstract UnitTestElements GetUnitTestElements(JetBrains.Application.DataContext.IDataContext context);

        public IActionRequirement GetRequirement(JetBrains.Application.DataContext.IDataContext dataContext)
        {
            // With a document in the context, only the current PSI file is required. Otherwise all
            // documents must be committed.
            return dataContext.GetData(JetBrains.DocumentModel.DataContext.DocumentModelDataConstants.DOCUMENT) != null
                ? CurrentPsiFileRequirement.FromDataContext(dataContext)
                : CommitAllDocumentsRequirement.TryGetInstance(dataContext);
        }

        public bool Update(JetBrains.Application.DataContext.IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
        {
            // The session and elements found here are thrown away; only the result of the check
            // decides whether the action is enabled.
            return IsValid(context, out var session, out var elements);
        }

        public void Execute(JetBrains.Application.DataContext.IDataContext context, DelegateExecute nextExecute)
        {
            // The context is checked again because it may have changed since Update ran.
            if (!IsValid(context, out var session, out var elements))
                return;

            // A missing controller makes Execute do nothing, even though Update may have shown the
            // action as enabled.
            var controller = context.TryGetContinuousTestingController();
            if (controller == null)
                return;

            switch (Action)
            {
                case SessionAction.Set:
                    // Both branches pass false as the third argument.
                    controller.SetTests(session, elements, false);
                    break;
                case SessionAction.Add:
                    controller.AppendTests(session, elements, false);
                    break;
            }
        }

        private bool IsValid(JetBrains.Application.DataContext.IDataContext context, out IUnitTestSession session, out UnitTestElements testElements)
        {
            // A null session does not fail the check, so Execute can pass a null session to the
            // controller when elements exist.
            session = context.TryGetSessionFromContextSession();
            testElements = GetUnitTestElements(context);

            // Rejects a context whose session is already a continuous testing session, whatever
            // elements are selected.
            if (session != null && session.IsContinuousTestingSession())
                return false;

            return testElements != null;
        }
    }
}
