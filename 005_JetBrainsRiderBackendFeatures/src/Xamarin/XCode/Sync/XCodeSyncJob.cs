using JetBrains.DocumentManagers.Transactions;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync
{
  /// <summary>
  /// One change that a sync from Xcode brings into the .NET project; a session runs its jobs by
  /// their priority, the lowest first, in one project model transaction.
  /// </summary>
  public abstract class XCodeSyncJob
  {
    public abstract int Priority { get; }

    public abstract void Run(XCodeSyncContext context, IProjectModelTransactionCookie cookie);
  }
}
