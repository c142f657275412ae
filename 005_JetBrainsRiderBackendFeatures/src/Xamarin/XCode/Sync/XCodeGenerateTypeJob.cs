using JetBrains.DocumentManagers.Transactions;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeInterop;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync
{
  /// <summary>Brings the types of an Objective-C header that Xcode created or changed into the project.</summary>
  public class XCodeGenerateTypeJob : XCodeGenerateTypeJobBase
  {
    private readonly VirtualFileSystemPath myHeaderFile;

    public XCodeGenerateTypeJob(VirtualFileSystemPath headerFile)
    {
      myHeaderFile = headerFile;
    }

    public override void Run(XCodeSyncContext context, IProjectModelTransactionCookie cookie) =>
      GenerateTypes(context, cookie, NSObjectTypeInterop.Read(context, myHeaderFile));
  }
}
