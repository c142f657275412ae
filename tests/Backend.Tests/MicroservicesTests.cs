using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using JetBrains.Core;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

// The web endpoints of the solution's code, which the IDE asks the backend for.
public class MicroservicesTests
{
  // The IDE's first call starts the backend's watch of the endpoints' providers and answers the
  // endpoints they have (none in a solution without web code); a later call answers nothing new.
  // With no provider working them out again, the endpoints are up to date, and a URL that the IDE
  // resolves leads to no endpoint.
  [Fact]
  public void AnswersTheEndpointsOnceWhenTheIdeInitializesThem()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Lib.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    var (first, second, upToDate, resolved) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var resolver = solution.GetRdUrlResolver();
      var timeouts = new RpcTimeouts(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60));
      var initialize = (IRdCall<Unit, List<RdUrlTargetInfoWithKey>>)resolver.InitializeIfNecessary;
      var firstAnswer = initialize.Sync(Unit.Instance, timeouts);
      var secondAnswer = initialize.Sync(Unit.Instance, timeouts);
      var isUpToDate = SpinWait.SpinUntil(() => scheduler.OnIde(() => resolver.IsUpToDate.Maybe.HasValue && resolver.IsUpToDate.Value), TimeSpan.FromSeconds(30));
      var path = new RdUrlPath(new List<RdUrlPathSegment> { new RdExactUrlPathSegment(""), new RdExactUrlPathSegment("api") });
      var targets = ((IRdCall<RdUrlResolveRequest, RdUrlTargetInfo[]>)resolver.ResolveUrl).Sync(new RdUrlResolveRequest(null, null, path, null), timeouts);
      return (firstAnswer, secondAnswer, isUpToDate, targets);
    });
    Assert.NotNull(first);
    Assert.Empty(first);
    Assert.Null(second);
    Assert.True(upToDate);
    Assert.Empty(resolved);
  }
}
