using System.Collections.Generic;
using DPA.Core.Util;

namespace DPA.Core.Storage.Impl.Util
{
  public static class HashCodeEx
  {
    /// <summary>The hash of an array's elements in order; 0 for null.</summary>
    public static int GetHashCode<T>(T[] array)
    {
      if (array == null) return 0;
      var hash = array.Length;
      foreach (var item in array)
        hash = HashEx.AddHash(hash, EqualityComparer<T>.Default.GetHashCode(item));
      return hash;
    }
  }
}
