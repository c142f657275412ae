// Stand-in for the profiling engine's CallTreeFilterInputComponents: the inputs of a call tree's
// filters (the async methods' services and which functions are system code).
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Metadata;

namespace JetBrains.DotTrace.Features.CallTree.Backend
{
  public class CallTreeFilterInputComponents<TPtr>
  {
    public CallTreeFilterInputComponents(IDataProvider<IAsyncMethodServices> asyncMethodServices,
      IDataProvider<IAsyncMethodCallTreeServices> asyncMethodCallTreeServices,
      IDataProvider<IAccessor<FuncDataMapper<FunctionUIDm, bool>>> functionSystemness)
    {
      AsyncMethodServices = asyncMethodServices;
      AsyncMethodCallTreeServices = asyncMethodCallTreeServices;
      FunctionSystemness = functionSystemness;
    }

    public IDataProvider<IAsyncMethodServices> AsyncMethodServices { get; }
    public IDataProvider<IAsyncMethodCallTreeServices> AsyncMethodCallTreeServices { get; }
    public IDataProvider<IAccessor<FuncDataMapper<FunctionUIDm, bool>>> FunctionSystemness { get; }
  }
}
