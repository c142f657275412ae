// Stand-in for the vendor platform's ISettingsSchema: the settings keys and entries that the key
// classes declare.
using System.Linq.Expressions;

namespace JetBrains.Application.Settings
{
  public interface ISettingsSchema
  {
    SettingsKey GetKey<TKey>();
    SettingsIndexedKey GetIndexedKey<TKey>();
    SettingsScalarEntry GetScalarEntry(LambdaExpression entry);
    SettingsScalarEntry GetScalarEntry<TKey, TEntry>(System.Linq.Expressions.Expression<System.Func<TKey, TEntry>> entry);
  }
}
