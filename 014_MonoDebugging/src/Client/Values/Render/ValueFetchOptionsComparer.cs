/*
 * Compares options by their six fetch settings only, so two presentation options that differ just
 * in display switches count as equal.
 */
using System;
using System.Collections.Generic;

namespace Mono.Debugging.Client.Values.Render
{
  /// <summary>Fetch options are equal when they allow the same calls in the debuggee with the same timeout and interpretation.</summary>
  public sealed class ValueFetchOptionsComparer : IEqualityComparer<IValueFetchOptions>
  {
    public static readonly ValueFetchOptionsComparer Instance = new();

    /// <summary>
    /// Two nulls are equal through ReferenceEquals, while a null and a non-null are never equal.
    /// </summary>
    public bool Equals(IValueFetchOptions x, IValueFetchOptions y) =>
      ReferenceEquals(x, y) || x != null && y != null &&
      x.AllowTargetInvoke == y.AllowTargetInvoke && x.FullInvokesAllowed == y.FullInvokesAllowed &&
      x.AllowInvokeWithCrossThreadDependency == y.AllowInvokeWithCrossThreadDependency && x.EvaluationTimeout == y.EvaluationTimeout &&
      x.TryInterpret == y.TryInterpret && x.InterpretAutoProperties == y.InterpretAutoProperties;

    /// <summary>
    /// Hashes the same six settings that Equals compares, so equal options always hash alike. obj
    /// is dereferenced, so it must not be null.
    /// </summary>
    public int GetHashCode(IValueFetchOptions obj) =>
      HashCode.Combine(obj.AllowTargetInvoke, obj.FullInvokesAllowed, obj.AllowInvokeWithCrossThreadDependency, obj.EvaluationTimeout, obj.TryInterpret, obj.InterpretAutoProperties);
  }
}
