using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Win32.Steppers
{
  /// <summary>The steppers of the debuggee's threads: each thread steps through a stepper of its own.</summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorStepper
  {
    private readonly object myLock = new();
    private readonly List<ICorDebugStepper> mySteppers = new();

    public CorStepper([NotNull] CorDebuggerSession session) => Session = session;

    [NotNull] public CorDebuggerSession Session { get; }

    /// <summary>A new stepper of the thread, kept until the steppers are deactivated.</summary>
    [NotNull]
    public ICorDebugStepper GetTempStepper([NotNull] ICorDebugThread thread)
    {
      var stepper = thread.CreateStepper();
      lock (myLock)
        mySteppers.Add(stepper);
      return stepper;
    }

    /// <summary>Ends every step in progress (the debuggee stopped for another reason).</summary>
    public void DeactivateAll()
    {
      List<ICorDebugStepper> steppers;
      lock (myLock)
      {
        steppers = new List<ICorDebugStepper>(mySteppers);
        mySteppers.Clear();
      }
      foreach (var stepper in steppers)
        if (stepper.IsActive(out var active) >= 0 && active)
          stepper.Deactivate();
    }
  }
}
