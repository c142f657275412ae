using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Client;
using Xunit;

public class PinnedValuesTests
{
  // With pinned values shown beside frames, a frame whose method has pinned locals presents them
  // (and only them) by name and value, long strings cut; with the option off it presents nothing.
  [Fact]
  public void PresentsAFramesPinnedLocals()
  {
    using var session = new TestSession(_ => { });
    var method = TestMethods.Get(nameof(PinnedValuesTests), nameof(PresentsAFramesPinnedLocals));
    session.GetComponent<TestDebuggee>().Locals[method] = new Dictionary<string, StrongBox<object>>
    {
      ["count"] = new(3),
      ["name"] = new(new string('x', 150)),
      ["hidden"] = new(true)
    };
    var pins = session.GetComponent<PrioritizedMembersManager>();
    pins.AddPrioritizedMember(method.GetTag(), "count");
    pins.AddPrioritizedMember(method.GetTag(), "name");
    var frame = (IStackFrameInternal)session.GetComponent<TestThreadsManager>().Start(method).CallStack.TopFrame;
    var services = session.GetComponent<IValueServicesFacade<TestValue>>();

    Assert.Null(FrameValuesUtil.GetFrameExtraPresentation(frame, pins, services));
    session.Options.EvaluationOptions.PinToTopShouldChangePresentation = true;
    var parts = FrameValuesUtil.GetFrameExtraPresentation(frame, pins, services);

    Assert.Equal(new[] { "count = 3", "name = \"" + new string('x', 100) + "…\"" }, parts.Select(x => x.ToString()).OrderBy(x => x));
  }
}
