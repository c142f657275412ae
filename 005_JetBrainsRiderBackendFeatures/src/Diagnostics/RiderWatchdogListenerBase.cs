/*
 * Base class for watchdog listeners that read application-wide watchdog settings as live
 * properties. Each getter binds a new property to the settings entry picked by a lambda, for the
 * listener's lifetime. The timeout helpers turn integer settings into TimeSpan properties that
 * follow later changes.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application.Settings; 
using JetBrains.DataFlow; 
using JetBrains.Lifetimes; 
using JetBrains.Util; 
 
namespace JetBrains.Rider.Backend.Features.Diagnostics 
{ 
  public abstract class RiderWatchdogListenerBase 
  { 
    private readonly ISettingsStore mySettingsStore; 
    protected Lifetime Lifetime { get; } 
 
    public RiderWatchdogListenerBase(Lifetime lifetime, ISettingsStore settingsStore) 
    { 
      Lifetime = lifetime; 
      mySettingsStore = settingsStore; 
    } 
 
    protected IProperty<TimeSpan> GetMillisecondsTimeoutProperty([NotNull] Expression<Func<RiderPrimaryThreadWatchdogSettings, int>> lambdaexpression)
    {
      // For example, a stored 500 becomes 0.5 seconds. The derived property lives as long as
      // Lifetime.
      return GetBindProperty(lambdaexpression).Select(Lifetime,
        "ToMillisecondsTimeSpan", x => TimeSpan.FromMilliseconds(x));
    }
 
    protected IProperty<TimeSpan> GetSecondsTimeoutProperty([NotNull] Expression<Func<RiderPrimaryThreadWatchdogSettings, int>> lambdaexpression) 
    { 
      return GetBindProperty(lambdaexpression).Select(Lifetime, "ToSecondsTimeSpan", 
        x => TimeSpan.FromSeconds(x)); 
    } 
 
    /// <summary>
    /// Binding goes through a transient application-wide context, so the property shows the global
    /// value. Each call creates a separate property and binding.
    /// </summary>
    protected Property<TEntryMemberType> GetBindProperty<TEntryMemberType>([NotNull] Expression<Func<RiderPrimaryThreadWatchdogSettings, TEntryMemberType>> lambdaexpression) 
    { 
      var property = new Property<TEntryMemberType>(Lifetime, "RiderWatchdogListenerBase");
      var bindStore = mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide);
      var scalarEntry = bindStore.Schema.GetScalarEntry(lambdaexpression); 
      bindStore.SetBinding(Lifetime, scalarEntry, (IProperty<TEntryMemberType>)property); 
      return property; 
    } 
  } 
} 
