using System.Linq;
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
