/*
 * Adapts the shared structural navigation manager by deciding, per text control, whether the
 * feature is turned off. The constructor passes the usual services to the base and keeps the
 * project file type services. IsDisabled later passes those services, with the text control, to
 * the support policy.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.ActivityTrackingNew;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.FileTypes;
using JetBrains.MelbeTra.Feature.Services.StructuralNavigation;
using JetBrains.TextControl;

namespace JetBrains.Rider.Backend.Features.StructuralNavigation{
[ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class RiderStructuralNavigationManager : StructuralNavigationManager
  {
    /// <summary>
    /// Kept only so that IsDisabled can ask the support policy about the file behind a text
    /// control.
    /// </summary>
    private readonly IProjectFileTypeServices myProjectFileTypeServices;
    
    public RiderStructuralNavigationManager(Lifetime lifetime, [NotNull] IShellLocks shellLocks,
      [NotNull] IActionManager actionManager, [NotNull] Application.ActivityTrackingNew.UsageStatistics usageStatistics,
      [NotNull] ITextControlManager textControlManager, [NotNull] StructuralNavigationUsagesCollector usagesCollector, IProjectFileTypeServices projectFileTypeServices)
      : base(lifetime, shellLocks, actionManager, usageStatistics, textControlManager, usagesCollector)
    {
      myProjectFileTypeServices = projectFileTypeServices;
    }

    public override bool IsDisabled(ITextControl textControl)
    {
      // Disabled exactly when the policy says structural navigation is not enabled for this
      // control's file.
      return !StructuralNavigationSupportPolicyEx.IsStructuralNavigationEnabled(myProjectFileTypeServices, textControl);
    }
  }
}
