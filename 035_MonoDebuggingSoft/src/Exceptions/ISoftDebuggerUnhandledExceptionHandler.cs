using Mono.Debugger.Soft;

#nullable enable
namespace Mono.Debugging.Soft.Exceptions
{
  /// <summary>Decides, for an exception the debuggee does not handle, whether the debugger lets it go on.</summary>
  public interface ISoftDebuggerUnhandledExceptionHandler
  {
    bool ShouldContinueOnException(ObjectMirror exception);
  }
}
