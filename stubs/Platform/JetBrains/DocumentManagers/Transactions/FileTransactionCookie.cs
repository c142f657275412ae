// Stand-in for the vendor platform's transaction of the project model, for projects read from
// SDK-style project files: a file under the project's folder is an item of it already (the SDK's
// globs include it); a file outside is linked to it by a None item in the project file. Committing
// writes the project files and tells the change manager of the transaction.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Application.changes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Transaction;
using JetBrains.Util;

namespace JetBrains.DocumentManagers.Transactions
{
  public sealed class FileTransactionCookie : IProjectModelTransactionCookie
  {
    private readonly ISolution mySolution;
    private readonly DefaultAction myDefaultAction;
    private readonly List<Action> myChanges = new List<Action>();
    private bool myEnded;

    public FileTransactionCookie(ISolution solution, DefaultAction defaultAction, string title)
    {
      mySolution = solution;
      myDefaultAction = defaultAction;
      Title = title;
    }

    public string Title { get; }

    public void AddFile(IProject project, VirtualFileSystemPath location) => myChanges.Add(() =>
    {
      if (location.StartsWith(project.Location)) return;
      var include = Path.GetRelativePath(project.Location.FullPath, location.FullPath).Replace('/', '\\');
      EditProjectFile(project, root =>
      {
        if (root.Descendants().Any(e => (string)e.Attribute("Include") == include)) return;
        root.Add(new XElement("ItemGroup", new XElement("None", new XAttribute("Include", include))));
      });
    });

    public void Remove(IProjectItem item, bool removeFromDisk) => myChanges.Add(() =>
    {
      var project = item.GetProject();
      if (project != null && !item.Location.StartsWith(project.Location))
      {
        var include = Path.GetRelativePath(project.Location.FullPath, item.Location.FullPath).Replace('/', '\\');
        EditProjectFile(project, root => root.Descendants().Where(e => (string)e.Attribute("Include") == include).Remove());
      }
      if (removeFromDisk && item.Location.ExistsFile) File.Delete(item.Location.FileAccessPath);
    });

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
      foreach (var change in myChanges) change();
      mySolution.GetComponent<ChangeManager>().OnProviderChanged(mySolution, this);
    }

    public void Rollback() => myEnded = true;

    public void Dispose()
    {
      if (myDefaultAction == DefaultAction.Commit) Commit();
      else Rollback();
    }
  }
}
