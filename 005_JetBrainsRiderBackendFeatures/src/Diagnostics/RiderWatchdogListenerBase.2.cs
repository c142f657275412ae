/*
 * Base for watchdog listeners that expose application-wide primary-thread watchdog settings as
 * live properties. GetBindProperty binds a new property to one scalar settings entry for the
 * listener's lifetime. The two timeout helpers map an integer entry to a TimeSpan in milliseconds
 * or in seconds.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  public abstract class RiderWatchdogListenerBase
  {
    protected Lifetime Lifetime { get; }
    private readonly ISettingsStore mySettingsStore;

    public RiderWatchdogListenerBase(Lifetime lifetime, ISettingsStore settingsStore)
    {
      Lifetime = lifetime;
      mySettingsStore = settingsStore;
    }

    /// <summary>
    /// Example: a stored 500 becomes a 500 ms TimeSpan, and the mapped property keeps following
    /// later setting changes while Lifetime lives.
    /// </summary>
    protected IProperty<TimeSpan> GetMillisecondsTimeoutProperty(
      [NotNull] Expression<Func<RiderPrimaryThreadWatchdogSettings, int>> lambdaexpression) =>
      GetBindProperty(lambdaexpression).Select(Lifetime, "ToMillisecondsTimeSpan", x => TimeSpan.FromMilliseconds(x));

    /// <summary>
    /// Same mapping as the milliseconds variant, but a stored 5 becomes a 5 s TimeSpan.
    /// </summary>
    protected IProperty<TimeSpan> GetSecondsTimeoutProperty(
      [NotNull] Expression<Func<RiderPrimaryThreadWatchdogSettings, int>> lambdaexpression) =>
      GetBindProperty(lambdaexpression).Select(Lifetime, "ToSecondsTimeSpan", x => TimeSpan.FromSeconds(x));

    /// <summary>
    /// Each call creates a fresh property and binding, so repeated calls for one entry give
    /// separate properties.
    /// </summary>
    protected Property<TEntryMemberType> GetBindProperty<TEntryMemberType>(
      [NotNull] Expression<Func<RiderPrimaryThreadWatchdogSettings, TEntryMemberType>> lambdaexpression)
    {
      var property = new Property<TEntryMemberType>(Lifetime, "RiderWatchdogListenerBase");

      // The context is application-wide, so solution-level settings layers do not affect these
      // values.
      var settingsContext = mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide);

      var rdSettingsScalarEntry =
        settingsContext.Schema.GetScalarEntry(lambdaexpression);

      // The binding keeps the property and the stored setting in sync until Lifetime ends.
      settingsContext.SetBinding(Lifetime, rdSettingsScalarEntry, property);
      return property;
    }
  }
}
