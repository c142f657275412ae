using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.BackgroundTask;
using JetBrains.RdBackend.Common.Features.BackgroundTasks;
using JetBrains.Collections.Viewable;

namespace JetBrains.RiderFlow.BackendHost
{
    [SolutionComponent]
    public class UnityBackgroundTaskContributor
    {
        public UnityBackgroundTaskContributor(Lifetime lifetime, UnityProtocolController protocolController,
            BackgroundProgressManager manager)
        {
            // On each connection, every background task maps to a protocol entry.
            protocolController.UnityConnectionAlive.WhenTrue(lifetime, sessionLifetime =>
            {
                var notificationsModelTasks = protocolController.GetModel<BackgroundTasksModel>().Tasks;
                // The view is bound to the session lifetime, so it ends with a single connection;
                // each entry is removed when its task lifetime or the session ends.
                manager.BackgroundTasks.View(sessionLifetime, (taskLifetime, id, task) =>
                {
                    var notificationModel =
                        RdBackgroundTaskAdapter.CreateAndInit(taskLifetime, task, manager.Locks);

                    notificationsModelTasks.Add(taskLifetime, id, notificationModel);
                });
            });
        }
    }
}
