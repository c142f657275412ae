// Stand-in for the DI library BeatyBit.Armature: one registered way to get an object, once or each time.
using System;

namespace BeatyBit.Armature.Core
{
  internal sealed class Registration
  {
    private readonly Func<Builder, object> myFactory;
    private readonly object myLock = new object();
    private bool myIsSingleton;
    private bool myHasValue;
    private object myValue;

    public Registration(Func<Builder, object> factory) => myFactory = factory;

    public void MakeSingleton() => myIsSingleton = true;

    /// <summary>Forgets the singleton's instance, so that the next build creates it anew.</summary>
    public void Release()
    {
      lock (myLock)
      {
        myHasValue = false;
        myValue = null;
      }
    }

    public object Get(Builder builder)
    {
      if (!myIsSingleton)
        return myFactory(builder);
      lock (myLock)
      {
        if (!myHasValue)
        {
          myValue = myFactory(builder);
          myHasValue = true;
        }
        return myValue;
      }
    }
  }
}
