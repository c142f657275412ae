using System.Collections.Generic;
using System.Linq;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Client.Steppers;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Client;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.Steppers.Impl;
using Mono.Debugging.Win32.Utils;
using Xunit;

// Which methods the CLR debugger's stepping treats as hidden beside the debugger attributes.
public sealed class CorSteppingTests
{
  private static IMetadataMethod Method(IMetadataAssembly corLib, string typeName, string methodName) =>
    corLib.GetTypeInfoFromQualifiedName(typeName, true).GetMethods().First(x => x.Name == methodName);

  [Fact]
  public void TuplesAndIntrinsicsAreHiddenFromStepping()
  {
    using var loader = new MetadataLoader();
    var corLib = loader.LoadFrom(FileSystemPath.Parse(typeof(object).Assembly.Location));
    var tuples = new TupleDebuggerHiddenProvider();
    var intrinsics = new IntrinsicDebuggerHiddenProvider();

    Assert.True(tuples.IsHidden(Method(corLib, "System.ValueTuple`2", "Equals")));
    Assert.False(tuples.IsHidden(Method(corLib, "System.String", "Concat")));
    Assert.True(intrinsics.IsHidden(Method(corLib, "System.Runtime.Intrinsics.Vector128", "Create")));
    Assert.False(intrinsics.IsHidden(Method(corLib, "System.String", "Concat")));
  }

  // A line's calls, in IL order, take the texts of the host's call sites that name them; a call the source does not show is hidden.
  [Fact]
  public void ReturnValuesAreNamedByTheLinesCallSites()
  {
    var getter = new SmartStepIntoElement(2, "get_Count");
    var hidden = new SmartStepIntoElement(7, "GetEnumerator");
    var call = new SmartStepIntoElement(12, "Sum");
    SmartStepIntoProvider.CustomizeSmartStepIntoElements(new[] { getter, hidden, call },
      new[] { new ExpressionCallSite("Count", "items.Count"), new ExpressionCallSite("Sum", "Sum(items)") });

    Assert.Equal("items.Count", getter.ExpressionText);
    Assert.True(hidden.IsHidden);
    Assert.Equal("Sum(items)", call.ExpressionText);
    Assert.False(call.IsHidden);
  }

  // While an evaluation runs all threads, the cookie thaws the frozen ones and freezes exactly those again at its end.
  [Fact]
  public void UnfreezeAllThreadsCookieThawsOnlyTheFrozenThreadsForItsLifetime()
  {
    using var session = new TestSession(_ => { });
    var manager = session.GetComponent<TestThreadsManager>();
    var wait = TestMethods.Get("System.Threading.Tasks.Task", "Wait", 0);
    var frozen = manager.Start(wait);
    var running = manager.Start(wait);
    frozen.SetFrozen(true);

    using (manager.UnfreezeAllThreadsCookie())
    {
      Assert.False(frozen.IsFrozen());
      Assert.False(running.IsFrozen());
    }

    Assert.True(frozen.IsFrozen());
    Assert.False(running.IsFrozen());
  }
}

// A smart step into leaves the calls the line makes before the chosen one and stops in the chosen call.
public sealed class SmartStepIntoTests
{
  public sealed class Context(TestThread thread) : StepContext<TestThread>(thread);

  /// <summary>Where a step stopped: entering a call or returning from one, with the frames (method token, IL offset) top first.</summary>
  public sealed class State(IThread<TestThread> thread, bool stepIn, params (uint Token, uint Offset)[] frames) : AfterStepState<TestThread, Context>(thread, null)
  {
    public override bool HasQueuedCallbacks(TestThread thread) => false;
    public override bool IsValid() => true;
    public override bool ContinueOnStepIn() => false;
    public override bool IsUserCode() => true;
    public override bool IsDebuggerStepThrough() => false;
    public override bool IsDebuggerHidden() => false;
    public override long GetThreadId() => Thread.Thread.Id;
    public override IEnumerable<CallStackElementShortInfo> EnumerateCallStackElements() => frames.Select(x => new CallStackElementShortInfo(x.Token, x.Offset, null));
    public override bool IsStepOut() => !stepIn;
    public override bool IsStepIn() => stepIn;
    public override Context CreateStepContext() => new(Thread.Thread);
    public override string GetMethodPositionPresentation() => "";
    public override SequencePointState GetSequencePointState() => null;
    public override int CallStackFrameCount => frames.Length;
  }

  [DebuggerSessionComponent]
  public sealed class Handler(IDebuggerSession session, ILogger logger) : SmartStepIntoHandler<TestThread, State, Context>(session, logger);

  [Fact]
  public void StepsOutOfEarlierCallsUntilTheChosenCallIsEntered()
  {
    using var session = new TestSession(_ => { });
    var thread = session.GetComponent<TestThreadsManager>().Start(TestMethods.Get("System.Threading.Tasks.Task", "Wait", 0));
    var handler = session.GetComponent<Handler>();
    const uint line = 0x06000001, getter = 0x06000005, sum = 0x06000009;
    session.GetComponent<SmartStepIntoChoices>().Choose(thread.Thread.Id, new SmartStepIntoInfo(line, new SmartStepIntoElement(7, "Sum")));

    Assert.Equal(StepHandleResult.StepOut, handler.TryStepComplete(new State(thread, true, (getter, 0), (line, 2)), null));
    Assert.Equal(StepHandleResult.StepInto, handler.TryStepComplete(new State(thread, false, (line, 6)), null));
    Assert.Equal(StepHandleResult.None, handler.TryStepComplete(new State(thread, true, (sum, 0), (line, 7)), null));
    Assert.Null(session.GetComponent<SmartStepIntoChoices>().GetSmartStepIntoInfo(thread.Thread.Id));
  }
}
