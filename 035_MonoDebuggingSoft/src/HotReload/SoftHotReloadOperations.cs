/*
 * Hook called with the hot reload id after the agent starts; here it does nothing.
 */
using Mono.Debugging.Autofac;

#nullable enable
namespace Mono.Debugging.Soft.HotReload
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]

  public class SoftHotReloadOperations
  {
    public virtual void OnStart(int id)
    {
    }
  }
}
