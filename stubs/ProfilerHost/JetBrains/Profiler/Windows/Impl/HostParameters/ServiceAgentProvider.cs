// Stand-in for the profiler's service-agent provider: gives the system-tools service of this
// machine, run in this process for the lifetime given.
using JetBrains.Lifetimes;
using JetBrains.Profiler.Windows.Remotable.Proxy;

namespace JetBrains.Profiler.Windows.Impl.HostParameters
{
  public sealed class ServiceAgentProvider
  {
    private readonly Lifetime myLifetime;

    public ServiceAgentProvider(Lifetime lifetime) { myLifetime = lifetime; }

    public IServiceAgent<SysTools.SysTools> GetLocal(Lifetime lifetime, out bool startedByHost)
    {
      startedByHost = false;
      return new LocalAgent(new SysTools.SysTools());
    }

    private sealed class LocalAgent : IServiceAgent<SysTools.SysTools>
    {
      public LocalAgent(SysTools.SysTools service) { Service = service; }
      public SysTools.SysTools Service { get; }
    }
  }
}
