/*
 * Wraps a viewable map whose key is the full path of each project file. Adding, lookup and the
 * contains check use the file's current location. Removal prefers the old location of a
 * ProjectItemChange, so a moved or renamed file is removed under the key it was added with.
 */
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Files
{
  internal class SqlProjectFilesStorage
  {
    private readonly IViewableMap<string, RdSqlProjectFile> myRdSqlProjectFiles;
    public SqlProjectFilesStorage(IViewableMap<string, RdSqlProjectFile> rdSqlProjectFiles)
    {
      myRdSqlProjectFiles = rdSqlProjectFiles;
    }

    public void AddFile([NotNull] IProjectFile projectFile, [NotNull] RdSqlProjectFile rdSqlProjectFile)
    {
      var filePath = projectFile.Location.FullPath;
      // SqlProjectFiles checks ContainsFile before calling this, so each path is added once.
      myRdSqlProjectFiles.Add(filePath, rdSqlProjectFile);
    }

    public void RemoveFile([NotNull] IProjectFile projectFile, [NotNull] ProjectModelChange change)
    {
      // Example: a file moved from a/x.sql to b/x.sql was stored under a/x.sql; OldLocation
      // supplies that key, while Location would already be b/x.sql.
      var currentFilePath = (change as ProjectItemChange)?.OldLocation ?? projectFile.Location;
      myRdSqlProjectFiles.Remove(currentFilePath.FullPath);
    }

    public bool ContainsFile([NotNull] IProjectFile projectFile)
    {
      var projectFilePath = projectFile.Location.FullPath;
      return myRdSqlProjectFiles.ContainsKey(projectFilePath);
    }

    [CanBeNull]
    public RdSqlProjectFile GetRdFile([NotNull] IProjectFile projectFile)
    {
      var filePath = projectFile.Location.FullPath;
      // Returns null when the path is not stored.
      return myRdSqlProjectFiles.GetValueSafe(filePath);
    }
  }
}
