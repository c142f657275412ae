// Stand-in for the vendor platform's StructuralNavigationManager: whether Tab in an editor selects
// the next code element (on until changed), and whether an editor has the navigation turned off;
// moving to the next element of the code's structure. The structure is the code model's, which is
// not here: there is no element to move to, so the fallback runs.
using System;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.StructuralNavigation
{
  public class StructuralNavigationManager
  {
    public StructuralNavigationManager(Lifetime lifetime, IShellLocks shellLocks, IActionManager actionManager, Application.ActivityTrackingNew.UsageStatistics usageStatistics,
      ITextControlManager textControlManager, StructuralNavigationUsagesCollector usagesCollector)
    {
    }

    public IProperty<bool> IsSelectedByTabNavigationLive { get; } = new Property<bool>("StructuralNavigationManager.IsSelectedByTabNavigationLive", true);

    public virtual bool IsDisabled(ITextControl textControl) => false;

    public void MoveToNext(ITextControl textControl, ISolution solution, Action fallbackAction) => fallbackAction();
  }
}
