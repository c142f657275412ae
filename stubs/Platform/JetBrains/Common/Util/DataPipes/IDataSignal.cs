// Stand-in for the vendor platform's data pipes: IDataSignal, tells its subscribers each time it is raised.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  public interface IDataSignal
  {
    void Subscribe(Lifetime lifetime, Action handler);
  }
}
