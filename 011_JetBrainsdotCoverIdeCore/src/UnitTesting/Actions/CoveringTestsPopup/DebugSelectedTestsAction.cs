/*
 * Defines the popup's Debug Selected Tests action. The concrete class adds only its action
 * attribute, and the abstract base supplies the "Debug" host provider.
 */
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Actions.CoveringTestsPopup
{
    [Action("CoveringTestsPopup.DebugSelected", "Debug Selected Tests",
        Icon = typeof(CommonThemedIcons.Debug))]
    public class DebugSelectedTestsAction : DebugSelectedTestsActionBase
    {
    }

    /// <summary>
    /// The selected-tests element lookup is inherited, so a subclass only needs an action attribute
    /// to reuse the "Debug" provider with selected tests.
    /// </summary>
    public abstract class DebugSelectedTestsActionBase : RunSelectedTestsActionBase
    {
        protected override IHostProviderDescriptor GetHostProviderDescriptor()
        {
            return UnitTestHost.Instance.GetProviderDescriptor("Debug");
        }
    }
}
