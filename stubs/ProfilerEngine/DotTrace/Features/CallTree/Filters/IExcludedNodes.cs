// Stand-in for the profiling engine's nodes excluded from a call tree.
using System.Collections.Generic;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.Common.DalInterface.CallTree;

namespace JetBrains.DotTrace.Features.CallTree.Filters
{
  public interface IExcludedNodes
  {
    IDataProvider<IEnumerable<CallTreePath>> Provider { get; }
  }
}
