using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Win32.TypeSystem;
using TypeSystem;

namespace Mono.Debugging.Win32
{
  /// <summary>
  /// The core's reflection calls in the debuggee (loading assemblies, type objects) over the CLR
  /// session's known types.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorDebuggingHelper : DebuggingHelper<ICorValue>
  {
    public CorDebuggingHelper(CorTypeUniverse typeUniverse) : base(typeUniverse.KnownTypes)
    {
    }

    /// <summary>No helper assembly is loaded into a debuggee of the CLR debugging API.</summary>
    public override IReifiedType<ICorValue> GetHelperType(IStackFrame frame, IValueFetchOptions options) =>
      throw ValueErrors.ValueError("The debugger's helper type is not loaded in the debuggee");
  }
}
