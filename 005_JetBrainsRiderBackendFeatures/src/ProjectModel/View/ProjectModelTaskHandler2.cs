/*
 * Connects the solution's protocol project-model tasks to backend web reference handling. The
 * constructor registers the handler for UpdateWebReference calls. It also queues a solution-load
 * task that starts watching the WebReferenceSessions collection once caches are loaded. For each
 * session entry, a WebReferenceSession is built for the project or web reference folder named by
 * the entry's id, and its control is stored in the entry's Content. Both the session and update
 * paths resolve ids through ProjectModelViewHost while holding a read lock.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.Progress;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.WebServices.WebReferences;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.Util;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.View
{
    [SolutionComponent]
    public class ProjectModelTaskHandler2
    {   
        private readonly ISolution mySolution;
        private readonly ProjectModelViewHost myProjectModelViewHost;

        public ProjectModelTaskHandler2(Lifetime lifetime, ISolution solution, ProjectModelViewHost host,
            ISolutionLoadTasksScheduler solutionLoadTasksScheduler)
        {
            mySolution = solution;
            myProjectModelViewHost = host;

            var tasks = solution.GetProtocolSolution().GetProjectModelTasks();
            tasks.UpdateWebReference.Set(UpdateWebReferenceHandler);

            // Watching sessions is deferred to the LoadCachesDone stage rather than started in the
            // constructor; the component lifetime bounds the subscription.
            solutionLoadTasksScheduler.EnqueueTask(new SolutionLoadTask(@"Advice for project model task sessions",
                SolutionLoadTaskKinds.LoadCachesDone, () => { tasks.WebReferenceSessions.View(lifetime, WebReferenceSessionsHandler); }));
        }

        /// <summary>
        /// Called per session entry; the lifetime it receives is passed to the new
        /// WebReferenceSession, so the session is tied to that entry rather than to the component.
        /// </summary>
        private void WebReferenceSessionsHandler(Lifetime lifetime, int sessionId,
            RdWebReferenceSessionBase sessionModel)
        {
            using (ReadLockCookie.Create())
            {
                WebReferenceSession session;
                switch (sessionModel)
                {
                    case RdAddWebReferenceSession addWebReferenceSession:
                        // GetItemOrThrow throws on an unknown id, so a stale ProjectId ends the
                        // handler with an exception instead of producing a session.
                        var project = myProjectModelViewHost.GetItemOrThrow<IProject>(addWebReferenceSession.ProjectId);
                        session = new WebReferenceSession(lifetime, project);
                        break;


                    case RdEditWebReferenceSession editWebReferenceSession:
                        var webReference =
                            myProjectModelViewHost.GetItemOrThrow<WebReferenceView>(editWebReferenceSession
                                .WebReferenceId);
                        session = new WebReferenceSession(lifetime,
                            webReference.ProjectFolder.GetProject().NotNull("webReference.ProjectFolder.GetProject()"),
                            webReference.ProjectFolder);
                        break;
                    // Any other session kind is ignored and its Content is left unset.
                    default:
                        return;
                }

                sessionModel.Content.SetValue(session.CreateControl());
            }
        }

        private Unit UpdateWebReferenceHandler(RdUpdateWebReferenceCommand command, IProgressIndicator pi)
        {
            // Checked before any lock is taken or item resolved, so an unready project model stops
            // the update at the start.
            mySolution.AssertProjectModelReadyToModifications();

            // Lifetime.Using ends the lifetime when the lambda returns, so anything
            // WebReferenceUpdater binds to it lasts only for this update; the Unit result only
            // satisfies the protocol call's signature.
            Lifetime.Using(lifetime =>
            {
                using (ReadLockCookie.Create())
                {
                    var projectWebReference =
                        myProjectModelViewHost.GetItemOrThrow<WebReferenceView>(command.Id);
                    WebReferenceUpdater.Update(lifetime, projectWebReference.ProjectFolder, pi);
                }
            });
            return Unit.Instance;
        }
    }
}
