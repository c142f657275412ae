// Stand-in for the vendor platform's IIndexedKey: one key of an indexed key class in a live settings
// file, read and written as a whole entry of that class.
using System;
using System.Linq.Expressions;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Settings
{
  public interface IIndexedKey<TKey> where TKey : class, new()
  {
    TKey GetEntry();
    void SetEntry(TKey entry);
    TIndex GetIndex<TIndex>();
    void Delete();
    /// <summary>A property bound to one entry of the key both ways while the lifetime lasts.</summary>
    IProperty<TValue> GetProperty<TValue>(Expression<Func<TKey, TValue>> entry, Lifetime lifetime);
  }
}
