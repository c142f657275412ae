// Stand-in for the vendor platform's IProjectModelTransactionCookie: a change of the project model
// that takes effect when it ends (committed), and tells of what changed then.
using System;
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public interface IProjectModelTransactionCookie : IDisposable
  {
    void Remove(IProjectItem item, bool removeFromDisk);
    void AddFile(IProject project, VirtualFileSystemPath location);
    /// <summary>Adds the file to the folder's project, in the folder that holds it.</summary>
    void AddFile(IProjectFolder parent, VirtualFileSystemPath location) => AddFile(parent.GetProject(), location);
    /// <summary>Adds the file to the folder's project with the build action and metadata given; the file.</summary>
    IProjectFile AddFile(IProjectFolder parent, VirtualFileSystemPath location, JetBrains.DocumentManagers.Transactions.ProjectHostActions.FileCreationParameters parameters);
    /// <summary>Whether a folder of the name can be added to the parent; the reason where not.</summary>
    bool CanAddFolder(IProjectFolder parent, string name, VirtualFileSystemPath location, out string reason);
    IProjectFolder AddFolder(IProjectFolder parent, string name);
    /// <summary>Whether the project's reference to another project can be removed; the reason where not.</summary>
    bool CanRemoveModuleReference(IProjectToProjectReference reference, out string reason);
    void RemoveModuleReference(IProjectToProjectReference reference);
    void Commit();
    TransactionCommitResult Commit(JetBrains.Application.Progress.IProgressIndicator progress);
    void Rollback();
  }
}
