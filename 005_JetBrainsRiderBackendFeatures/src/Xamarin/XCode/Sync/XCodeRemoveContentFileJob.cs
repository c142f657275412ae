using System.Linq;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync
{
  /// <summary>A content file (or folder) removed in Xcode leaves the project and the disk.</summary>
  public class XCodeRemoveContentFileJob : XCodeSyncJob
  {
    private readonly VirtualFileSystemPath myDotnetPath;

    public XCodeRemoveContentFileJob(VirtualFileSystemPath dotnetPath)
    {
      myDotnetPath = dotnetPath;
    }

    // Before files of the same paths are added again.
    public override int Priority => 0;

    public override void Run(XCodeSyncContext context, IProjectModelTransactionCookie cookie)
    {
      foreach (var item in context.Project.FindProjectItemsByLocation(myDotnetPath).ToList())
        cookie.Remove(item, true);
      context.Output.Info(myDotnetPath, "Removed from the project".NON_LOCALIZABLE());
    }
  }
}
