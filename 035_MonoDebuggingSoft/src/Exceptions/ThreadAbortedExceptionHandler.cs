/*
 * Tells the soft debugger to continue past an unhandled exception only when its type's full name
 * is System.Threading.ThreadAbortException.
 */
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;

#nullable enable
namespace Mono.Debugging.Soft.Exceptions
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class ThreadAbortedExceptionHandler : ISoftDebuggerUnhandledExceptionHandler
  {
    public bool ShouldContinueOnException(ObjectMirror exception) =>
      exception.Type.FullName == "System.Threading.ThreadAbortException";
  }
}
