/*
 * Turns each notification request into a signal fired on the injected model; no state is kept
 * beyond that model reference.
 */
using JetBrains.Annotations;
using JetBrains.Core;
using JetBrains.DPA.Ide.Core;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Rider
{
  [UsedImplicitly]
  public class RiderNotificationManager : INotificationManager
  {
    private readonly DpaModel myModel;

    public RiderNotificationManager(DpaModel model)
    {
      myModel = model;
    }

    public void ShowInsufficientResourceEtwNotification()
    {
      // Unit carries no data, so the firing itself is the whole notice.
      myModel.ShowInsufficientResourceEtwNotification.Fire(Unit.Instance);
    }

    public void ShowNoEtwHostNotification()
    {
      myModel.ShowNoEtwHostNotification.Fire(Unit.Instance);
    }

    public void ShowIssuesNotification(bool hasAllocationIssues, bool hasSqlIssues, bool hasAspIssues)
    {
      // The three flags travel in one payload, so a single firing reports every issue kind at
      // once.
      myModel.ShowIssuesNotification.Fire(
        new IssueNotificationData(hasAllocationIssues, hasSqlIssues, hasAspIssues));
    }
  }
}
