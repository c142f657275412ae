// Stand-in for the vendor platform's IDebuggerFacade: starts processes under the IDE's debugger (for tests: through the unit-test debug host).

namespace JetBrains.MelbeTra.Feature.Services.DebuggerFacade
{
  public interface IDebuggerFacade
  {
  }
}
