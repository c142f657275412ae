/*
 * Menu action that adds the unit test elements selected in the context session to continuous
 * testing, keeping the tests already there.
 */
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.dotCover.EntryPoints.Legacy.UnitTesting;
using JetBrains.dotCover.Resources;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;

namespace JetBrains.dotCover.EntryPoints.Common.ContinuousTesting.Actions
{
    [Action(typeof(Strings), "DotCoverAppendTestsToContinuousTestingContextActionText")]
    public class DotCoverAppendTestsToContinuousTestingContextAction : DotCoverTestsToContinuousTestingActionBase
    {
        /// <summary>
        /// With Add, the base class calls AppendTests on the controller instead of SetTests.
        /// </summary>
        protected override SessionAction Action => SessionAction.Add;

        protected override UnitTestElements GetUnitTestElements(JetBrains.Application.DataContext.IDataContext context)
        {
            // A null result here makes the base validity check fail, which disables the action.
            return context.TryGetSelectedUnitTestElementsFromContextSession();
        }
    }
}
