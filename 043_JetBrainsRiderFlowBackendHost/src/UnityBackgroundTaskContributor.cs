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
                // The view is bound to the component lifetime, not the session lifetime, so it
                // outlives a single connection; each entry is removed when its task lifetime ends.
                manager.BackgroundTasks.View(lifetime, (taskLifetime, id, task) =>
                {
                    var notificationModel =
                        RdBackgroundTaskAdapter.CreateAndInit(taskLifetime, task, manager.Locks);

                    notificationsModelTasks.Add(taskLifetime, id, notificationModel);
                });
            });
        }
    }
}
