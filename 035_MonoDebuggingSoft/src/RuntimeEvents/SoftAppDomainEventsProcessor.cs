using JetBrains.Annotations;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Soft.RuntimeEvents
{
  /// <summary>The app domains the virtual machine reports created and unloaded join and leave the session's app domains.</summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftAppDomainEventsProcessor
  {
    [Injected] public SoftDebuggerSession Session { get; protected internal set; }

    public void HandleAppDomainCreateEvents([NotNull] AppDomainCreateEvent @event) => Session.AppDomainsManager.GetOrCreateAppDomainInfo(@event.Domain);

    /// <summary>The break events bound in the domain's modules lose those bindings.</summary>
    public void HandleAppDomainUnloadEvents([NotNull] AppDomainUnloadEvent @event)
    {
      var domain = Session.AppDomainsManager.TryGetAppDomainInfo(@event.Domain);
      if (domain == null)
        return;
      foreach (var assembly in domain.GetAllAssemblies())
      foreach (var module in assembly.GetAllModules())
        Session.BreakpointsManager.OnModuleUnloaded(module.Module);
      Session.AppDomainsManager.RemoveAppDomainInfo(@event.Domain);
    }
  }
}
