// Stand-in for the vendor platform's DebuggerFacade (the IDE's debugger is not here: the unit-test debug host hands sessions to it over the protocol).
using JetBrains.Application;

namespace JetBrains.MelbeTra.Feature.Services.DebuggerFacade
{
  [ShellComponent]
  public class DebuggerFacade : IDebuggerFacade
  {
  }
}
