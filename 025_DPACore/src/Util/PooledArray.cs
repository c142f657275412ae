/*
 * Reuses arrays through one pool per length, with requested lengths up to 512 rounded up so that
 * nearby sizes share a pool.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Util;
using JetBrains.Util.Collections;

namespace DPA.Core.Util
{
  public static class PooledArray<T>
  {
    private static readonly Dictionary<int, ObjectPool<T[]>> ourGlobalPool = new Dictionary<int, ObjectPool<T[]>>();

    [MustUseReturnValue]
    public static T[] GetInstance(int length)
    {
      if (length < 0)
        throw new ArgumentOutOfRangeException(nameof(length));

      // Zero length returns the shared empty instance, and lengths above 512 return a new array
      // that is never pooled. Return ignores both cases.
      if (length == 0)
        return EmptyArray<T>.Instance;
      
      if (length > 512)
        return new T[length];

      // Rounds up. For length 5: x = 4, then 6, then 7, and 7 + 1 = 8. The array handed out can be
      // longer than requested.
      length = HighestPowerOf2(length - 1);

      if (!ourGlobalPool.TryGetValue(length, out var pool))
      {
        var closuredLength = length;
        pool = new ObjectPool<T[]>(() => new T[closuredLength]);
        ourGlobalPool.Add(length, pool);
      }

      return pool.GetObject();
    }

    public static void Return(T[] array)
    {
      if (array.Length == 0)
        return;
      
      if (array.Length > 512)
        return;
      
      // The array's own length picks the pool, so the array must be one obtained from GetInstance.
      ourGlobalPool[array.Length].ReturnObject(array);
    }

    private static int HighestPowerOf2(int x)
    {
      x |= x >> 1;
      x |= x >> 2;
      x |= x >> 4;
      return x + 1;
    }
  }
}
