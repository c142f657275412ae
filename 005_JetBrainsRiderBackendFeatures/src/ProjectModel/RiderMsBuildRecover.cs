/*
 * Reloads the solution when the MSBuild process exits unexpectedly. Each new session in the holder
 * gets a subscription, bound to that session's lifetime, to its unexpected-exit signal, and null
 * sessions are skipped. On exit it reloads the solution, shows a warning with the exit code, then
 * reloads the solution and all projects.
 */
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Notifications;

namespace JetBrains.Rider.Backend.Features.ProjectModel
{
  [ProjectsHostComponent]
  public class RiderMsBuildRecover
  {
    public RiderMsBuildRecover(Lifetime lifetime, ISolutionHost solutionHost, MsBuildSessionHolder holder,
        NotificationsModel notifications)
    {
      holder.SessionProperty.Change.Advise_HasNew(lifetime, args =>
      {
        var session = args.New;
        if (session == null)
          return;
        // Bound to SessionLifetime, so a replaced or ended session no longer triggers reloads.
        session.Connection.ProcessUnexpectedExited.Advise(session.SessionLifetime, code =>
        {
          solutionHost.ReloadSolution();

          var notificationModel = new NotificationModel(
            null,
            "Restarting MsBuild",
            $"MsBuild process was unexpectedly exited with code {code}. Process will be restarted and projects reloaded.",
            false,
            RdNotificationEntryType.WARN,
            new List<NotificationHyperlink>(),
            null);
          
          notifications.Notification(notificationModel);
          // The full reload of every project follows the notification.
          solutionHost.ReloadSolutionAndAllProjects();
        });
      });
    }
  }
}
