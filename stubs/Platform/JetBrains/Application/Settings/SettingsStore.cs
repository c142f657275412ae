// Stand-in for the vendor platform's settings store: keeps the values written to it for each
// range, key class and entry; an entry never written reads as the default of its SettingsEntry.
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;

namespace JetBrains.Application.Settings
{
  [ShellComponent]
  public class SettingsStore : ISettingsStore
  {
    private readonly ConcurrentDictionary<(ContextRange, MemberInfo), object> myValues = new ConcurrentDictionary<(ContextRange, MemberInfo), object>();

    public IContextBoundSettingsStore BindToContextTransient(ContextRange range) => new Bound(this, range);

    private static MemberInfo Entry(LambdaExpression entry) =>
      entry.Body is MemberExpression member && member.Member.IsDefined(typeof(SettingsEntryAttribute), false)
        ? member.Member
        : throw new ArgumentException($"'{entry}' does not name a settings entry");

    private sealed class Bound : IContextBoundSettingsStore
    {
      private readonly SettingsStore myStore;
      private readonly ContextRange myRange;

      public Bound(SettingsStore store, ContextRange range)
      {
        myStore = store;
        myRange = range;
      }

      public TValue GetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry)
      {
        var member = Entry(entry);
        if (myStore.myValues.TryGetValue((myRange, member), out var value)) return (TValue)value;
        var defaultValue = member.GetCustomAttribute<SettingsEntryAttribute>().DefaultValue;
        return defaultValue == null ? default : (TValue)Convert.ChangeType(defaultValue, typeof(TValue));
      }

      public void SetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry, TValue value) => myStore.myValues[(myRange, Entry(entry))] = value;
    }
  }
}
