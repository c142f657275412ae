// Stand-in for the vendor platform's AddItemPreserveDirectoriesTaskAction: adds a file below the
// project's folder at its place there.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Transaction;
using JetBrains.Util;

namespace JetBrains.DocumentManagers.Transactions.ProjectHostActions.Modifications
{
  public sealed class AddItemPreserveDirectoriesTaskAction : AddItemTaskAction
  {
    public AddItemPreserveDirectoriesTaskAction(Lifetime lifetime, IProjectModelTransactionCookie cookie, IProject project, VirtualFileSystemPath location)
      : base(lifetime, cookie, project, location) { }
  }
}
