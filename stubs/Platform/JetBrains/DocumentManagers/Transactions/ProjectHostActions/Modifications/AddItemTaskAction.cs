// Stand-in for the vendor platform's AddItemTaskAction: adds a file to a project within a
// transaction.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Transaction;
using JetBrains.Util;

namespace JetBrains.DocumentManagers.Transactions.ProjectHostActions.Modifications
{
  public abstract class AddItemTaskAction
  {
    protected AddItemTaskAction(Lifetime lifetime, IProjectModelTransactionCookie cookie, IProject project, VirtualFileSystemPath location)
    {
      Cookie = cookie;
      Project = project;
      Location = location;
    }

    protected IProjectModelTransactionCookie Cookie { get; }
    protected IProject Project { get; }
    protected VirtualFileSystemPath Location { get; }

    /// <summary>Adds the file; the item is the project's once the transaction commits.</summary>
    public virtual IProjectItem Execute()
    {
      Cookie.AddFile(Project, Location);
      return new JetBrains.ProjectModel.Impl.ProjectFileImpl(Project, Location, BuildAction.NONE, new System.Collections.Generic.Dictionary<string, string>());
    }
  }
}
