// Stand-in for the profiling engine's LoadCallTreePrefixInfo: loads the information about a call
// tree's prefix.
using System;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.Common.DalInterface.CallTree;

namespace JetBrains.DotTrace.Features.CallTree.Other
{
  public sealed class LoadCallTreePrefixInfo<TPayload>
  {
    public LoadCallTreePrefixInfo(Func<CallTreePath, IDataProvider<CallTreePrefixInfo<TPayload>>> load)
    {
    }
  }
}
