using JetBrains.Annotations;
using JetBrains.Lifetimes;
using Mono.Debugger.Soft;
using Mono.Debugging.Client.Breakpoints;

namespace Mono.Debugging.Soft.Breakpoints
{
  /// <summary>
  /// A break event bound in the virtual machine by one event request (a breakpoint or an exception
  /// request): the request is enabled while the binding lives and disabled when its lifetime ends.
  /// </summary>
  public abstract class SoftDebuggerBindingRequestBase : IBindingBreakEvent<ModuleMirror>
  {
    private IDebuggerBreakEvent myDebuggerBreakEvent;

    protected SoftDebuggerBindingRequestBase(Lifetime lifetime, [NotNull] EventRequest request, [NotNull] SoftDebuggerSession session)
    {
      Request = request;
      Session = session;
      request.Enable();
      lifetime.OnTermination(DisableSafe);
    }

    [NotNull] public EventRequest Request { get; }

    [NotNull] protected SoftDebuggerSession Session { get; }

    /// <summary>A hit names the request: the hit's request equals it.</summary>
    public IDebuggerBreakEvent DebuggerBreakEvent => myDebuggerBreakEvent ??= new DebuggerBreakEvent<EventRequest>(Request, null);

    public abstract bool IsInternalBreakEvent { get; }

    public abstract bool Equals(IBindingBreakEvent<ModuleMirror> bindingBreakEvent);

    public abstract bool ModuleEquals(ModuleMirror module);

    /// <summary>The debuggee may be gone when the binding ends.</summary>
    private void DisableSafe()
    {
      try
      {
        Request.Disable();
      }
      catch (VMDisconnectedException)
      {
      }
      catch (ObjectCollectedException)
      {
      }
    }
  }

  public class SoftDebuggerBindingLineBreakpointRequest : SoftDebuggerBindingBreakpointRequest
  {
    public SoftDebuggerBindingLineBreakpointRequest(Lifetime lifetime, [NotNull] EventRequest request, int offset, long methodId, long moduleId,
      [NotNull] SoftDebuggerSession session, bool isInternalBreakpoint)
      : base(lifetime, request, offset, methodId, moduleId, session, isInternalBreakpoint)
    {
    }
  }

  /// <summary>A method breakpoint: a breakpoint at the method's entry.</summary>
  public class SoftDebuggerBindingMethodBreakpointRequest : SoftDebuggerBindingBreakpointRequest
  {
    public SoftDebuggerBindingMethodBreakpointRequest(Lifetime lifetime, [NotNull] EventRequest request, long methodId, long moduleId,
      [NotNull] SoftDebuggerSession session)
      : base(lifetime, request, 0, methodId, moduleId, session, true)
    {
    }
  }

  /// <summary>A catchpoint bound to the exception type by the virtual machine's exception request.</summary>
  public class SoftDebuggerBindingCatchpointRequest : SoftDebuggerBindingRequestBase
  {
    public SoftDebuggerBindingCatchpointRequest(Lifetime lifetime, [NotNull] EventRequest request, [NotNull] TypeMirror type, [NotNull] SoftDebuggerSession session)
      : base(lifetime, request, session)
    {
      Type = type;
    }

    [NotNull] public TypeMirror Type { get; }

    public override bool IsInternalBreakEvent => false;

    public override bool Equals(IBindingBreakEvent<ModuleMirror> bindingBreakEvent) =>
      bindingBreakEvent is SoftDebuggerBindingCatchpointRequest other && other.Type.Id == Type.Id;

    public override bool ModuleEquals(ModuleMirror module) => Type.Module.Id == module.Id;
  }

  /// <summary>
  /// Held while break events are bound: the virtual machine stays suspended, so that the types and
  /// methods that binding reads don't change under it, and is resumed after if it ran before.
  /// </summary>
  public sealed class SoftDebuggerModuleResolveContextCookie : IModuleResolveContextCookie
  {
    private readonly VirtualMachine myVirtualMachine;

    public SoftDebuggerModuleResolveContextCookie([NotNull] SoftDebuggerSession session)
    {
      myVirtualMachine = session.IsRunning ? session.VirtualMachine : null;
      myVirtualMachine?.Suspend();
    }

    public void Dispose() => myVirtualMachine?.Resume();
  }
}
