// Stand-in for the profilers' home user interface: the host that a profile item profiles on.
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Host;

namespace JetBrains.Profiler.Home.Presentation.Interface.Services
{
  public interface IHostProvider
  {
    IDataProvider<IHost> Provider { get; }
  }
}
