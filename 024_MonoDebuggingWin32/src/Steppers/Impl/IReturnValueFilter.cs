using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  /// <summary>Hides values that calls return from the ones a step shows (the session's components that hand one in).</summary>
  public interface IReturnValueFilter
  {
    bool IsHidden([NotNull] ICorDebugValue value);
  }
}
