/*
 * Keeps the worker's registry of SQL projects: loaded projects in an observable map keyed by
 * project file path, unloaded ones in an observable set. Each add and remove runs under the shared
 * project model write lock and each lookup under its read lock, so these changes are serialized
 * with other project model edits that use the same lock.
 */
using JetBrains.Collections.Viewable;
using Rider.Sqlproj.Worker.Projects.Lock;
using Rider.Sqlproj.Worker.Utils;

namespace Rider.Sqlproj.Worker.Projects;

/// <summary>
/// Stores all known projects in the backend.<br />
/// Note: this storage is not project-wide!
/// </summary>
public class ProjectsStorage
{
  private readonly SqlProjectModelLock _projectModelLock;

  public ProjectsStorage(SqlProjectModelLock projectModelLock)
  {
    _projectModelLock = projectModelLock;
    LoadedProjects = new ViewableMap<FileSystemPath, SqlProject>();
    UnloadedProjects = new ViewableSet<UnloadedSqlProject>();
  }

  public ViewableMap<FileSystemPath, SqlProject> LoadedProjects { get; }
  public ViewableSet<UnloadedSqlProject> UnloadedProjects { get; }

  public void AddProject(SqlProject project)
  {
    using (_projectModelLock.UsingWriteLock())
      LoadedProjects.Add(project.ProjectFilePath, project);
  }

  public void RemoveProject(SqlProject project)
  {
    using (_projectModelLock.UsingWriteLock())
      LoadedProjects.Remove(project.ProjectFilePath);
  }

  public void AddUnloadedProject(UnloadedSqlProject projectPath)
  {
    using (_projectModelLock.UsingWriteLock())
      UnloadedProjects.Add(projectPath);
  }

  public void RemoveUnloadedProject(UnloadedSqlProject projectPath)
  {
    using (_projectModelLock.UsingWriteLock())
      UnloadedProjects.Remove(projectPath);
  }

  public SqlProject? GetProject(string projectPath)
  {
    // Parsing happens before the read lock is taken; the lookup returns null for any path not
    // currently loaded.
    var path = FileSystemPath.Parse(projectPath);
    using (_projectModelLock.UsingReadLock())
      return LoadedProjects.TryGetValue(path, out var project) ? project : null;
  }
}
