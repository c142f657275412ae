/*
 * Defines the popup's Cover All Tests action. It keeps the all-tests element lookup and text from
 * RunAllTestsActionBase and only changes the host provider.
 */
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.dotCover.Ide.Core.Resources;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Actions.CoveringTestsPopup
{
    [Action("CoveringTestsPopup.CoverAll", "Cover All Tests", Icon = typeof(UnitTestingCoverageThemedIcons.CoverAll))]
    public class CoverAllTestsAction : RunAllTestsActionBase
    {
        protected override IHostProviderDescriptor GetHostProviderDescriptor()
        {
            // The provider registered as "Cover" runs the tests, and its Format string shapes the
            // menu text.
            return UnitTestHost.Instance.GetProviderDescriptor("Cover");
        }
    }
}
