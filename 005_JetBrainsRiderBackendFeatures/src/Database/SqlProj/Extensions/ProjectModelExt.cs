/*
 * Helpers over the project model for SQL projects. They collect the synchronizable projects
 * touched by a project model change and decide which projects count as such. They also gather a
 * project part's reference items and find the XML schema collection file that matches a name and
 * schema.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Extensions
{
  internal static class ProjectModelExt
  {
    /// <summary>
    /// Walks the change tree breadth-first. When it reaches a synchronizable project it records
    /// that project with its change and does not go deeper. Otherwise it queues the element's
    /// children. A null change gives an empty result.
    /// </summary>
    public static IEnumerable<(IProject, ProjectModelChange)> GetProjectsChanges(this ProjectModelChange change)
    {
      if (change == null)
        return EmptyList<(IProject, ProjectModelChange)>.Collection;

      var projectsForProcessing = new List<(IProject project, ProjectModelChange change)>();
      var queue = new Queue<ProjectModelChange>();
      queue.Enqueue(change);
      while (queue.Count > 0)
      {
        var processingChange = queue.Dequeue();
        if (processingChange.ProjectModelElement is IProject project && project.IsSyncProject())
          projectsForProcessing.Add((project, processingChange));
        else
          foreach (var child in processingChange.GetChildren())
            queue.Enqueue(child);
      }

      return projectsForProcessing;
    }

    /// <summary>
    /// True only for a project shown in the user's view that is neither a solution folder nor a
    /// shared project.
    /// </summary>
    public static bool IsSyncProject([NotNull] this IProject project)
    {
      return project.IsProjectFromUserView() &&
             !project.IsSolutionFolder() &&
             !project.IsSharedProject();
    }

    public static IEnumerable<MsBuildProjectItem> GetAllReferencesForSqlProj(
      this MsBuildProjectPart projectPart)
    {
      // Union removes duplicate items and keeps the order ProjectReference, Reference, then
      // ArtifactReference.
      return projectPart.GetItems("ProjectReference")
        .Union(projectPart.GetItems("Reference"))
        .Union(projectPart.GetItems("ArtifactReference"));
    }

    public static IProjectFile FindXmlSchemaCollection(this IProject project, string name, string schema)
    {
      // The build action is checked only against this single target framework id.
      var targetFrameworkId = project.GetRandomTargetFrameworkId();
      
      // Returns the first file with the Build action whose XMLSchemaCollectionName and
      // RelationalSchema properties both equal the arguments under case-sensitive string equality,
      // or null if none does.
      return project.GetAllProjectFiles(x => IsBuildAction(x, targetFrameworkId))
        .FirstOrDefault(x => HasSameName(x, name) && HasSameSchema(x, schema));
    }

    private static bool IsBuildAction(IProjectFile file, TargetFrameworkId targetFrameworkId)
      => file.Properties.GetBuildAction(targetFrameworkId) == BuildAction.BUILD;

    private static bool HasSameName(IProjectFile file, string name)
      => file.Properties.PropertiesCollection.GetReadOnlyValueSafe("XMLSchemaCollectionName") == name;

    private static bool HasSameSchema(IProjectFile file, string schemaName) =>
      file.Properties.PropertiesCollection.GetReadOnlyValueSafe("RelationalSchema") == schemaName;
  }
}
