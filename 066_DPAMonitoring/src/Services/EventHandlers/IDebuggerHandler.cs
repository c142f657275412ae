using DPA.Core.Model;
using JetBrains.Collections.Viewable;

namespace DPA.Monitoring.Services.EventHandlers
{
  /// <summary>Whether the debugger holds the process now, and how long it held it between two ticks.</summary>
  public interface IDebuggerHandler
  {
    IReadonlyProperty<bool> IsFrozen { get; }
    ulong InBreakTime(ulong from, ulong to);
  }

  /// <summary>Finds the method that declared an async state machine's method.</summary>
  public interface IAsyncResolver
  {
    void Process(int methodIndex, Method method);
    MethodNameParts Process(int methodIndex, MethodNameParts methodNameParts);
  }
}
