// Stand-in for the vendor platform's ProjectModelTransactionFactory: makes the solution's project
// model transactions (a solution component derived from it takes its place; the solution's
// CreateTransactionCookie goes through it). Its cookie owns a document transaction and makes the
// project changes through the editor, committing or rolling back at its end as the document
// transaction's default action says.
using JetBrains.Application.Progress;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.DocumentManagers.Transactions
{
  /// <summary>
  /// Makes project model cookies that pair a document transaction cookie with a second project
  /// model cookie, built from the editor's solution and from the document cookie's default action
  /// and command name. Every change, commit and rollback goes to that second cookie, and disposing
  /// ends it before the document cookie.
  /// </summary>
  public class ProjectModelTransactionFactory
  {
    public ProjectModelTransactionFactory(SolutionDocumentTransactionManager documentTransactionManager, IProjectModelEditor projectModelEditor)
    {
      DocumentTransactionManager = documentTransactionManager;
      ProjectModelEditor = projectModelEditor;
    }

    protected SolutionDocumentTransactionManager DocumentTransactionManager { get; }
    protected IProjectModelEditor ProjectModelEditor { get; }

    public virtual IProjectModelTransactionCookie CreateTransactionCookie(DefaultAction defaultAction, string commandName, IUndoRedoHandler handler,
      bool optimizeChangesOnCommit, IProgressIndicator progressIndicator) =>
      new ProjectModelTransactionCookie(DocumentTransactionManager.CreateTransactionCookie(defaultAction, commandName, handler, optimizeChangesOnCommit, progressIndicator), ProjectModelEditor);

    public class ProjectModelTransactionCookie : IProjectModelTransactionCookie
    {
      private readonly ITransactionCookie myDocumentTransactionCookie;
      private readonly IProjectModelTransactionCookie myChanges;

      public ProjectModelTransactionCookie(ITransactionCookie documentTransactionCookie, IProjectModelEditor projectModelEditor)
      {
        myDocumentTransactionCookie = documentTransactionCookie;
        myChanges = new JetBrains.ProjectModel.Transaction.ProjectModelTransactionCookie(projectModelEditor.Solution,
          documentTransactionCookie.DefaultAction, documentTransactionCookie.CommandName);
      }

      public void Remove(IProjectItem item, bool removeFromDisk) => myChanges.Remove(item, removeFromDisk);
      public void AddFile(IProject project, VirtualFileSystemPath location) => myChanges.AddFile(project, location);
      public IProjectFile AddFile(IProjectFolder parent, VirtualFileSystemPath location, ProjectHostActions.FileCreationParameters parameters) =>
        myChanges.AddFile(parent, location, parameters);
      public bool CanAddFolder(IProjectFolder parent, string name, VirtualFileSystemPath location, out string reason) =>
        myChanges.CanAddFolder(parent, name, location, out reason);
      public IProjectFolder AddFolder(IProjectFolder parent, string name) => myChanges.AddFolder(parent, name);
      public bool CanRemoveModuleReference(IProjectToProjectReference reference, out string reason) =>
        myChanges.CanRemoveModuleReference(reference, out reason);
      public void RemoveModuleReference(IProjectToProjectReference reference) => myChanges.RemoveModuleReference(reference);
      public void Commit() => myChanges.Commit();
      public TransactionCommitResult Commit(IProgressIndicator progress) => myChanges.Commit(progress);
      public void Rollback() => myChanges.Rollback();

      public virtual void Dispose()
      {
        myChanges.Dispose();
        myDocumentTransactionCookie.Dispose();
      }
    }
  }
}
