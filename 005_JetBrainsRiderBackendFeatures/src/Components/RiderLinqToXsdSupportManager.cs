using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.changes;
using JetBrains.Application.Threading;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Transaction;
using JetBrains.ProjectModel.Tasks;
using JetBrains.MelbeTra.Psi.Asp;
using JetBrains.MelbeTra.Psi.Asp.Impl.Generate.LinqToXsd;
using JetBrains.DocumentModel.Storage;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Components
{
  /// <summary>
  /// Only loaded when the ASP language zone is active.
  /// </summary>
  [SolutionComponent]
  [ZoneMarker(typeof(ILanguageAspZone))]
  public class RiderLinqToXsdSupportManager : LinqToXsdSupportManager
  {
    /// <summary>
    /// All dependencies are passed through to the base constructor, which receives them before the
    /// empty Init below is called.
    /// </summary>
    public RiderLinqToXsdSupportManager(ISolution solution, ILogger logger, IShellLocks locks, ChangeManager changeManager, 
      DocumentManager documentManager, Lifetime lifetime, IDocumentStorageHelpers documentStorageHelpers, 
      IEnsureWritableHandler ensureWritableHandler, ISolutionLoadTasksScheduler scheduler) : base(solution, logger, locks, changeManager, documentManager, lifetime, documentStorageHelpers, ensureWritableHandler, scheduler)
    {
    }

    /// <remarks>
    /// This will prevent the manager from subscribing to the csproj file and prevent crashes in Rider soultion mode. Web site mode is not supported.
    /// Because we don't use asp, we don't need to subscribe atm.
    /// </remarks>
    protected override void Init(ILogger logger, IShellLocks locks, ChangeManager changeManager, DocumentManager documentManager, Lifetime lifetime, IDocumentStorageHelpers documentStorageHelpers, IEnsureWritableHandler ensureWritableHandler)
    {
    }
  }
}
