// Stand-in for the vendor platform's binding of the settings store to a range for a lifetime: the
// stand-in store reads its current values at each read, so the bound store is live.
using System;
using System.Linq.Expressions;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Settings
{
  public static class SettingsStoreLiveEx
  {
    public static IContextBoundSettingsStoreLive BindToContextLive(this ISettingsStore store, Lifetime lifetime, ContextRange range) =>
      new Live(store.BindToContextTransient(range));

    private sealed class Live : IContextBoundSettingsStoreLive
    {
      private readonly IContextBoundSettingsStore myStore;
      public Live(IContextBoundSettingsStore store) { myStore = store; }
      public SettingsSchema Schema => myStore.Schema;
      public TValue GetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry) => myStore.GetValue(entry);
      public void SetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry, TValue value) => myStore.SetValue(entry, value);
      public void SetBinding<T>(Lifetime lifetime, SettingsScalarEntry entry, IProperty<T> property) => myStore.SetBinding(lifetime, entry, property);
    }
  }
}
