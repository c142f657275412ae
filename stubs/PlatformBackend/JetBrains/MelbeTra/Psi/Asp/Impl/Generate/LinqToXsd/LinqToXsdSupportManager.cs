// Stand-in for the vendor platform's LinqToXsdSupportManager: the ASP.NET code model's generator of
// LINQ-to-XSD classes for a solution's schemas (the code model's generators are not here). It sets
// itself up through Init, which a product may replace; the stand-in's own sets up nothing.
using JetBrains.Application.changes;
using JetBrains.Application.Threading;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel.Storage;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Transaction;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.Asp.Impl.Generate.LinqToXsd
{
  public class LinqToXsdSupportManager
  {
    public LinqToXsdSupportManager(ISolution solution, ILogger logger, IShellLocks locks, ChangeManager changeManager,
      DocumentManager documentManager, Lifetime lifetime, IDocumentStorageHelpers documentStorageHelpers,
      IEnsureWritableHandler ensureWritableHandler, ISolutionLoadTasksScheduler scheduler)
    {
      Solution = solution;
      Init(logger, locks, changeManager, documentManager, lifetime, documentStorageHelpers, ensureWritableHandler);
    }

    public ISolution Solution { get; }

    protected virtual void Init(ILogger logger, IShellLocks locks, ChangeManager changeManager, DocumentManager documentManager, Lifetime lifetime,
      IDocumentStorageHelpers documentStorageHelpers, IEnsureWritableHandler ensureWritableHandler)
    {
    }
  }
}
