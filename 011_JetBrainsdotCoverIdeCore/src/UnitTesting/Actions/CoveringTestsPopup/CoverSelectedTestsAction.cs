/*
 * Defines the popup's Cover Selected Tests action. It reuses the selected-tests lookup and text
 * from RunSelectedTestsActionBase but runs them through the provider registered as "Cover".
 */
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.dotCover.Ide.Core.Resources;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Actions.CoveringTestsPopup
{
    [Action("CoveringTestsPopup.CoverSelected", "Cover Selected Tests", 
        Icon = typeof(UnitTestingCoverageThemedIcons.Cover))]
    public class CoverSelectedTestsAction : RunSelectedTestsActionBase
    {
        protected override IHostProviderDescriptor GetHostProviderDescriptor()
        {
            return UnitTestHost.Instance.GetProviderDescriptor("Cover");
        }
    }
}
