// Stand-in for the profiling engine's CallTreeModelHelpers: makes the request processor of a
// direction over the tree services.
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Remoting;

namespace JetBrains.DotTrace.Features.CallTree
{
  public static class CallTreeModelHelpers
  {
    public static CallTreeRequestProcessor<TPayload> CreateTreeRequestProcessor<TPayload>(IRemotablePair<DataPipeLifetime> pipeLifetime,
      IRemotableReference<IDataProvider<ICallTreeService<TPayload>>> services, CallTreeDirection direction) =>
      new CallTreeRequestProcessor<TPayload>();
  }
}
