/*
 * Collects coverage notifications as (type, message) pairs in an observable collection. A loading
 * notification stays for the lifetime given with it; AddNotification ties one to a task, removing
 * it when the task ends and, on failure, raising an error notification.
 */
using System.Threading.Tasks;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Impl.SolutionCoverage
{
  /// <summary>
  /// Keeps what the solution's coverage tells: an operation is told while it lasts; a task that
  /// fails is told once as an error.
  /// </summary>
  [SolutionComponent]
  public class SolutionCoverageNotificationsSink : ISolutionCoverageNotificationsSink
  {
    private readonly Lifetime myLifetime;
    private readonly IShellLocks myShellLocks;
    private readonly CollectionEvents<(NotificationType, string)> myNotifications;

    public SolutionCoverageNotificationsSink(Lifetime lifetime, IShellLocks shellLocks)
    {
      myLifetime = lifetime;
      myShellLocks = shellLocks;
      myNotifications = new CollectionEvents<(NotificationType, string)>(lifetime, "SolutionCoverageNotificationsSink.Notifications");
    }

    public IReadonlyCollectionEvents<(NotificationType, string)> Notifications => myNotifications;

    public void AddOperationNotification(Lifetime lifetime, string message)
    {
      var notification = (NotificationType.Loading, message);
      // Bracket adds at once and removes on termination; tuples compare by value, so removal finds
      // an equal pair.
      lifetime.Bracket(() => myNotifications.Add(notification), () => myNotifications.Remove(notification));
    }

    public void AddNotification(string message, Task task)
    {
      // Nested in the component's lifetime, so the loading entry also goes if the component ends
      // before the task.
      var operation = myLifetime.CreateNested();
      AddOperationNotification(operation.Lifetime, message);
      task.ContinueWith(t => myShellLocks.ExecuteOrQueue(myLifetime, "SolutionCoverageNotificationsSink.TaskEnded", () =>
      {
        operation.Terminate();
        if (!t.IsFaulted) return;
        // Added and removed straight away: subscribers see it arrive but it never stays.
        // GetBaseException unwraps the task's AggregateException, so "Saving" fails as "Saving: "
        // plus the inner message.
        var error = (NotificationType.Error, message + ": " + t.Exception.GetBaseException().Message);
        myNotifications.Add(error);
        myNotifications.Remove(error);
      }), TaskScheduler.Default);
    }
  }
}
