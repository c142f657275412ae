using System;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.Values
{
  /// <summary>
  /// The value a cached reference read last: it is kept until reset, or until it is no longer
  /// valid in the debuggee, and read again without the cache then.
  /// </summary>
  public sealed class FetchedCachedValue<TValue>
  {
    private readonly Func<IValueFetchOptions, TValue> myFetch;
    private readonly Func<TValue, bool> myIsValid;
    private readonly object myLock = new();
    private bool myHasValue;
    private TValue myValue;

    public FetchedCachedValue([NotNull] Func<IValueFetchOptions, TValue> fetch, [NotNull] Func<TValue, bool> isValid)
    {
      myFetch = fetch;
      myIsValid = isValid;
    }

    public TValue Get([NotNull] IValueFetchOptions options)
    {
      lock (myLock)
      {
        if (myHasValue && myIsValid(myValue))
          return myValue;
        myValue = myFetch(options);
        myHasValue = true;
        return myValue;
      }
    }

    public void Reset()
    {
      lock (myLock)
      {
        myHasValue = false;
        myValue = default;
      }
    }
  }

  public static class FetchedCachedValueEx
  {
    /// <summary>A cache of the reference's value, read through <see cref="ICachedValueReference{TValue}.GetValueNoCache"/>.</summary>
    [NotNull]
    public static FetchedCachedValue<TValue> CreateCachedValue<TValue>([NotNull] this ICachedValueReference<TValue> reference,
      [NotNull] Func<TValue, bool> isValid) =>
      new(reference.GetValueNoCache, isValid);
  }
}
