/*
 * Finds the projects touched by a tree of project-model changes and tests whether a project counts
 * as one to sync.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace Rider.Sqlproj.Host.Extensions;

internal static class ProjectModelExt
{
    public static IEnumerable<(IProject project, ProjectModelChange change)> GetProjectsChanges(
        this ProjectModelChange change)
    {
        // A null change gives an empty result rather than throwing.
        if (change == null)
            return EmptyList<(IProject, ProjectModelChange)>.Collection;

        List<(IProject project, ProjectModelChange change)> list = [];
        var queue = new Queue<ProjectModelChange>();
        queue.Enqueue(change);
        // The walk is breadth-first. A change whose element is a sync project is taken and its
        // children are not visited, while any other change has its children queued, so projects
        // nested under a taken project are skipped.
        while (queue.Count > 0)
        {
            var currentChange = queue.Dequeue();
            if (currentChange.ProjectModelElement is IProject project && project.IsSyncProject())
                list.Add((project, currentChange));
            else
            {
                foreach (var child in currentChange.GetChildren())
                    queue.Enqueue(child);
            }
        }

        return list;
    }

    public static bool IsSyncProject([NotNull] this IProject project)
    {
        return project.IsProjectFromUserView() && !project.IsSolutionFolder() && !project.IsSharedProject();
    }
}
