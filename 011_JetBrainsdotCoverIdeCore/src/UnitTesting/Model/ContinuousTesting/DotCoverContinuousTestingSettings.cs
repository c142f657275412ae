/*
 * Exposes the continuous testing setting for covering tests that have no coverage information as a
 * live property. The public constructor binds the settings store to the solution's smart context
 * range. It also picks the primary apartment for change notifications. It then hands both to the
 * private constructor, which creates the property bound to the component lifetime.
 */
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting
{
  [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
  public class DotCoverContinuousTestingSettings : IContinuousTestingSettings, IStartupActivity
  {
    public IProperty<bool> CoverTestsWithoutCoverageInfo { get; }

    public DotCoverContinuousTestingSettings(
      Lifetime lifetime,
      ISolution solution,
      ISettingsStore settingsStore,
      IThreading threading
    )
      : this(
        lifetime,
        settingsStore.BindToContextLive(lifetime, ContextRange.Smart(solution.ToDataContext())),
        ApartmentForNotifications.Primary(threading)
      )
    {
    }

    private DotCoverContinuousTestingSettings(Lifetime lifetime, IContextBoundSettingsStoreLive settingsStore,
      ApartmentForNotifications apartment) :
      base()
    {
      // The property follows changes in the settings store until the lifetime ends.
      CoverTestsWithoutCoverageInfo = settingsStore.GetValueProperty2(lifetime,
        ContinuousTestingSettings.CoverTestsWithoutCoverageInfoExpression, apartment);
    }
  }
}
