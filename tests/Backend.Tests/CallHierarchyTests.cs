using System;
using System.IO;
using System.Threading;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

// The call hierarchies that the IDE asks for.
public class CallHierarchyTests
{
  // The IDE starts a call hierarchy on the element of its data context: a context without one (the
  // code model's stand-in declares no elements) gets no session.
  [Fact]
  public void StartsNoSessionWithoutAnElementInTheContext()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var (answered, session) = BackendTests.WithOpenSolution(folder, (solution, _) =>
    {
      var call = (IRdCall<RdCallHierarchySessionStartArgs, RdCallHierarchySession>)solution.GetCallHierarchyModel().StartNewSession;
      RdCallHierarchySession result = null;
      var done = SpinWait.SpinUntil(() => { try { result = call.Sync(new RdCallHierarchySessionStartArgs(new RdDataContext(null))); return true; } catch (Exception) { return false; } }, TimeSpan.FromSeconds(10));
      return (done, result);
    });
    Assert.True(answered);
    Assert.Null(session);
  }
}
