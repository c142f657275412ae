// Stand-in for the vendor platform's IProjectModelTransactionCookie: a change of the project model
// that takes effect when it ends (committed), and tells of what changed then.
using System;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Transaction
{
  public interface IProjectModelTransactionCookie : IDisposable
  {
    void Remove(IProjectItem item, bool removeFromDisk);
    void AddFile(IProject project, VirtualFileSystemPath location);
    void Commit();
    void Rollback();
  }
}
