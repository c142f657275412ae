/*
 * Serves as the snapshot state accessor factory in place of SnapshotStateAccessorFactory, whose
 * implementation it hides, and persists nothing. Every call to GetAccessor returns one shared
 * accessor. Each method of that accessor builds a new in-memory entry and ignores the lambda and
 * settings it is given, so a value written through one entry is not seen by a later lookup of the
 * same state.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Implementation;
using JetBrains.Common.Util;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.DotTrace.Features.SavedState;
using JetBrains.DotTrace.Features.SnapshotDalComponents.Local;
using JetBrains.DotTrace.Features.Settings;
using Newtonsoft.Json;

namespace JetBrains.DotTrace.Sdk.SnapshotComponents.InternalContainer
{
  [SnapshotComponent(Instantiation.DemandAnyThreadSafe)]
  public class DisableSnapshotStateComponent : ISnapshotStateAccessorFactory, IHideImplementation<SnapshotStateAccessorFactory>
  {
    /// <summary>
    /// The mount path is ignored, so every mount path gets the same accessor.
    /// </summary>
    public ISnapshotStateAccessor GetAccessor(SettingsStorageMountPoint.MountPath mountPath = null) => SnapshotStateAccessor.Instance;

    private class SnapshotStateAccessor : ISnapshotStateAccessor
    {
      /// <summary>
      /// The serializer settings go unused, and the entry stores T directly; the int index type has
      /// no effect on the non-indexed calls.
      /// </summary>
      public IValueEntry<T> GetJsonValueEntry<T>(Expression<Func<SnapshotState, string>> lambda, JsonSerializerSettings settings = null) =>
        new ValueEntry<int, T>();

      public IValueEntry<T> GetValueEntry<T>(Expression<Func<SnapshotState, T>> lambda) => new ValueEntry<int, T>();

      public IIndexedValueEntry<TIndex, T> GetIndexedValueEntry<TIndex, T>(
        Expression<Func<SnapshotState, IIndexedEntry<TIndex, T>>> lambda) =>
        new ValueEntry<TIndex, T>();

      public IIndexedValueEntry<TIndex, T> GetIndexedJsonValueEntry<TIndex, T>(
        Expression<Func<SnapshotState, IIndexedEntry<TIndex, string>>> lambda,
        JsonSerializerSettings settings = null) =>
        new ValueEntry<TIndex, T>();

      /// <summary>
      /// A singleton that holds no state itself, because each entry it creates owns its own values.
      /// </summary>
      public static readonly ISnapshotStateAccessor Instance = new SnapshotStateAccessor();

      /// <summary>
      /// Serves as both a plain entry and an indexed entry, but keeps the plain value apart from
      /// the per-index dictionary, so Write(value) is not seen by Read(index), and the reverse also
      /// holds.
      /// </summary>
      private class ValueEntry<TIndex, T> : IValueEntry<T>, IIndexedValueEntry<TIndex, T>
      {
        private Maybe<T> myValue;

        public Maybe<T> Read() => myValue;

        public void Write(T value) => myValue = value;

        public void ResetValue() => myValue = Maybe<T>.Nothing;

        /// <summary>
        /// Returns Nothing for an index that is not present. For example, after Write(3, x),
        /// Read(3) gives x and Read(4) gives Nothing. A null index throws, as with any Dictionary
        /// key.
        /// </summary>
        public Maybe<T> Read(TIndex index) => myValues.TryGetValue(index, out var value) ? value : Maybe<T>.Nothing;

        /// <summary>
        /// Writing an index that already exists overwrites its value instead of throwing.
        /// </summary>
        public void Write(TIndex index, T value) => myValues[index] = value;


        /// <summary>
        /// Dictionary.Remove returns false for an index that is not present, so resetting such an
        /// index has no effect.
        /// </summary>
        public void ResetValue(TIndex index) => myValues.Remove(index);

        private readonly Dictionary<TIndex, T> myValues = new Dictionary<TIndex, T>();
      }
    }
  }
}
