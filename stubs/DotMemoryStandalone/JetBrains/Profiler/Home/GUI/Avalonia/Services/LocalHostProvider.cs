// Stand-in for the profilers' home user interface: the provider of this machine's host.
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Interface.Services;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Windows.HostParameters;

namespace JetBrains.Profiler.Home.GUI.Avalonia.Services
{
  public class LocalHostProvider : IHostProvider
  {
    public LocalHostProvider(IHostManager hostManager) =>
      Provider = DataProviders.Create(HostUtil.CreateHost(new LocalHostParameters(), Lifetime.Eternal, hostManager));

    public IDataProvider<IHost> Provider { get; }
  }
}
