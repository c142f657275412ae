// Stand-in for the vendor platform's IPsiServices: the services of the solution's code model.
using JetBrains.MelbeTra.Psi.Files;

namespace JetBrains.MelbeTra.Psi
{
  public interface IPsiServices
  {
    IPsiFiles Files { get; }
    JetBrains.ProjectModel.ISolution Solution { get; }
    JetBrains.Application.Threading.IShellLocks Locks { get; }
    JetBrains.MelbeTra.Psi.Search.IFinder Finder { get; }
    JetBrains.MelbeTra.Psi.Search.SearchDomainFactory SearchDomainFactory { get; }
    ILanguageManager LanguageManager { get; }
    JetBrains.MelbeTra.Psi.Caches.ISymbolCache Symbols { get; }
    IPsiTransactions Transactions { get; }
    JetBrains.MelbeTra.Psi.Naming.NamingManager Naming { get; }
    JetBrains.MelbeTra.Psi.Search.IFinder ParallelFinder { get; }
    /// <summary>The finder whose searches may run while the code changes (the stand-in's is the finder).</summary>
    JetBrains.MelbeTra.Psi.Search.IFinder AsyncFinder => Finder;
    JetBrains.MelbeTra.Psi.Caches.PsiCachesIdleState CachesState { get; }
    JetBrains.MelbeTra.Psi.Caches.IPsiCaches Caches { get; }
    /// <summary>The services of the project file types, the shell's.</summary>
    JetBrains.ProjectModel.FileTypes.ProjectFileTypeServices ProjectFileTypeServices => Solution.GetComponent<JetBrains.ProjectModel.FileTypes.ProjectFileTypeServices>();
  }
}
