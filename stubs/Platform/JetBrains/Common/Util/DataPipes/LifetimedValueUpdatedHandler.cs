// Stand-in for the vendor platform's data pipes: a handler of each value, with a lifetime that lasts
// until the next value comes.
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  public delegate void LifetimedValueUpdatedHandler<in T>(T value, Lifetime valueLifetime);
}
