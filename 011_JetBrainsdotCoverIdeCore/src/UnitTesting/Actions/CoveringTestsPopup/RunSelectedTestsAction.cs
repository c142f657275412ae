/*
 * Defines the popup's Run Selected Tests action and an abstract base for selected-tests actions.
 * The base reads session and element pairs from the context's selected-tests entry and supplies
 * "Selected Tests" as text. The concrete class uses the "Process" host provider, and the Cover and
 * Debug actions derive from the same base.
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
    [Action("CoveringTestsPopup.RunSelected", "Run Selected Tests",
        Icon = typeof(UnitTestingThemedIcons.RunTest))]
    public class RunSelectedTestsAction : RunSelectedTestsActionBase
    {
        protected override IHostProviderDescriptor GetHostProviderDescriptor()
        {
            return UnitTestHost.Instance.GetProviderDescriptor("Process");
        }
    }

    public abstract class RunSelectedTestsActionBase : RunTestsActionBase
    {
        protected override IEnumerable<Pair<IUnitTestSession, UnitTestElements>> GetElementsToRun(IDataContext context)
        {
            // A null result, as when nothing is selected, makes Update return false and Execute
            // return early.
            return context.GetData(CoveringTestsPopupDataConstants.SELECTED_TESTS);
        }

        protected override string PresentationText => "Selected Tests";
    }
}
