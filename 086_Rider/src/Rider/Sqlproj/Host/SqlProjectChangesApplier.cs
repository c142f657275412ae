/*
 * Applies file additions and removals requested by the worker to a project in the solution. Apply
 * must run on the main thread; it looks the project up by GUID and either reports that it was not
 * found or edits it. The edit runs inside a write lock, a batch change cookie and a transaction
 * that commits by default. Removals run before additions, and any exception during the edit is
 * logged and returned as a failure result instead of being thrown.
 */
using System;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.ProjectModel.Transaction;
using JetBrains.Application.Progress;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentManagers.Transactions.ProjectHostActions.Modifications;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;

namespace Rider.Sqlproj.Host;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
internal class SqlProjectChangesApplier
{
    private readonly ILogger logger;
    private readonly ISolution solution;

    public SqlProjectChangesApplier(ILogger logger, ISolution solution)
    {
        this.logger = logger;
        this.solution = solution;
    }

    public RdSqlProjectApplyChangesResult Apply(RdSqlProjectApplyChangesRequest request)
    {
        solution.Locks.AssertMainThread();
        var project = GetProjectById(request.ProjectId);
        
        return project == null
            ? new RdSqlProjectApplyChangesFailed("Project was not found")
            : DoUpdate(project, request);
    }
    
    private RdSqlProjectApplyChangesResult DoUpdate(IProject project,
        RdSqlProjectApplyChangesRequest projectChanges)
    {
        try
        {
            // The write lock is taken first, then the batch cookie, then the transaction. The
            // using blocks dispose them in reverse order, so the transaction ends while the lock
            // is still held.
            using (solution.Locks.UsingWriteLock())
            using (new ProjectModelBatchChangeCookie(project.GetSolution(),
                       taskExecutor: SimpleTaskExecutor.Instance))
            using (var cookie = project.GetSolution().CreateTransactionCookie(DefaultAction.Commit, title: "SQL Project Model Modification"))
            {
                EditProject(project, projectChanges, cookie);
            }
        }
        catch (Exception ex)
        {
            logger.Error(ex, "Error during Sql Project update");
            return new RdSqlProjectApplyChangesFailed("Update of a project failed");
        }
        return new RdSqlProjectApplyChangesSucceeded();

    }
    
    private void EditProject(IProject project, RdSqlProjectApplyChangesRequest projectChanges,
        IProjectModelTransactionCookie cookie)
    {
        // Removals go first, before AddFile checks whether an item already exists at a path.
        foreach (var removedFile in projectChanges.RemovedFiles)
            RemoveFile(project, cookie, removedFile);

        foreach (var addedFile in projectChanges.AddedFiles)
            AddFile(project, cookie, addedFile);
    }

    private void AddFile(IProject project, IProjectModelTransactionCookie cookie, string path)
    {
        var location = path.ParseVirtualPathSafe(project.Location.InteractionContext);
        
        // Paths that fail to parse are ignored, and so are paths that already have a project item.
        if (location.IsNullOrEmpty())
            return;
        
        if (project.FindProjectItemsByLocation(location).Any())
            return;

        // The task action lives only for this call. Paths under the project directory are added
        // keeping their folder structure; other paths are added as links.
        Lifetime.Using(lifetime =>
        {
            AddItemTaskAction addTransactionAction;
            
            if (project.Location.IsPrefixOf(location))
            {
                addTransactionAction = new AddItemPreserveDirectoriesTaskAction(lifetime, cookie, project, location);
            }
            else
            {
                addTransactionAction = new AddItemAsLinkTaskAction(lifetime, cookie, project, location);
            }
            
            addTransactionAction.Execute();
        });
    }
    
 
    private static void RemoveFile(IProject project, IProjectModelTransactionCookie cookie, string path)
    {
        var pathToRemove = path.ParseVirtualPathSafe(project.Location.InteractionContext);

        if (pathToRemove.IsNullOrEmpty())
            return;

        // The matches are copied to a list before any item is removed. Every item found at the
        // path is removed, not only the first.
        foreach (var item in project.FindProjectItemsByLocation(pathToRemove).ToList())
        {
            cookie.Remove(item, false);
        }
    }

    private IProject GetProjectById(Guid projectId)
    {
        // Only the first project mark with this GUID is used. With no match the method returns
        // null, which Apply turns into the not-found result.
        var mark = solution.ProjectsHostContainer().GetComponent<ISolutionStructureContainer>().GetProjectsByGuid(projectId).FirstOrDefault();

        return mark != null ? solution.GetProjectByMark(mark) : null;
    }
}
