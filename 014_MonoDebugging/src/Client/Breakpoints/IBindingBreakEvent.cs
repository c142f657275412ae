using JetBrains.Annotations;

namespace Mono.Debugging.Client.Breakpoints
{
  /// <summary>A break event bound in the debuggee: a breakpoint set in a method of a module, or an exception request.</summary>
  public interface IBindingBreakEvent<TModule>
  {
    /// <summary>The runtime's breakpoint the binding set; a hit of it is a hit of the break event.</summary>
    [NotNull] IDebuggerBreakEvent DebuggerBreakEvent { get; }

    /// <summary>Whether the binding is in the debugger's own code (decompiled sources), not in the user's.</summary>
    bool IsInternalBreakEvent { get; }

    bool Equals([NotNull] IBindingBreakEvent<TModule> bindingBreakEvent);

    /// <summary>Whether the binding is in the module.</summary>
    bool ModuleEquals([NotNull] TModule module);
  }
}
