/*
 * Defines the display calls used by the notification services for the warning, issues and
 * message-box popups.
 */
namespace JetBrains.DPA.Ide.Core
{
  public interface INotificationsPublisher
  {
    void ShowInsufficientResourceEtwNotification();
    void ShowNoEtwHostNotification();
    void ShowIssuesNotification(bool hasAllocationIssues, bool hasSqlIssues, bool hasAspIssues);
    void ShowMessageBox(string title, string message);
  }
}
