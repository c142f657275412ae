// Stand-in for the vendor platform's IContextBoundSettingsStore: reads and writes settings entries,
// named by a lambda over their key class, such as (VcxFilterSettings s) => s.UseFilters.
using System;
using System.Linq.Expressions;

namespace JetBrains.Application.Settings
{
  public interface IContextBoundSettingsStore
  {
    TValue GetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry);
    void SetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry, TValue value);
  }
}
