// Stand-in for the vendor platform's project model transaction: it collects the files to add to
// and remove from projects; committing makes the changes (a removed file also leaves the disk where
// asked) and tells the change manager of them.
using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Application.changes;
using JetBrains.Application.Components;
using JetBrains.ProjectModel.Impl;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Transaction
{
  public sealed class ProjectModelTransactionCookie : IProjectModelTransactionCookie
  {
    private readonly ISolution mySolution;
    private readonly DefaultAction myDefaultAction;
    private readonly List<Action<ProjectModelChange>> myChanges = new List<Action<ProjectModelChange>>();
    private bool myEnded;

    public ProjectModelTransactionCookie(ISolution solution, DefaultAction defaultAction, string title)
    {
      mySolution = solution;
      myDefaultAction = defaultAction;
      Title = title;
    }

    public string Title { get; }

    public void Remove(IProjectItem item, bool removeFromDisk) => myChanges.Add(root =>
    {
      if (item is IProjectFile file && item.GetProject() is ProjectImpl project && project.RemoveFile(file))
      {
        if (removeFromDisk && file.Location.ExistsFile) File.Delete(file.Location.FileAccessPath);
        root.AddChild(new ProjectModelChange(project, ProjectModelChangeType.NONE).AddChild(new ProjectItemChange(file, ProjectModelChangeType.REMOVED)));
      }
    });

    public void AddFile(IProject project, VirtualFileSystemPath location) => myChanges.Add(root =>
    {
      var buildAction = project.IsSqlProject() && location.FullPath.EndsWith(".sql", StringComparison.OrdinalIgnoreCase) ? BuildAction.BUILD : BuildAction.NONE;
      if ((project as ProjectImpl)?.AddFile(location, buildAction) is { } file)
        root.AddChild(new ProjectModelChange(project, ProjectModelChangeType.NONE).AddChild(new ProjectItemChange(file, ProjectModelChangeType.ADDED)));
    });

    public void Commit()
    {
      if (myEnded) return;
      myEnded = true;
      var root = new ProjectModelChange(null, ProjectModelChangeType.NONE);
      foreach (var change in myChanges) change(root);
      mySolution.GetComponent<ChangeManager>().OnProviderChanged(mySolution, root);
    }

    public void Rollback() => myEnded = true;

    public void Dispose()
    {
      if (myDefaultAction == DefaultAction.Commit) Commit();
      else Rollback();
    }
  }
}
