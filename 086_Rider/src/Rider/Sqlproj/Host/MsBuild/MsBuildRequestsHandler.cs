/*
 * Wires frontend protocol requests to backend handlers once solution loading reaches the Done
 * stage. The constructor keeps the solution, lock and project-view services. It then queues a load
 * task that subscribes to database-reference sessions and binds the add-variable and edit-variable
 * calls to VariablesEditor. Each reference session resolves its project under a read lock and
 * hands it to AddDatabaseReferenceSession.
 */
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using Rider.Sqlproj.Host.MsBuild.References;
using Rider.Sqlproj.Host.MsBuild.Variables;

namespace Rider.Sqlproj.Host.MsBuild;

[SolutionComponent]
public class MsBuildRequestsHandler
{
    private readonly ISolution _mySolution;
    private readonly IShellLocks _locks;
    private readonly ProjectModelViewHost _myProjectModelViewHost;

    public MsBuildRequestsHandler(Lifetime lifetime, ISolution solution, IShellLocks locks, VariablesEditor variablesEditor, ProjectModelViewHost host, ISolutionLoadTasksScheduler solutionLoadTasksScheduler)
    {
        _mySolution = solution;
        _locks = locks;
        _myProjectModelViewHost = host;
        var models = solution.GetProtocolSolution().GetIdeaToRiderModel();

        // The bindings are registered from a load task of kind Done, not directly in the
        // constructor, so handlers attach only when the scheduler runs that task.
        solutionLoadTasksScheduler.EnqueueTask(new SolutionLoadTask(GetType(), "Listening to MSBuild requests", SolutionLoadTaskKinds.Done,
            () =>
            {
                // View calls the handler for each session present or later added while lifetime
                // lives, and passes each one its own session lifetime.
                models.AddDatabaseReferenceSessions.View(lifetime,
                    (sessionLifetime, sessionId, session) =>
                        AddDatabaseReferenceSessionsHandler(sessionLifetime, sessionId, session));
                models.AddVariable.SetVoid(variablesEditor.AddVariable);
                models.EditVariable.SetVoid(variablesEditor.EditVariable);
            }));
    }

    private void AddDatabaseReferenceSessionsHandler(Lifetime lifetime, int sessionId,
        RdAddDatabaseReferenceSession sessionModel)
    {
        // Resolving the project through the view host reads the project model, hence the read
        // lock; GetItemOrThrow throws when the id is unknown.
        using (ReadLockCookie.Create())
        {
            var project = _myProjectModelViewHost.GetItemOrThrow<IProject>(sessionModel.ProjectId);
            new AddDatabaseReferenceSession(_locks, _mySolution, project, sessionModel);
        }
    }
}
