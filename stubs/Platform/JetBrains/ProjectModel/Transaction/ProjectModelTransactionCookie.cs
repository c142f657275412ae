// Stand-in for the vendor platform's project model transaction: it collects the files to add to
// and remove from projects; committing makes the changes (a removed file also leaves the disk where
// asked) and tells the change manager of them. A file under the project's folder is an item of an
// SDK-style project already (the SDK's globs include it), a classic project lists it under its build
// action, and a file outside is linked to the project by a None item in its project file. A file added to a solution folder is listed in its section of
// the solution file at once, as the platform's solution host does (only the telling of it waits for
// the commit). A folder added is created on disk. A file removed from the disk is deleted through
// the file system's write handler. A file added to a project gets the build action
// of the first new-file build action provider that applies to the project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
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
      if (item.GetProject() is { } itemProject && !item.Location.StartsWith(itemProject.Location))
      {
        var include = Path.GetRelativePath(itemProject.Location.FullPath, item.Location.FullPath).Replace('/', '\\');
        EditProjectFile(itemProject, element => element.Descendants().Where(e => (string)e.Attribute("Include") == include).Remove());
      }
      if (item is IProjectFile file && item.GetProject() is ProjectImpl project && project.RemoveFile(file))
      {
        if (removeFromDisk && file.Location.ExistsFile) PlatformUtil.FileSystemInteraction().WriteHandler.Delete(file.Location);
        root.AddChild(new ProjectModelChange(project, ProjectModelChangeType.NONE).AddChild(new ProjectItemChange(file, ProjectModelChangeType.REMOVED)));
      }
    });

    public void AddFile(IProject project, VirtualFileSystemPath location)
    {
      if (project is SolutionFolderImpl folder)
      {
        if (folder.AddFile(location) is { } item)
          myChanges.Add(root => root.AddChild(new ProjectModelChange(folder, ProjectModelChangeType.NONE).AddChild(new ProjectItemChange(item, ProjectModelChangeType.ADDED))));
        return;
      }
      AddProjectFile(project, location);
    }

    /// <summary>The file joins the project at once; the project file lists it (with its metadata) under its build action where it lies outside the project's folder, and the change is told at the commit.</summary>
    public IProjectFile AddFile(IProjectFolder parent, VirtualFileSystemPath location, JetBrains.DocumentManagers.Transactions.ProjectHostActions.FileCreationParameters parameters)
    {
      var project = parent.GetProject();
      // Parameters without a build action take the one that the new file's providers give.
      var buildAction = parameters.BuildAction ?? NewFileBuildAction(project, parent, location);
      if (!location.StartsWith(project.Location))
      {
        var include = Path.GetRelativePath(project.Location.FullPath, location.FullPath).Replace('/', '\\');
        EditProjectFile(project, element =>
        {
          var ns = element.Name.Namespace;
          element.Add(new XElement(ns + "ItemGroup", new XElement(ns + buildAction.Name, new XAttribute("Include", include),
            parameters.Metadata.Values.Select(pair => new XElement(ns + pair.Key, pair.Value)))));
        });
      }
      var file = (project as ProjectImpl)?.AddFile(location, buildAction);
      if (file != null)
        myChanges.Add(root => root.AddChild(new ProjectModelChange(project, ProjectModelChangeType.NONE).AddChild(new ProjectItemChange(file, ProjectModelChangeType.ADDED))));
      return file;
    }

    private void AddProjectFile(IProject project, VirtualFileSystemPath location) => myChanges.Add(root =>
    {
      var folder = Equals(location.Parent, project.Location) ? (IProjectFolder)project : new ProjectFolderImpl(project, location.Parent);
      var buildAction = NewFileBuildAction(project, folder, location);
      // A classic project lists each of its files; an SDK-style one, only those outside its folder.
      if (!location.StartsWith(project.Location) || project is ProjectImpl { IsSdkStyle: false })
      {
        var include = Path.GetRelativePath(project.Location.FullPath, location.FullPath).Replace('/', '\\');
        EditProjectFile(project, element =>
        {
          if (element.Descendants().Any(e => (string)e.Attribute("Include") == include)) return;
          var ns = element.Name.Namespace;
          element.Add(new XElement(ns + "ItemGroup", new XElement(ns + (buildAction == BuildAction.NONE || !location.StartsWith(project.Location) ? "None" : buildAction.Name), new XAttribute("Include", include))));
        });
      }
      if ((project as ProjectImpl)?.AddFile(location, buildAction) is { } file)
        root.AddChild(new ProjectModelChange(project, ProjectModelChangeType.NONE).AddChild(new ProjectItemChange(file, ProjectModelChangeType.ADDED)));
    });

    private BuildAction NewFileBuildAction(IProject project, IProjectFolder folder, VirtualFileSystemPath location) =>
      mySolution.GetComponents(typeof(JetBrains.DocumentManagers.Transactions.ProjectHostActions.NewFileBuildActionProvider))
        .Cast<JetBrains.DocumentManagers.Transactions.ProjectHostActions.NewFileBuildActionProvider>()
        .FirstOrDefault(provider => provider.IsApplicable(project))?.GetBuildAction(folder, location) ?? BuildAction.NONE;

    /// <summary>An SDK-style project has each folder below its own already, so only a folder outside it can be added.</summary>
    public bool CanAddFolder(IProjectFolder parent, string name, VirtualFileSystemPath location, out string reason)
    {
      var project = parent.GetProject();
      reason = project.IsDotNetCoreProject() && location.StartsWith(project.Location) ? "The project's SDK includes the folder already" : null;
      return reason == null;
    }

    /// <summary>Creates the folder on disk, where the project's SDK finds it.</summary>
    public IProjectFolder AddFolder(IProjectFolder parent, string name)
    {
      var location = parent.Location / name;
      Directory.CreateDirectory(location.FileAccessPath);
      return new ProjectFolderImpl(parent.GetProject(), location);
    }

    /// <summary>A reference can be removed from a project that has a project file, to a project of the solution.</summary>
    public bool CanRemoveModuleReference(IProjectToProjectReference reference, out string reason)
    {
      reason = reference.GetProject() is ProjectImpl && reference.ResolveResult() != null ? null : "The reference is not one of a project of the solution";
      return reason == null;
    }

    /// <summary>The project file drops its ProjectReference items to the referenced project at the commit.</summary>
    public void RemoveModuleReference(IProjectToProjectReference reference)
    {
      var project = reference.GetProject();
      var referenced = reference.ResolveResult().ProjectFileLocation;
      myChanges.Add(root =>
      {
        EditProjectFile(project, element => element.Descendants().Where(e => e.Name.LocalName == "ProjectReference" &&
          (string)e.Attribute("Include") is { } include &&
          Path.GetFullPath(Path.Combine(project.Location.FullPath, include.Replace('\\', '/'))) == referenced.FullPath).Remove());
        root.AddChild(new ProjectModelChange(project, ProjectModelChangeType.NONE));
      });
    }

    private static void EditProjectFile(IProject project, Action<XElement> edit)
    {
      var document = XDocument.Load(project.ProjectFileLocation.FileAccessPath, LoadOptions.PreserveWhitespace);
      edit(document.Root!);
      document.Save(project.ProjectFileLocation.FileAccessPath);
    }

    public void Commit()
    {
      if (myEnded) return;
      myEnded = true;
      var root = new ProjectModelChange(null, ProjectModelChangeType.NONE);
      foreach (var change in myChanges) change(root);
      mySolution.GetComponent<ChangeManager>().OnProviderChanged(mySolution, root);
    }

    public TransactionCommitResult Commit(JetBrains.Application.Progress.IProgressIndicator progress)
    {
      Commit();
      return new TransactionCommitResult(true, null, null);
    }

    public void Rollback() => myEnded = true;

    public void Dispose()
    {
      if (myDefaultAction == DefaultAction.Commit) Commit();
      else Rollback();
    }
  }
}
