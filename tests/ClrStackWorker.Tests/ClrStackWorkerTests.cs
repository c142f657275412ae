using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model.ClrStackWorker;
using JetBrains.Serialization;
using Xunit;

// Each test dumps a small program (WaitingProgram) whose main thread waits in a method of a
// known name, with the stack-dump program started as its users start it.
public class ClrStackWorkerTests : IDisposable
{
  private const string WaitingMethod = "WaitingProgram.WaitForTheStackDump()";
  private static readonly string ourWorkerDll = typeof(ClrStackWorkerModel).Assembly.Location;
  private readonly Process myTarget;
  private readonly string myTempDir = Directory.CreateTempSubdirectory("ClrStackWorkerTests").FullName;

  public ClrStackWorkerTests()
  {
    var start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "WaitingProgram.dll") })
    {
      RedirectStandardInput = true,
      RedirectStandardOutput = true
    };
    myTarget = Process.Start(start)!;
    Assert.Equal("ready", myTarget.StandardOutput.ReadLine());
  }

  public void Dispose()
  {
    myTarget.StandardInput.Close();
    if (!myTarget.WaitForExit(10_000)) myTarget.Kill();
    myTarget.Dispose();
    Directory.Delete(myTempDir, true);
  }

  private static (int ExitCode, string Output, string Error) RunWorker(Action<ProcessStartInfo> setUp, params string[] args)
  {
    var start = new ProcessStartInfo("dotnet", new[] { ourWorkerDll }.Concat(args)) { RedirectStandardOutput = true, RedirectStandardError = true };
    setUp?.Invoke(start);
    using var process = Process.Start(start)!;
    var error = process.StandardError.ReadToEndAsync();
    var output = process.StandardOutput.ReadToEnd();
    Assert.True(process.WaitForExit(60_000), "the stack-dump program did not end");
    return (process.ExitCode, output, error.Result);
  }

  // One-shot mode prints the managed stacks of the process, with the method it waits in.
  [Fact]
  public void OneShotModePrintsTheStacksOfAProcess()
  {
    var (exitCode, output, error) = RunWorker(null, "--pid", myTarget.Id.ToString(), "--timeout", "30000");
    Assert.True(exitCode == 0, error);
    Assert.Contains("\tat " + WaitingMethod, output);
    Assert.Contains("Thread #1:", output);
  }

  // With an absolute --save-to path the dump goes to that file instead of the output.
  [Fact]
  public void OneShotModeSavesTheStacksToAFile()
  {
    var file = Path.Combine(myTempDir, "stacks.txt");
    File.WriteAllText(file, "old content");
    var (exitCode, output, error) = RunWorker(null, "--pid=" + myTarget.Id, "--suspend", "--save-to", file);
    Assert.True(exitCode == 0, error);
    Assert.DoesNotContain(WaitingMethod, output);
    var saved = File.ReadAllText(file);
    Assert.Contains(WaitingMethod, saved);
    Assert.DoesNotContain("old content", saved);
  }

  // A parent that names an existing file in CHILD_PROCESS_SERIALIZE_TO_BYTES_TO gets the result
  // serialized there, in the model's format.
  [Fact]
  public void OneShotModeSerializesTheResultForAParentProcess()
  {
    var file = Path.Combine(myTempDir, "result.bin");
    File.WriteAllBytes(file, Array.Empty<byte>());
    var (exitCode, _, error) = RunWorker(start => start.Environment["CHILD_PROCESS_SERIALIZE_TO_BYTES_TO"] = file, "--pid", myTarget.Id.ToString());
    Assert.True(exitCode == 0, error);
    var result = CollectStackTracesResult.Read(new SerializationCtx(new Serializers(), new SequentialIdentities(IdKind.Client), null),
      new UnsafeReader(File.ReadAllBytes(file)));
    Assert.Null(result.ErrorMessage);
    Assert.Contains(result.Threads, thread => thread.Frames.Contains(WaitingMethod));
  }

  // A process without the .NET runtime gives the collector's error text and exit code 3.
  [Fact]
  public void OneShotModeReportsAProcessWithoutTheRuntime()
  {
    using var sleep = Process.Start("sleep", "60")!;
    try
    {
      var (exitCode, output, error) = RunWorker(null, "--pid", sleep.Id.ToString());
      Assert.Equal(3, exitCode);
      Assert.Equal("", output);
      Assert.Contains("CLR not found in process", error);
    }
    finally
    {
      sleep.Kill();
    }
  }

  // A command line that fits neither mode prints the help of both and gives exit code 1.
  [Fact]
  public void ACommandLineThatFitsNoModePrintsHelp()
  {
    var (exitCode, _, error) = RunWorker(null, "--port", "1");
    Assert.Equal(1, exitCode);
    Assert.Contains("--parentPid <int>", error);
    Assert.Contains("--pid <int>", error);
  }

  // Worker mode, started as the IDE starts it, answers CollectStackTraces over the protocol with
  // the stacks of the process and ends on Close.
  [Fact]
  public void WorkerModeCollectsStacksOverTheProtocolAndEndsOnClose()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Server), scheduler, wire, lifetime);
    var model = new ClrStackWorkerModel(lifetime, protocol);
    var start = new ProcessStartInfo("dotnet", new[] { ourWorkerDll, "--port", wire.Port.ToString(), "--parentPid", Environment.ProcessId.ToString() });
    start.Environment["CLR_STACK_WORKER_LOG_DIR"] = myTempDir;
    using var worker = Process.Start(start)!;
    try
    {
      Assert.True(SpinWait.SpinUntil(() => model.Connected.Value, TimeSpan.FromSeconds(60)), "the worker did not connect");

      var result = ((IRdCall<CollectStackTracesArgs, CollectStackTracesResult>)model.CollectStackTraces)
        .Sync(new CollectStackTracesArgs(myTarget.Id, false, 30_000, false), new RpcTimeouts(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(60)));
      Assert.Null(result.ErrorMessage);
      Assert.Contains(result.Threads, thread => thread.Frames.Contains(WaitingMethod));

      ((ISignal<Unit>)model.Close).Fire(Unit.Instance);
      Assert.True(worker.WaitForExit(30_000), "the worker did not end on Close");
      Assert.Equal(0, worker.ExitCode);
      Assert.Contains("Collect stack traces for: --pid=" + myTarget.Id, File.ReadAllText(Directory.GetFiles(myTempDir, "*.log").Single()));
    }
    finally
    {
      if (!worker.HasExited) worker.Kill();
    }
  }

  // Without CLR_STACK_WORKER_LOG_DIR the worker does not start.
  [Fact]
  public void WorkerModeNeedsALogFolder()
  {
    var (exitCode, _, error) = RunWorker(start => start.Environment.Remove("CLR_STACK_WORKER_LOG_DIR"), "--port", "1", "--parentPid", "1");
    Assert.Equal(1, exitCode);
    Assert.Contains("Environment variable CLR_STACK_WORKER_LOG_DIR is not set", error);
  }
}
