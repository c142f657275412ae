// Stand-in for the vendor platform's FusUiSmoothnessToolkitProperties: the UI smoothness
// watchdog's settings as properties bound to the settings store.
using System;
using System.Linq.Expressions;
using JetBrains.Application.Diagnostics;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.UsageStatistics.Diagnostics
{
  public abstract class FusUiSmoothnessToolkitProperties : IUiSmoothnessToolkitProperties
  {
    private readonly Lifetime myLifetime;
    private readonly ISettingsStore mySettingsStore;
    private IProperty<bool> myIsEnabled;
    private IProperty<TimeSpan> myCollectDumpDelay;

    protected FusUiSmoothnessToolkitProperties(Lifetime lifetime, ISettingsStore settingsStore)
    {
      myLifetime = lifetime;
      mySettingsStore = settingsStore;
    }

    public IProperty<bool> IsEnabled => myIsEnabled ??= GetIsEnabledProperty();
    public IProperty<TimeSpan> CollectDumpDelay => myCollectDumpDelay ??= GetCollectDumpDelayProperty();

    protected abstract IProperty<TimeSpan> GetCollectDumpDelayProperty();
    protected abstract IProperty<bool> GetIsEnabledProperty();

    protected IProperty<TimeSpan> GetMillisecondsTimeoutProperty<TKey>(Expression<Func<TKey, int>> entry) =>
      GetBindProperty(entry).Select(myLifetime, "ToMillisecondsTimeSpan", x => TimeSpan.FromMilliseconds(x));

    protected IProperty<TValue> GetBindProperty<TKey, TValue>(Expression<Func<TKey, TValue>> entry)
    {
      var property = new Property<TValue>(myLifetime, entry.ToString());
      var store = mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide);
      store.SetBinding(myLifetime, store.Schema.GetScalarEntry(entry), property);
      return property;
    }
  }
}
