/*
 * Runs the test debuggee under a session that owns the event loop: a line breakpoint is added,
 * event processing is registered, and the session's queued tasks are pumped until the target stops
 * or exits. Each test checks what it can see at a stop, such as the top frame, the call stack and
 * its locals, expression results or a step. It then continues the program to its exit with code 3,
 * so a stray stop or a wrong result shows up as a failed pump or exit check.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Debugger.Common.PathResolution;
using Mono.Debugger.Soft;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Breakpoints;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Soft;
using Mono.Debugging.Soft.Steppers;
using Threading;
using Xunit;
using StackFrame = Mono.Debugger.Soft.StackFrame;

// Debugging the test debuggee through the session as the debugger worker drives it: the session's
// event loop runs the program, its break events stop it, its stepper steps it.
public sealed class SoftDebuggingTests : IDisposable
{
  /// <summary>
  /// Full path of the debuggee's source file, which the line breakpoints name; resolved from the
  /// test output folder.
  /// </summary>
  private static readonly string ourSource = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../Debuggee/Program.cs"));
  private readonly SoftDebuggerSession mySession = new(new DebuggerSessionOptions(new EvaluationOptions()), new SoftSessionTests.Assemblies());
  private readonly Process myDebuggee;
  /// <summary>
  /// Set by the TargetEvent handler to the latest stop; Pump clears it first, so only a new stop
  /// ends the wait.
  /// </summary>
  private TargetEventArgs myStop;
  /// <summary>
  /// Set once the target exits and never cleared, which is what ends RunToEnd's loop.
  /// </summary>
  private int? myExitCode;

  public SoftDebuggingTests()
  {
    // The test listens here, and the agent, started without server=y, connects out to this
    // loopback port; LaunchInternal takes the process and the listener and yields the VM that the
    // session attaches to.
    var listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
    listener.Bind(new IPEndPoint(IPAddress.Loopback, 0));
    listener.Listen(1);
    var debuggee = Path.Combine(AppContext.BaseDirectory, "../../../Debuggee/bin/Debug/net472/SoftDebuggee.exe");
    var startInfo = new ProcessStartInfo("mono", $"--debug --debugger-agent=transport=dt_socket,address=127.0.0.1:{((IPEndPoint)listener.LocalEndPoint!).Port} {debuggee}") { UseShellExecute = false };
    myDebuggee = Process.Start(startInfo);
    mySession.Attach(VirtualMachineManager.LaunchInternal(myDebuggee, startInfo, listener));
    mySession.TargetEvent += (_, e) =>
    {
      if (e.Type == TargetEventType.TargetStopped) myStop = e;
      if (e is TargetExitedEventArgs exited) myExitCode = exited.ExitCode;
    };
  }

  public void Dispose()
  {
    if (!myDebuggee.HasExited)
      myDebuggee.Kill();
    mySession.Dispose();
  }

  /// <summary>
  /// Adds the line breakpoint before event processing is registered, so it is already in the
  /// manager when the session starts running the debuggee; it is returned so tests can read
  /// HitCount and IsBound.
  /// </summary>
  private BreakEventInfo<ModuleMirror> Start(int line)
  {
    var breakpoint = mySession.BreakpointsManager.Add(new LineBreakpoint(mySession.Lifetime, new UserDebugPath(ourSource), line, 0, true, false));
    mySession.SoftRuntimeEventsManager.RegisterEventsProcessing();
    return breakpoint;
  }

  private void Pump()
  {
    myStop = null;
    // Runs queued session tasks until a stop or an exit arrives; the test fails unless Pump
    // reports the condition met within 30 seconds.
    Assert.True(mySession.GetComponent<IQueuedTasks>().Pump(() => myStop != null || myExitCode != null, TimeSpan.FromSeconds(30)));
  }

  private StackFrame RunToStop()
  {
    Pump();
    Assert.NotNull(myStop);
    // Returns the stopped thread's top frame read straight from its ThreadMirror, which carries
    // the method name and the source line.
    return ((IThread<ThreadMirror>)myStop.Thread).Thread.GetFrames()[0];
  }

  private void RunToEnd()
  {
    // Pumps first only when no stop is pending, as when the breakpoint never bound; after a stop
    // it continues instead, so no pending stop is skipped.
    if (myStop == null)
      Pump();
    // Continues from each stop until the exit arrives; with the Sum breakpoint this runs to the
    // second hit and then to the exit.
    while (myExitCode == null)
    {
      mySession.Continue();
      Pump();
    }
    Assert.Equal(3, myExitCode);
  }

  [Fact]
  public void RunsToALineBreakpointAtEachHitAndOnToTheEnd()
  {
    var breakpoint = Start(22);
    var frame = RunToStop();
    Assert.Equal(("Sum", 22), (frame.Method.Name, frame.LineNumber));
    Assert.Equal(1, breakpoint.HitCount);
    RunToEnd();
    // Sum's loop body runs once for each element of { 1, 2 }, so the breakpoint is hit twice.
    Assert.Equal(2, breakpoint.HitCount);
  }

  [Fact]
  public void ShowsTheStackWithTheFramesLocals()
  {
    Start(22);
    RunToStop();
    var frames = myStop.Thread.CallStack.Frames;
    Assert.Equal(new[] { "Sum", "Main" }, frames.Select(x => ((IStackFrame<StackFrame>)x).Frame.Method.Name));
    // At the first hit number is 1, the first element; locals are keyed by simple name and mapped
    // to their primary value roles.
    var locals = frames[0].GetLocalVariables2(mySession.EvaluationOptions).ToDictionary(x => x.SimpleName, x => x.GetPrimaryRole(mySession.EvaluationOptions));
    Assert.Equal(1, ((IPrimitiveValueRole)locals["number"]).GetPrimitive());
    Assert.Equal("System.Int32[]", frames[1].GetLocalVariables2(mySession.EvaluationOptions).Single(x => x.SimpleName == "numbers")
      .GetPrimaryRole(mySession.EvaluationOptions).ReifiedType.MetadataType.FullName);
    RunToEnd();
  }

  [Fact]
  public void EvaluatesAnExpressionInTheFrame()
  {
    Start(22);
    RunToStop();
    var frame = myStop.Thread.CallStack.TopFrame;
    // Unwraps primitive and string roles into plain values for Assert.Equal; any other role is
    // returned as it is.
    object Evaluate(string expression) => frame.EvaluateExpression(expression, mySession.EvaluationOptions).GetPrimaryRole(mySession.EvaluationOptions) switch
    {
      IPrimitiveValueRole primitive => primitive.GetPrimitive(),
      IStringValueRole text => text.GetString(),
      var role => role
    };
    // At the first hit numbers has 2 elements, sum is 0 and number is 1, so 2 * 5 + 0 + 1 * 2 =
    // 12.
    Assert.Equal(12, Evaluate("numbers.Length * 5 + sum + number * 2"));
    Assert.Equal("1!", Evaluate("number.ToString() + \"!\""));
    // (1 + 99).ToString() is "100"; Substring(1) leaves "00", whose length is 2.
    Assert.Equal(2, Evaluate("(number + 99).ToString().Substring(1).Length"));

    // An array's element, by its index.
    Assert.Equal(2, Evaluate("numbers[1]"));

    // Type objects, names through the frame's namespaces and the method's usings, static properties.
    Assert.Equal("Program", Evaluate("typeof(Program).Name"));
    Assert.Equal(true, Evaluate("Thread.CurrentThread.ManagedThreadId > 0"));

    // Object's methods on a boxed receiver, a boxed argument, a constructor by its arguments, a decimal.
    Assert.Equal("Int32", Evaluate("number.GetType().Name"));
    Assert.Equal("System.Int32[]", Evaluate("numbers.ToString()"));
    Assert.Equal("a1", Evaluate("string.Concat(\"a\", number)"));
    Assert.Equal(2, Evaluate("new System.Text.StringBuilder(\"ab\").Length"));
    Assert.Equal(1.5, Evaluate("decimal.ToDouble(1.5m)"));

    RunToEnd();
  }

  [Fact]
  public void StepsOverALine()
  {
    Start(14);
    RunToStop();
    // The stepper acts on the stopped thread through the session; the next pump waits for the stop
    // at the following line of Main.
    mySession.GetComponent<SoftStepper>().StepOver((IThread<ThreadMirror>)myStop.Thread);
    var frame = RunToStop();
    Assert.Equal(("Main", 15), (frame.Method.Name, frame.LineNumber));
    RunToEnd();
  }

  [Fact]
  public void ABreakpointAtALineWithNoCodeIsNotBound()
  {
    // No code exists at this line, so the breakpoint stays unbound and the program runs straight
    // to its exit.
    var breakpoint = Start(999);
    RunToEnd();
    Assert.False(breakpoint.IsBound);
  }
}
