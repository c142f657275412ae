/*
 * Implements INotificationsPublisher by turning each call into a fire on the matching signal of
 * the solution's DPA protocol model, where the frontend can show the notification or message box.
 * Calls only fire signals: nothing is awaited or returned.
 */
using DPA.Core.SolutionComponents.DPA;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Icons;
using JetBrains.DPA.Ide.Core;
using JetBrains.DPA.Ide.Core.SolutionComponents;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using Unit = JetBrains.Core.Unit;

namespace JetBrains.DPA.Ide.Rider
{
  [SolutionComponent(Instantiation.LegacyDefault)]
  public class RiderNotificationsPublisher : INotificationsPublisher
  {
    /// <summary>
    /// Read from the container once, at construction; later calls keep using this same model.
    /// </summary>
    [NotNull] private readonly DpaModel myModel;

    public RiderNotificationsPublisher([NotNull] DpaModelContainer dpaModelContainer)
    {
      myModel = dpaModelContainer.Model;
    }

    public void ShowInsufficientResourceEtwNotification()
    {
      myModel.ShowInsufficientResourceEtwNotification.Fire(Unit.Instance);
    }

    public void ShowNoEtwHostNotification()
    {
      myModel.ShowNoEtwHostNotification.Fire(Unit.Instance);
    }

    /// <summary>
    /// The three flags go unchanged into one IssueNotificationData, so a single notification covers
    /// any combination of issue kinds.
    /// </summary>
    public void ShowIssuesNotification(bool hasAllocationIssues, bool hasSqlIssues, bool hasAspIssues)
    {
      myModel.ShowIssuesNotification.Fire(new IssueNotificationData(hasAllocationIssues, hasSqlIssues, hasAspIssues));
    }

    public void ShowMessageBox(string title, string message)
    {
      myModel.ShowMessageBox.Fire(new MessageBoxData(title, message));
    }
  }
}
