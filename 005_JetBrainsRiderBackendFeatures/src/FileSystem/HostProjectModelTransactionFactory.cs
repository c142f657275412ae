/*
 * Solution component that hands out HostProjectModelTransactionCookie instances in place of the
 * base factory's cookies. Each call first opens a document transaction through the document
 * transaction manager with the caller's arguments. It then wraps that transaction together with
 * the solution, the project model editor and the protocol filters.
 */
using JetBrains.Annotations;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Application.Progress;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.RdBackend.Common.Features.FileSystem;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.FileSystem
{
  [SolutionComponent]
  public class HostProjectModelTransactionFactory : ProjectModelTransactionFactory
  {
    /// <summary>
    /// Solution lifetime under which each cookie nests its own transaction lifetime, so the
    /// redirection and suspension of cookies still open end when the solution closes.
    /// </summary>
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly DelegateToProtocolFilters myDelegateToProtocolFilters;

    public HostProjectModelTransactionFactory([NotNull] Lifetime lifetime,
      [NotNull] ISolution solution,
      [NotNull] SolutionDocumentTransactionManager documentTransactionManager,
      [NotNull] IProjectModelEditor projectModelEditor,
      DelegateToProtocolFilters delegateToProtocolFilters)
      : base(documentTransactionManager, projectModelEditor)
    {
      myLifetime = lifetime;
      mySolution = solution;
      myDelegateToProtocolFilters = delegateToProtocolFilters;
    }

    public override IProjectModelTransactionCookie CreateTransactionCookie(DefaultAction defaultAction, string commandName, IUndoRedoHandler handler,
      bool optimizeChangesOnCommit, IProgressIndicator progressIndicator)
    {
      // Opened first because the new cookie hands it to the base cookie constructor.
      var documentTransactionCookie = DocumentTransactionManager.CreateTransactionCookie(defaultAction, commandName, handler, optimizeChangesOnCommit, progressIndicator);
      return new HostProjectModelTransactionCookie(myLifetime, mySolution, documentTransactionCookie, ProjectModelEditor, myDelegateToProtocolFilters);
    }
  }
}
