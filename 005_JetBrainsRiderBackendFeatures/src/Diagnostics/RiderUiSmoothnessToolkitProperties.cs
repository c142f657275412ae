/*
 * Supplies the UI smoothness toolkit's settings from the Rider primary-thread watchdog settings.
 * The dump-collection delay is exposed as a millisecond-timeout property and the enabled flag as a
 * bound boolean property.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components.ComponentProcessing;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.UsageStatistics.Diagnostics;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [ShellComponent(Instantiation.DemandAnyThreadUnsafe)]
  public class RiderUiSmoothnessToolkitProperties : FusUiSmoothnessToolkitProperties
  {
    public RiderUiSmoothnessToolkitProperties([NotNull] Lifetime lifetime, [NotNull] ISettingsStore settingsStore)
      : base(lifetime, settingsStore)
    {
    }

    protected override IProperty<TimeSpan> GetCollectDumpDelayProperty() =>
      GetMillisecondsTimeoutProperty<RiderPrimaryThreadWatchdogSettings>(key => key.CollectDumpDelay);

    protected override IProperty<bool> GetIsEnabledProperty()
    {
      // The cast makes the lambda an expression tree that names the settings entry, instead of a
      // compiled delegate.
      return GetBindProperty<RiderPrimaryThreadWatchdogSettings, bool>(
        (Expression<Func<RiderPrimaryThreadWatchdogSettings, bool>>) (s => s.IsUiSmoothnessToolkitEnabled));
    }
  }
}
