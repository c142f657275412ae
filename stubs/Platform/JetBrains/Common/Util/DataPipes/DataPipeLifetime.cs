// Stand-in for the vendor platform's data pipes: DataPipeLifetime, the lifetime of the pipes that
// move values between threads.
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  public sealed class DataPipeLifetime
  {
    public DataPipeLifetime(Lifetime lifetime) { Lifetime = lifetime; }
    public Lifetime Lifetime { get; }
  }
}
