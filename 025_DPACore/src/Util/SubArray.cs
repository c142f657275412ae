/*
 * Pairs an array with a logical length that may be shorter than the array, and can copy itself
 * into a pooled array and later hand that array back.
 */
using System;
using JetBrains.Annotations;

namespace DPA.Core.Util
{
  /// <summary>
  /// Simple wrapper around array + int count
  /// </summary>
  public readonly struct SubArray<T>
  {
    private readonly T[] myArray;

    public int Length { get; }

    public SubArray(T[] array, int length)
    {
      myArray = array;
      Length = length;
    }
    
    public T this[int index]
    {
      // Bounds are checked against the underlying array, not against Length.
      get => myArray[index];
      set => myArray[index] = value;
    }

    public SubArray<T> AllocatePooledCopy()
    {
      var poolArray = PooledArray<T>.GetInstance(this.Length);
      // Copies only the first Length elements. The pooled array may be longer, and its remaining
      // slots are left as they came from the pool.
      Array.Copy(myArray, poolArray, this.Length);
      return new SubArray<T>(poolArray, this.Length);
    }

    public void Return()
    {
      // Intended for instances made by AllocatePooledCopy, since the pool is chosen by the array's
      // length.
      PooledArray<T>.Return(myArray);
    }
  }
}
