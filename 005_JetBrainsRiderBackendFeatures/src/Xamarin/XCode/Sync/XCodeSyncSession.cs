using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Progress;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync
{
  /// <summary>The jobs that an import from Xcode finds.</summary>
  public abstract class XCodeSyncSession
  {
    public abstract void RegisterJob(XCodeSyncJob job);
  }

  /// <summary>
  /// Runs the registered jobs by their priority in one project model transaction, which is
  /// committed when they are done.
  /// </summary>
  public class XCodeSyncSessionImpl : XCodeSyncSession
  {
    private readonly List<XCodeSyncJob> myJobs = new List<XCodeSyncJob>();

    public override void RegisterJob(XCodeSyncJob job) => myJobs.Add(job);

    public void Run(XCodeSyncContext context, IProgressIndicator progress)
    {
      if (myJobs.Count == 0) return;
      using var cookie = context.Solution.CreateTransactionCookie(DefaultAction.Commit, "Sync changes from Xcode", progress);
      foreach (var job in myJobs.OrderBy(job => job.Priority))
        job.Run(context, cookie);
    }
  }
}
