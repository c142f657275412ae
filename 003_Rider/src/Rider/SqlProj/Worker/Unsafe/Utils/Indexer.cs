/*
 * Holds an optional compiled getter and setter for an indexer on an object whose type is known
 * only at run time. Either delegate may be null when the indexer lacks that accessor.
 */
using System;

namespace Rider.SqlProj.Worker.Unsafe.Utils;

public class Indexer<TIn, TOut>
{
  private readonly Action<object, TIn, TOut>? mySet;
  private readonly Func<object, TIn, TOut>? myGet;

  public Indexer(Func<object, TIn, TOut>? get, Action<object, TIn, TOut>? set)
  {
    myGet = get;
    mySet = set;
  }

  /// <summary>
  /// Throws a plain Exception when no getter was supplied; otherwise it passes the instance and key
  /// straight to the delegate.
  /// </summary>
  public TOut Get(object instance, TIn key)
  {
    if(myGet == null)
      throw new Exception("Attempt to call get method on a property, but it does not exist");
    return myGet(instance, key);
  }

  public void Set(object instance, TIn key, TOut value)
  {
    // A missing setter throws here, before the instance or value is touched.
    if(mySet == null)
      throw new Exception("Attempt to call set method on a property, but it does not exist");
    mySet(instance, key, value);
  }
}
