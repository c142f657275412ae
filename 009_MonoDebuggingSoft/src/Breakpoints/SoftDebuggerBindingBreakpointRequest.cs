/*
 * Describes one bound breakpoint request in the soft debugger. It keeps the IL offset, method id
 * and module id the request was bound to, plus whether the break event is internal. Equality
 * against another bound event ignores the module and matches only exact runtime type, offset and
 * method id. Module matching is a separate check against a module mirror's id.
 */
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using Mono.Debugger.Soft;
using Mono.Debugging.Client.Breakpoints;

namespace Mono.Debugging.Soft.Breakpoints
{
  public abstract class SoftDebuggerBindingBreakpointRequest : SoftDebuggerBindingRequestBase
  {
    public override bool IsInternalBreakEvent { get; }

    public int Offset;

    public long MethodId;

    public long ModuleId;

    public SoftDebuggerBindingBreakpointRequest(Lifetime lifetime, [NotNull] EventRequest request, int offset, long methodId, long moduleId,
        [NotNull] SoftDebuggerSession session, bool isInternalBreakpoint)
      : base(lifetime, request, session)
    {
      Offset = offset;
      MethodId = methodId;
      ModuleId = moduleId;
      IsInternalBreakEvent = isInternalBreakpoint;
    }

    public override bool Equals(IBindingBreakEvent<ModuleMirror> bindingBreakEvent)
    {
      var other = bindingBreakEvent as SoftDebuggerBindingBreakpointRequest;
      return other is not null && bindingBreakEvent.GetType() == GetType() && Offset == other.Offset && MethodId == other.MethodId;
    }

    public override bool ModuleEquals(ModuleMirror module)
    {
      return ModuleId == module.Id;
    }
  }
}
