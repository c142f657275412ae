/*
 * Publishes background tasks to the notifications model. Each added task is built by the base
 * class's CreateAndInitTask and stored in the model's Tasks map under a new integer key, tied to
 * the caller's lifetime.
 */
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Collections;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.BackgroundTasks;
using JetBrains.Rider.Model.Notifications;

namespace JetBrains.Rider.Backend.Features.BackgroundTasks
{
  [ShellComponent]
  public class RiderBackgroundTaskHost : BackgroundTaskHostBase
  {
    private readonly NotificationsModel myNotificationsModel;
    private int myTaskCounter;

    public RiderBackgroundTaskHost(NotificationsModel notificationsModel, IShellLocks locks) : base(locks)
    {
      myNotificationsModel = notificationsModel;
    }

    public override void AddNewTask(Lifetime lifetime, RiderBackgroundTask riderTask)
    {
      // The task counter has no locking, so adding tasks must stay on the dispatcher thread, which
      // this line asserts.
      Locks.Dispatcher.AssertAccess();

      // The counter is pre-incremented, so the first task gets key 1 and the next gets 2.
      myNotificationsModel.Tasks.Add(lifetime, ++myTaskCounter, CreateAndInitTask(lifetime, riderTask));
    }
  }
}
