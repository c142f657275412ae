/*
 * Defines the popup's Run All Tests action and an abstract base for all-tests actions. The base
 * reads session and element pairs from the data context's all-tests entry. It also supplies the
 * "All Tests" text, and the concrete class picks the "Process" host provider.
 */
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Resources;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.Util;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Actions.CoveringTestsPopup
{
    [Action("CoveringTestsPopup.RunAll", "Run All Tests",
        Icon = typeof(UnitTestingThemedIcons.RunAll))]
    public class RunAllTestsAction : RunAllTestsActionBase
    {
        protected override IHostProviderDescriptor GetHostProviderDescriptor()
        {
            return UnitTestHost.Instance.GetProviderDescriptor("Process");
        }
    }

    public abstract class RunAllTestsActionBase : RunTestsActionBase
    {
        protected override IEnumerable<Pair<IUnitTestSession, UnitTestElements>> GetElementsToRun(IDataContext context)
        {
            // This may return null when the context has no all-tests data, and RunTestsActionBase
            // then disables the action or does nothing.
            return context.GetData(CoveringTestsPopupDataConstants.All_TESTS);
        }

        /// <summary>
        /// This text is put into the host provider's Format string, so one base serves both the Run
        /// and Cover variants.
        /// </summary>
        protected override string PresentationText => "All Tests";
    }
}
