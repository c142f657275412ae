// Stand-in for the vendor platform's helper that runs a change of the project model in a
<<<<<<< HEAD
// transaction that commits when it ends.
using System;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.ProjectModel.Transaction;
=======
// transaction that commits when it ends. The stand-in's changes (edits of project files through
// the project hosts) are made as they run; the SDK-style projects it loads take the files of their
// folders, so a file added needs no change and a file removed from disk leaves the project.
using System;
using System.IO;
using JetBrains.ProjectModel.Transaction;
using JetBrains.Util;
>>>>>>> task-005d

namespace JetBrains.ProjectModel
{
  public static class SolutionTransactionEx
  {
    public static void InvokeUnderTransaction(this ISolution solution, Action<IProjectModelTransactionCookie> action)
    {
<<<<<<< HEAD
      using var cookie = solution.CreateTransactionCookie(DefaultAction.Commit, "Project model change");
      action(cookie);
    }
=======
      using var cookie = new Cookie();
      action(cookie);
    }

    private sealed class Cookie : IProjectModelTransactionCookie
    {
      public void Remove(IProjectItem item, bool removeFromDisk)
      {
        if (removeFromDisk && item.Location.ExistsFile) File.Delete(item.Location.FullPath);
      }

      public void AddFile(IProject project, VirtualFileSystemPath location) { }
      public void Commit() { }
      public void Rollback() { }
      public void Dispose() => Commit();
    }
>>>>>>> task-005d
  }
}
