using JetBrains.DocumentManagers.Transactions;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeInterop;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync
{
  /// <summary>Brings the classes that a changed storyboard names, and the project does not know, into the project.</summary>
  public class XCodeGenerateStoryboardTypesJob : XCodeGenerateTypeJobBase
  {
    private readonly VirtualFileSystemPath myStoryboardFile;

    public XCodeGenerateStoryboardTypesJob(VirtualFileSystemPath storyboardFile)
    {
      myStoryboardFile = storyboardFile;
    }

    public override void Run(XCodeSyncContext context, IProjectModelTransactionCookie cookie) =>
      GenerateTypes(context, cookie, NSObjectTypeInterop.ReadStoryboard(context, myStoryboardFile));
  }
}
