// Example that plays the debugger worker for the soft debugger (parts 009 and 035): it starts the
// program under Debian's Mono with the debugger agent connecting to it on a loopback port, makes a
// soft-debugger session of the virtual machine, sets a line breakpoint, runs to it and prints the
// call stack with the frames' locals, evaluates the expression in the top frame, steps over one
// line and prints the new position, then runs the program to its end (going on from the
// breakpoint's later hits).
// Usage: SoftDebuggerWorker <program.exe> <source file>:<line> <expression>
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Debugger.Common.PathResolution;
using Mono.Debugger.Soft;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Autofac.AssembliesProviders;
using Mono.Debugging.Client;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Soft;
using Mono.Debugging.Soft.Steppers;
using Threading;
using StackFrame = Mono.Debugger.Soft.StackFrame;

if (args.Length < 3)
{
  Console.Error.WriteLine("Usage: SoftDebuggerWorker <program.exe> <source file>:<line> <expression>");
  return 2;
}

var separator = args[1].LastIndexOf(':');
var file = Path.GetFullPath(args[1].Substring(0, separator));
var line = int.Parse(args[1].Substring(separator + 1));

var listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
listener.Bind(new IPEndPoint(IPAddress.Loopback, 0));
listener.Listen(1);
var port = ((IPEndPoint)listener.LocalEndPoint).Port;
var startInfo = new ProcessStartInfo("mono", $"--debug --debugger-agent=transport=dt_socket,address=127.0.0.1:{port} \"{Path.GetFullPath(args[0])}\"") { UseShellExecute = false };
var process = Process.Start(startInfo);
var vm = VirtualMachineManager.LaunchInternal(process, startInfo, listener);

using var session = new SoftDebuggerSession(new DebuggerSessionOptions(new EvaluationOptions()), new SessionAssemblies());
TargetEventArgs stop = null;
int? exitCode = null;
session.TargetEvent += (_, e) =>
{
  if (e.Type == TargetEventType.TargetStopped) stop = e;
  if (e is TargetExitedEventArgs exited) exitCode = exited.ExitCode;
};
session.DebuggerOutput += (isError, text) => { if (isError) Console.Error.Write(text); };
session.Attach(vm);
var breakpoint = session.BreakpointsManager.Add(new LineBreakpoint(session.Lifetime, new UserDebugPath(file), line, 0, true, false));
session.SoftRuntimeEventsManager.RegisterEventsProcessing();
var mainThread = session.GetComponent<IQueuedTasks>();

mainThread.Pump(() => stop != null || exitCode != null);
if (stop == null)
{
  Console.WriteLine($"Breakpoint {file}:{line} is not bound{string.Concat(breakpoint.Failures.Select(x => ": " + x.ErrorMessage))}");
}
else
{
  Console.WriteLine($"Stopped at breakpoint {file}:{line} (hit {breakpoint.HitCount}) on thread {(string.IsNullOrEmpty(stop.Thread.Name) ? stop.Thread.Id.ToString() : stop.Thread.Name)}");
  var thread = (IThread<ThreadMirror>)stop.Thread;
  var options = session.EvaluationOptions;
  foreach (var frame in thread.CallStack.Frames)
  {
    Console.WriteLine($"  {Position(((IStackFrame<StackFrame>)frame).Frame)}");
    foreach (var local in frame.GetLocalVariables2(options))
      Console.WriteLine($"    {local.SimpleName} = {Show(local, options)}");
  }
  try
  {
    Console.WriteLine($"{args[2]} = {Show(thread.CallStack.TopFrame.EvaluateExpression(args[2], options), options)}");
  }
  catch (Exception e)
  {
    Console.WriteLine($"{args[2]}: {(e is EvaluatorException ? "" : e.GetType().Name + ": ")}{e.Message}");
  }
  stop = null;
  session.GetComponent<SoftStepper>().StepOver(thread);
  mainThread.Pump(() => stop != null || exitCode != null);
  if (stop != null)
    Console.WriteLine($"Stepped over to {Position(((IStackFrame<StackFrame>)thread.CallStack.TopFrame).Frame)}");
  while (exitCode == null)
  {
    stop = null;
    session.Continue();
    mainThread.Pump(() => stop != null || exitCode != null);
    if (stop != null)
      Console.WriteLine($"Stopped at breakpoint {file}:{line} (hit {breakpoint.HitCount})");
  }
}
process.WaitForExit();
Console.WriteLine($"The program exited with code {exitCode}");
return 0;

// A value as its role shows it.
static string Show(IValue value, IValueFetchOptions options) => value.GetPrimaryRole(options) switch
{
  INullValueRole => "null",
  IStringValueRole role => $"\"{role.GetString()}\"",
  IPrimitiveValueRole role => Convert.ToString(role.GetPrimitive(), System.Globalization.CultureInfo.InvariantCulture),
  var role => $"{{{role.ReifiedType.MetadataType.FullName}}}"
};

static string Position(StackFrame frame) => $"{frame.Method.DeclaringType.FullName}.{frame.Method.Name} at {frame.FileName}:{frame.LineNumber}";

// The assemblies whose [DebuggerSessionComponent] classes make up the session, as the worker hands them in.
internal sealed class SessionAssemblies : IInjectableAssembliesProvider
{
  public ISet<Assembly> GetAssemblies() => new HashSet<Assembly> { typeof(DebuggerSession<>).Assembly, typeof(SoftDebuggerSession).Assembly };
}
