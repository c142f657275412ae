// Stand-in for the vendor platform's AddItemAsLinkTaskAction: adds a file outside the project's
// folder as a link.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Transaction;
using JetBrains.Util;

namespace JetBrains.DocumentManagers.Transactions.ProjectHostActions.Modifications
{
  public sealed class AddItemAsLinkTaskAction : AddItemTaskAction
  {
    public AddItemAsLinkTaskAction(Lifetime lifetime, IProjectModelTransactionCookie cookie, IProject project, VirtualFileSystemPath location)
      : base(lifetime, cookie, project, location) { }
  }
}
