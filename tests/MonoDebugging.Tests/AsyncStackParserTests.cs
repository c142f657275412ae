using System.Linq;
using Mono.Debugging.Async.Parser;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.MetadataLite.API;
using Xunit;

public class AsyncStackParserTests
{
  // A thread that blocks in Task.Wait parses into the logical frames of the wait: the Wait call
  // (rebased over the InternalWaitCore it calls), the spin-then-block wait, and the event the
  // thread sleeps on; a stack with no async infrastructure parses to nothing.
  [Fact]
  public void ParsesABlockingTaskWaitIntoItsLogicalFrames()
  {
    using var session = new TestSession(_ => { });
    var threads = session.GetComponent<TestThreadsManager>();
    var thread = threads.Start(
      TestMethods.Get("System.Threading.ManualResetEventSlim", "Wait", 2),
      TestMethods.Get("System.Threading.Tasks.Task", "SpinThenBlockingWait"),
      TestMethods.Get("System.Threading.Tasks.Task", "InternalWaitCore"),
      TestMethods.Get("System.Threading.Tasks.Task", "Wait", 0),
      TestMethods.Get(nameof(AsyncStackParserTests), nameof(ParsesABlockingTaskWaitIntoItsLogicalFrames)));
    var parser = session.GetComponent<AsyncStackParser<TestValue, IMetadataMethodLite>>();
    var frames = ((ICallStack<IMetadataMethodLite>)thread.CallStack).Frames;

    var wait = Assert.IsType<TaskWaitFrame<TestValue, IMetadataMethodLite>>(parser.Parse(frames));
    Assert.Equal(3, wait.FrameIndex);
    Assert.Equal(2, wait.MoreSpecificFrame.FrameIndex);
    var spin = Assert.IsType<SpinThenBlockingWaitFrame<TestValue, IMetadataMethodLite>>(wait.Next);
    Assert.Equal(1, spin.FrameIndex);
    Assert.Null(spin.Next);
    Assert.Equal(0, spin.ManualResetEventSlimWait.FrameIndex);

    var plain = threads.Start(TestMethods.Get(nameof(AsyncStackParserTests), nameof(ParsesABlockingTaskWaitIntoItsLogicalFrames)));
    Assert.Null(parser.Parse(((ICallStack<IMetadataMethodLite>)plain.CallStack).Frames));
  }
}
