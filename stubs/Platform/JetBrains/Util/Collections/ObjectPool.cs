// Stand-in for the vendor platform's ObjectPool: hands out returned objects again before it creates new ones.
using System;
using System.Collections.Concurrent;

namespace JetBrains.Util.Collections
{
  public class ObjectPool<T>
  {
    private readonly Func<T> myFactory;
    private readonly ConcurrentBag<T> myObjects = new ConcurrentBag<T>();

    public ObjectPool(Func<T> factory) => myFactory = factory;

    public T GetObject() => myObjects.TryTake(out var value) ? value : myFactory();

    public void ReturnObject(T value) => myObjects.Add(value);
  }
}
