// Stand-in for the vendor platform's write handler that has the IDE make the writes that the
// filters delegate (deletes, over the solution's file system model, with undo), and hands the
// others to the handler it replaced.
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.FileSystem
{
  public class DelegateToProtocolHandler : IFileSystemWriteHandler
  {
    private readonly IFileSystemWriteHandler myOriginalHandler;
    private readonly FileSystemModel myFileSystemModel;
    private readonly DelegateToProtocolFilters myFilters;

    public DelegateToProtocolHandler(IFileSystemWriteHandler originalHandler, FileSystemModel fileSystemModel, DelegateToProtocolFilters filters)
    {
      myOriginalHandler = originalHandler;
      myFileSystemModel = fileSystemModel;
      myFilters = filters;
    }

    public void Delete(VirtualFileSystemPath path)
    {
      if (myFilters.ShouldDelegate(path)) myFileSystemModel.Delete.Sync(new RdDeleteRequest(path.FullPath, false));
      else myOriginalHandler.Delete(path);
    }
  }
}
