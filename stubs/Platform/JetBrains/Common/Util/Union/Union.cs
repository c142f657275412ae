// Stand-in for the vendor platform's Union: a value that is one of two types.
using System;

namespace JetBrains.Common.Util.Union
{
  public sealed class Union<T1, T2>
  {
    private readonly T1 myFirst;
    private readonly T2 mySecond;
    private readonly bool myIsFirst;

    public Union(T1 value)
    {
      myFirst = value;
      myIsFirst = true;
    }

    public Union(T2 value)
    {
      mySecond = value;
    }

    public TResult Match<TResult>(Func<T1, TResult> first, Func<T2, TResult> second) => myIsFirst ? first(myFirst) : second(mySecond);

    public override string ToString() => myIsFirst ? $"{myFirst}" : $"{mySecond}";
  }
}
