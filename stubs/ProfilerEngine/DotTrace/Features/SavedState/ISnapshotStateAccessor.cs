// Stand-in for the profiling engine's ISnapshotStateAccessor: the entries of a snapshot's saved
// view state.
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings;
using JetBrains.DotTrace.Features.Settings;
using Newtonsoft.Json;

namespace JetBrains.DotTrace.Features.SavedState
{
  public interface ISnapshotStateAccessor
  {
    IValueEntry<T> GetJsonValueEntry<T>(Expression<Func<SnapshotState, string>> lambda, JsonSerializerSettings settings = null);
    IValueEntry<T> GetValueEntry<T>(Expression<Func<SnapshotState, T>> lambda);
    IIndexedValueEntry<TIndex, T> GetIndexedValueEntry<TIndex, T>(Expression<Func<SnapshotState, IIndexedEntry<TIndex, T>>> lambda);
    IIndexedValueEntry<TIndex, T> GetIndexedJsonValueEntry<TIndex, T>(Expression<Func<SnapshotState, IIndexedEntry<TIndex, string>>> lambda, JsonSerializerSettings settings = null);
  }
}
