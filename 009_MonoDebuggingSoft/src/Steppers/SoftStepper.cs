using JetBrains.Annotations;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Threads;

namespace Mono.Debugging.Soft.Steppers
{
  /// <summary>
  /// Steps the stopped thread by source lines: the virtual machine's step request runs the thread
  /// until it reaches another line (over calls, into them, or out of the method), staying in the
  /// user's assemblies when just my code names them.
  /// </summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftStepper
  {
    private readonly SoftDebuggerSession mySession;
    [CanBeNull] private StepEventRequest myRequest;

    public SoftStepper([NotNull] SoftDebuggerSession session) => mySession = session;

    public void StepOver([NotNull] IThread<ThreadMirror> thread) => Step(thread.Thread, StepDepth.Over);

    public void StepInto([NotNull] IThread<ThreadMirror> thread) => Step(thread.Thread, StepDepth.Into);

    public void StepOut([NotNull] IThread<ThreadMirror> thread) => Step(thread.Thread, StepDepth.Out);

    private void Step([NotNull] ThreadMirror thread, StepDepth depth)
    {
      var request = mySession.GetVirtualMachineOrThrow().CreateStepRequest(thread);
      request.Depth = depth;
      request.Size = StepSize.Line;
      if (mySession.AssemblyFilters != null)
        request.AssemblyFilter = mySession.AssemblyFilters;
      request.Enable();
      myRequest = request;
      mySession.Continue();
    }

    /// <summary>The step of the event has ended (its request is done with); whether it is this stepper's.</summary>
    public bool OnStepEvent([NotNull] StepEvent stepEvent)
    {
      if (myRequest == null || stepEvent.Request != myRequest)
        return false;
      myRequest.Disable();
      myRequest = null;
      return true;
    }
  }
}
