/*
 * Cor debugger binding of the generic thread node processor, adding no members of its own.
 */
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.TasksView.Processors;
using Mono.Debugging.Win32.Threads;

namespace Mono.Debugging.Win32.TasksView
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorThreadNodeProcessor : ThreadNodeProcessor<ICorThread> { }
}
