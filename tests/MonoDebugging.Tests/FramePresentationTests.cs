/*
 * Checks how a call-stack frame gets its properties from a registered
 * IStackFramePropertiesProvider. The test builds a session with a counting provider registered,
 * then starts a two-frame test thread. It then watches the provider's call count as the debuggee
 * timestamp and the frame's options change. The provider builds its identity and presentation from
 * the frame's metadata method and always reports the same source range.
 */
using System.Collections.Generic;
using Debugger.Common;
using Debugger.Common.Ranges;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.MetadataLite.API;
using Xunit;

public class FramePresentationTests
{
  // A frame of a thread's call stack is presented by the properties provider that applies to it,
  // with the frame's calculation options; the presentation is kept until the debuggee runs or the
  // options change, and the frame's tag and caller come from its method and its call stack.
  [Fact]
  public void PresentsAFrameThroughItsPropertiesProvider()
  {
    // One provider instance is registered, so its Calls and LastOptions show every request the
    // session makes.
    var provider = new MethodPropertiesProvider();
    using var session = new TestSession(builder => Autofac.RegistrationExtensions.RegisterInstance(builder, provider)
      .As<IStackFramePropertiesProvider<IMetadataMethodLite>>());
    var wait = TestMethods.Get("System.Threading.Tasks.Task", "Wait", 0);
    // Frames are top first: Task.Wait() is the top frame and this test method is its caller.
    var thread = session.GetComponent<TestThreadsManager>().Start(wait, TestMethods.Get(nameof(FramePresentationTests), nameof(PresentsAFrameThroughItsPropertiesProvider)));
    var frame = (StackFrameBase<IMetadataMethodLite>)((ICallStack<IMetadataMethodLite>)thread.CallStack).TopFrame;

    Assert.Equal("Task.Wait()", frame.Properties.Presentation.ToString());
    Assert.Equal("System.Threading.Tasks", frame.Properties.Identity.NamespaceName);
    // Reading both Presentation and Identity still makes only one provider call, so the properties
    // are held between reads.
    Assert.Equal(1, provider.Calls);
    // With no options set, the frame asks with FullDebugSymbols combined with
    // OnlyAvailableModules.
    Assert.Equal(SymbolsSourceType.FullDebugSymbols | SymbolsSourceType.OnlyAvailableModules, provider.LastOptions.SymbolsSourceType);
    // The range comes straight from the provider's GetFrameRange.
    Assert.Equal(new PositionSpan(1, 1, 1, 5), frame.GetFrameRange());

    // Moving the debuggee timestamp forward makes the next read call the provider again, even
    // though the presentation it returns is the same.
    session.IncrementDebuggeeTimestamp();
    Assert.Equal("Task.Wait()", frame.Properties.Presentation.ToString());
    Assert.Equal(2, provider.Calls);

    frame.SetOptions(new FramePropertiesCalculationOptions(SymbolsSourceType.Actual));
    _ = frame.Properties;
    Assert.Equal(3, provider.Calls);
    Assert.Equal(SymbolsSourceType.Actual, provider.LastOptions.SymbolsSourceType);

    Assert.Equal(new SimpleTextTag(wait.GetTag()), frame.Tag);
    // The caller is the second frame (index 1). It has no caller of its own because the thread
    // holds only two frames.
    Assert.Equal(1, frame.CallerFrame.Index);
    Assert.Null(frame.CallerFrame.CallerFrame);
  }

  private sealed class MethodPropertiesProvider : IStackFramePropertiesProvider<IMetadataMethodLite>
  {
    public int Calls { get; private set; }
    public FramePropertiesCalculationOptions LastOptions { get; private set; }

    /// <summary>
    /// Applies to every frame, so this provider is always the one chosen.
    /// </summary>
    public bool IsApplicable(IStackFrame<IMetadataMethodLite> frame) => true;

    /// <summary>
    /// Counts each call and records the options it was given. Returns an identity of assembly,
    /// namespace, type and method, with an empty string when the assembly is unknown, and a
    /// "Type.Method()" presentation.
    /// </summary>
    public IStackFrameProperties GetFrameProperties(IStackFrame<IMetadataMethodLite> frame, FramePropertiesCalculationOptions options)
    {
      Calls++;
      LastOptions = options;
      var method = frame.PhysicalAdapter.Method;
      return new StackFrameProperties
      {
        Identity = new StackFrameIdentity(method.OwnerType.Assembly?.Name ?? string.Empty, method.OwnerType.Namespace, method.OwnerType.ShortName, method.Name),
        Presentation = MethodSignaturePresentation.ForTypeAndMethod(method.OwnerType.ShortName, method.Name),
        FrameKind = StackFrameKind.Managed
      };
    }

    /// <summary>
    /// A fixed span, whatever the frame or options, so the test can compare it exactly.
    /// </summary>
    public PositionSpan? GetFrameRange(IStackFrame<IMetadataMethodLite> frame, FramePropertiesCalculationOptions options) => new PositionSpan(1, 1, 1, 5);
  }
}
