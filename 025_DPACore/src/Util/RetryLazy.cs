/*
 * Lazily creates a value and, on later reads, keeps retrying the factory for as long as it returns
 * null.
 */
using System;

namespace DPA.Core.Util
{
  public class RetryLazy<T>
  {
    private readonly object myLockObject = new object();
    private Func<T> myFactory;
    private T myCachedValue;

    public RetryLazy(Func<T> factory)
    {
      myFactory = factory;
    }

    public T Value
    {
      get
      {
        lock (myLockObject)
        {
          if(myCachedValue == null)
          {
            myCachedValue = myFactory();
            // Only a non-null result is cached, and the factory is then released. The lock lets
            // only one thread run the factory at a time.
            if (myCachedValue != null)
              myFactory = null;
          }
          return myCachedValue;
        }
      }
    }
  }
}
