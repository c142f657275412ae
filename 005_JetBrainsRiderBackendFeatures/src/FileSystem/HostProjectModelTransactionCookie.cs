/*
 * Wraps a project model transaction so that, while it is open, file writes through the platform's
 * file-system interaction go to a DelegateToProtocolHandler. That handler is built from the
 * solution's protocol file-system model and the given filters. Asynchronous project reloads are
 * also suspended for the same period. Both effects are bound to one lifetime nested in the
 * solution lifetime, which ends when Dispose terminates it or earlier if the solution lifetime
 * ends.
 */
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentManagers.Transactions.ProjectHostActions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.RdBackend.Common.Features.FileSystem;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.FileSystem
{
  public class HostProjectModelTransactionCookie : ProjectModelTransactionFactory.ProjectModelTransactionCookie, IHostProjectModelTransactionCookie
  {
    private readonly IProjectModelEditor myProjectModelEditor;
    /// <summary>
    /// Owns the scope of both the write-handler override and the reload suspension; only Dispose
    /// terminates it directly.
    /// </summary>
    private readonly LifetimeDefinition myTransactionLifetimeDefinition;

    public HostProjectModelTransactionCookie([NotNull] Lifetime solutionLifetime, [NotNull] ISolution solution, 
      [NotNull] ITransactionCookie documentTransactionCookie, IProjectModelEditor projectModelEditor,
      DelegateToProtocolFilters delegateToProtocolFilters) 
      : base(documentTransactionCookie, projectModelEditor)
    {
      myProjectModelEditor = projectModelEditor;
      myTransactionLifetimeDefinition = solutionLifetime.CreateNested();
      var fileSystemModel = solution.GetProtocolSolution().GetFileSystemModel();

      PlatformUtil.FileSystemInteraction().OverrideWriteHandler(myTransactionLifetimeDefinition.Lifetime,
        originalHandler => new DelegateToProtocolHandler(originalHandler, fileSystemModel, delegateToProtocolFilters));

      // Suspend external project reloads until this transaction is complete, otherwise we can delete user modifications
      // This is not unpop-able. If we undo file deletion, we will re-add the file to the project, and suspension will
      // not stop that
      solution.ProjectsHostContainer().GetComponent<ISolutionHost>().SuspendAsyncProjectsReloading(myTransactionLifetimeDefinition.Lifetime);
    }

    public override void Dispose()
    {
      base.Dispose();
      // Terminated after base disposal, so whatever the base does while finishing the transaction
      // still runs with writes redirected and reloads suspended.
      myTransactionLifetimeDefinition.Terminate();
    }

    /// <summary>
    /// Throws InvalidCastException unless the editor passed to the constructor is a
    /// HostProjectModelEditor.
    /// </summary>
    public void Exclude(IProjectItem item)
    {
      ((HostProjectModelEditor) myProjectModelEditor).Exclude(item, false);
    }
  }
}
