// Stand-in for the profiling engine's ITopMethodsModel: the methods of a snapshot that take the
// most time, by their own time or following the call tree.
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.DotTrace.Features.TopMethods
{
  public interface ITopMethodsModel
  {
    IDataController<bool> FollowCallTree { get; }
    IDataProvider<TopMethodsList> MethodsListModel { get; }
  }
}
