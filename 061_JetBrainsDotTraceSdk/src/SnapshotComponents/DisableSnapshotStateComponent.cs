/*
 * Replaces the snapshot state accessor factory with one whose accessor keeps nothing persistent,
 * so every entry lives only in memory. GetAccessor ignores the mount path and returns one shared
 * accessor instance. Each Get...Entry call still builds a new ValueEntry, so a value written
 * through one entry cannot be read back through another entry obtained for the same lambda. The
 * lambdas and serializer settings passed in are never examined.
 */
using System;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components;
using JetBrains.Application.Settings.Implementation;
using JetBrains.Common.Util;
using JetBrains.DotTrace.Features.SavedState;
using JetBrains.DotTrace.Features.Settings;
using JetBrains.DotTrace.Features.SnapshotDalComponents.Local;
using JetBrains.DotTrace.DataStructures.Snapshot;


namespace JetBrains.DotTrace.Sdk.SnapshotComponents
{
  [ZoneMarker(typeof(IDotTraceSdkInternalZone))]
  [SnapshotComponent]
  public class DisableSnapshotStateComponent : ISnapshotStateAccessorFactory, IHideImplementation<SnapshotStateAccessorFactory>
  {
    private class SnapshotStateAccessor : ISnapshotStateAccessor
    {
      public static readonly ISnapshotStateAccessor Instance = new SnapshotStateAccessor();

      /// <summary>
      /// Non-indexed entries are created with int as the index type, which goes unused through
      /// IValueEntry.
      /// </summary>
      public IValueEntry<T> GetJsonValueEntry<T>(System.Linq.Expressions.Expression<Func<SnapshotState, string>> lambda, Newtonsoft.Json.JsonSerializerSettings settings = null) => new ValueEntry<int, T>();

      public IValueEntry<T> GetValueEntry<T>(System.Linq.Expressions.Expression<Func<SnapshotState, T>> lambda) => new ValueEntry<int, T>();

      public IIndexedValueEntry<TIndex, T> GetIndexedValueEntry<TIndex, T>(System.Linq.Expressions.Expression<Func<SnapshotState, JetBrains.Application.Settings.IIndexedEntry<TIndex, T>>> lambda) => new ValueEntry<TIndex, T>();
      public IIndexedValueEntry<TIndex, T> GetIndexedJsonValueEntry<TIndex, T>(System.Linq.Expressions.Expression<Func<SnapshotState, JetBrains.Application.Settings.IIndexedEntry<TIndex, string>>> lambda, Newtonsoft.Json.JsonSerializerSettings settings = null) => new ValueEntry<TIndex, T>();

      /// <summary>
      /// Holds one unindexed value in myValue and indexed values in myValues, and the two stores
      /// are independent, so Write(value) does not affect Read(index).
      /// </summary>
      private class ValueEntry<TIndex, T> : IValueEntry<T>, IIndexedValueEntry<TIndex, T>
      {
        private readonly System.Collections.Generic.Dictionary<TIndex, T> myValues = new System.Collections.Generic.Dictionary<TIndex, T>();
        private Maybe<T> myValue;

        public Maybe<T> Read()
        {
          return myValue;
        }

        public void Write(T value)
        {
          myValue = value;
        }

        public void ResetValue()
        {
          myValue = Maybe<T>.Nothing;
        }

        public Maybe<T> Read(TIndex index)
        {
          // A missing index yields Nothing, and a stored value is converted implicitly to
          // Maybe<T>.
          return myValues.TryGetValue(index, out var value) ? value : Maybe<T>.Nothing;
        }

        public void Write(TIndex index, T value)
        {
          myValues[index] = value;
        }

        public void ResetValue(TIndex index)
        {
          myValues.Remove(index);
        }
      }

    }

    public ISnapshotStateAccessor GetAccessor(SettingsStorageMountPoint.MountPath mountPath = null)
    {
      return SnapshotStateAccessor.Instance;
    }
  }
}
