using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.Util;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Actions.CoveringTestsPopup
{
    public abstract class RunTestsActionBase : IExecutableAction
    {
        /// <summary>
        /// The result is true only if the action is available, the provider reports Available, and
        /// the context yields a non-empty list of pairs whose sessions are all idle. The action is
        /// hidden only when IsAvailable fails. The text is set before the provider check, so a
        /// disabled action still shows its provider-specific label.
        /// </summary>
        public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
        {
            if (!IsAvailable(context))
            {
                presentation.Visible = false;
                return false;
            }

            var hostProviderDescriptor = GetHostProviderDescriptor();
            // PresentationText is passed as the argument to the descriptor's Format string, and a
            // null or empty text keeps the existing label.
            if (!string.IsNullOrEmpty(PresentationText))
                presentation.Text = StringEx.FormatEx(hostProviderDescriptor.Format, PresentationText);

            if (hostProviderDescriptor.Provider.GetAvailability() != HostProviderAvailability.Available)
                return false;

            var pairs = GetElementsToRun(context);
            if (pairs == null) return false;
            var elements = pairs.AsList();
            // An empty list gives false, and a single busy session disables the action for every
            // session in the list.
            return !elements.IsEmpty() && elements.All(e => e.First.IsIdle.Value);
        }

        /// <summary>
        /// Repeats the checks from Update instead of trusting its result. It returns silently if
        /// any session is busy or the provider is unavailable. The DoBeforeRun hook runs last, only
        /// after every check has passed.
        /// </summary>
        public void Execute(IDataContext context, DelegateExecute nextExecute)
        {
            if (!IsAvailable(context)) return;
            var pairs = GetElementsToRun(context);
            if (pairs == null) return;
            var elements = pairs.AsList();
            if (elements.Any(e => !e.First.IsIdle.Value)) return;

            var hostProviderDescriptor = GetHostProviderDescriptor();
            if (hostProviderDescriptor.Provider.GetAvailability() != HostProviderAvailability.Available)
                return;

            if (!DoBeforeRun(context))
                return;

            var unitTestingFacade = context.GetComponent<IUnitTestingFacade>();
            foreach (var (key, value) in elements)
            {
                // Each session is checked again inside the loop, so one whose lifetime has ended
                // is skipped without stopping runs in the other sessions.
                if (key.Lifetime.IsNotAlive || !key.IsIdle.Value) continue;

                // The run uses the chosen provider in the pair's own session and passes false so
                // that no window opens.
                unitTestingFacade.Run(value)
                    .Using(hostProviderDescriptor.Provider)
                    .AndOpenWindow(false)
                    .In.Session(key);
            }
        }

        protected abstract IEnumerable<Pair<IUnitTestSession, UnitTestElements>> GetElementsToRun(IDataContext context);

        protected abstract IHostProviderDescriptor GetHostProviderDescriptor();

        /// <summary>
        /// A hook that subclasses can override to hide the action; by default it always returns
        /// true.
        /// </summary>
        protected virtual bool IsAvailable(IDataContext context)
        {
            return true;
        }

        /// <summary>
        /// A hook that subclasses can override to cancel a run at the last moment; returning false
        /// stops Execute before any session runs.
        /// </summary>
        protected virtual bool DoBeforeRun(IDataContext context)
        {
            return true;
        }

        protected virtual string PresentationText => null;
    }
}
